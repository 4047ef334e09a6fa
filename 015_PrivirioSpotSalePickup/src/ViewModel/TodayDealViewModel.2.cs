/*
 * Holds the shared view model for the day's deals, reached only through GetVm. Query and
 * RefreshCurrent both call QueryTodayDeal. QueryTodayDeal zeroes the single summary row, shows the
 * loading indicator and sends the request with _OnTodayDealReceived as its callback. The callback
 * caches the table and converts its rows on a background task; that task also writes the summed
 * amount, money and fee into the summary row. The continuation then assigns LstTodayDeal and hides
 * the indicator. The column-name dictionary is built on the first conversion and reused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using PRIVIRIO.Controls.Converter;
using COM.T2;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    public class TodayDealViewModel : DataGridViewModelBase
    {
        #region 静态字段
        /// <summary>
        /// The instance is created by the first GetVm call and shared after that, so the list, the
        /// summary and the dictionary persist between queries.
        /// </summary>
        static TodayDealViewModel s_vm = null;
        #endregion

        #region 成员变量
        /// <summary>
        /// 当日成交中的汇总信息
        /// </summary>
        private ObservableCollection<TodayDealSumModel> m_lstSummery = null;
        /// <summary>
        /// VisDeal starts Collapsed, and only its own property reads or changes it here.
        /// </summary>
        private Visibility m_visDeal = Visibility.Collapsed;
        private Dictionary<string, string> dicColumnChinese = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// The constructor is private, so instances come only from GetVm.
        /// </summary>
        private TodayDealViewModel()
            : base()
        {
            m_lstSummery = null;
            m_visDeal = Visibility.Collapsed;
            dicColumnChinese = null;
        }

        public static TodayDealViewModel GetVm()
        {
            // Only the first call constructs an instance, and every later call returns that same
            // object.
            if (s_vm == null)
            {
                s_vm = new TodayDealViewModel();
            }
            return s_vm;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 当日成交查询
        /// </summary>
        private void QueryTodayDeal()
        {
            Visloading = Visibility.Visible;
            // The summary row is reset before sending. After a failed send or an empty reply, the
            // totals therefore read 0 rather than the previous query's values. Reading LstSummery
            // here also creates the row if it does not yet exist.
            LstSummery[0].Farex = 0;
            LstSummery[0].DealMoney = 0;
            LstSummery[0].DealAmount = 0;
            // If sending fails, the cached table is cleared with null, the grid is emptied and the
            // indicator is hidden again.
            if (!T2Func.QueryTodayDeal(_OnTodayDealReceived))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryTodayDeal, null);
                LstTodayDeal = null;
				Visloading = System.Windows.Visibility.Collapsed;
            }
        }


        /// <summary>
        /// 当日成交回调处理
        /// </summary>
        /// <param name="retMsg"></param>
        /// <param name="dt"></param>
        private void _OnTodayDealReceived(IT2ESBMessage retMsg, DataTable dt)
        {
            // The cache is updated before the empty check, so an empty or null reply also replaces
            // the cached table.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryTodayDeal, dt);
            if (dt == null || dt.Rows.Count<1)
            {
                LstTodayDeal = null;
                Visloading = System.Windows.Visibility.Collapsed;
                return;
            }
            // Conversion and the summary totals both run on the background task. TaskChangeList
            // reads t.Result, which rethrows any conversion exception wrapped in an
            // AggregateException.
            Task.Factory.StartNew(() => RealDealToModel(dt))
                .ContinueWith(TaskChangeList);

        }

        /// <summary>
        /// 将datatable转换为ui需要的obecomm
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<TodayDealModel> RealDealToModel(DataTable dt)
        {
            ObservableCollection<TodayDealModel> lstReal = new ObservableCollection<TodayDealModel>();
            // A null table returns an empty collection and leaves the summary at the zeros set in
            // QueryTodayDeal.
            if (dt == null)
            {
                return lstReal;
            }
            if (dicColumnChinese == null)
            {
                // This is built once per shared instance. Every key indexed in the row mapping
                // below appears in this list, since a missing key would throw
                // KeyNotFoundException.
                dicColumnChinese = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryTodayDeal, StringTable.oagoP3taMG(3940), new List<string>() 
                {
                 StringTable.oagoP3taMG(2498), StringTable.oagoP3taMG(4534),StringTable.oagoP3taMG(5352),StringTable.oagoP3taMG(5378),
StringTable.oagoP3taMG(5064), StringTable.oagoP3taMG(5086), StringTable.oagoP3taMG(2518), StringTable.oagoP3taMG(5110),
StringTable.oagoP3taMG(5400), StringTable.oagoP3taMG(5044),StringTable.oagoP3taMG(6008), StringTable.oagoP3taMG(6036),
StringTable.oagoP3taMG(5414), StringTable.oagoP3taMG(5436),StringTable.oagoP3taMG(4866), StringTable.oagoP3taMG(4648),
StringTable.oagoP3taMG(4624),StringTable.oagoP3taMG(4416),StringTable.oagoP3taMG(4438), StringTable.oagoP3taMG(4460),
StringTable.oagoP3taMG(4482),StringTable.oagoP3taMG(4504),
                });
            }
            // Index numbers rows from 1. tmpAmount sums the integer DealAmount, while money and
            // fee are summed as decimals.
            int Index = 0,tmpAmount=0;
            decimal dealmoney = 0, dealfarex = 0;
            foreach (DataRow dr in dt.Rows)
            {
                Index++;
                // Price, money and fee are divided by 100, so a raw 1250 becomes 12.50. The amount
                // and the two number fields are read as integers without scaling. The buy/sell
                // column is read twice: once as text and once converted to the row's foreground.
                TodayDealModel dealModel = new TodayDealModel
                {
                    Index = Index,
                    ProdCode = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(2498)]),//证券代码
                    ProdName = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4534)]),//证券名称
                    oppUserId = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5378)]),//对方交易席位代码
                    oppUserName = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5352)]),//对方交易席位
                    DealPrice = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5064)]) / 100,//成交价格
                    DealAmount = FormatterHelper.GetColIntValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5086)]),//成交数量 
                    EntrustBs = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(2518)]),//买卖类别
                    RowForeground = SpotSellConvert.String2Foreground(FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(2518)])),//根据买卖类别显示字体
                    DealMoney = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5110)]) / 100,//成交金额
                    Farex = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5400)]) / 100,//费用    
                    DealTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5044)])),//成交时间
                    EntrustNo = FormatterHelper.GetColIntValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5414)]),// 委托编号    
                    DealNo = FormatterHelper.GetColIntValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5436)]),// 成交编号 
                    StrEntrustNo = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(6008)]),// 委托编号    
                    StrDealNo = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(6036)]),// 成交编号 
                    MarketID = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4866)]),//市场代码
                    TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4648)]),//客户资金帐户
                    ContractNo = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4624)]),//增强型指令合同序号
                    ExtraStr1 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4416)]),//系统节点代码
                    ExtraStr2=FormatterHelper.GetColStringValue(dt,dr,dicColumnChinese[StringTable.oagoP3taMG(4438)]),//本方交易员代码
                    ExtraStr3 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4460)]),//对方交易员代码
                    ExtraStr4 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4482)]),//本方结算模式
                    ExtraStr5 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4504)]),//本方客户编码

                };
                // The totals accumulate the values already scaled above. For example, rows with
                // amounts 100 and 200 and money 1000.00 and 500.50 give 300 and 1500.50. In the
                // default unchecked context, an int total above int.MaxValue wraps to a negative
                // value.
                tmpAmount += dealModel.DealAmount;
                dealmoney += dealModel.DealMoney;
                dealfarex += dealModel.Farex;
                lstReal.Add(dealModel);
            }
            // The totals are written to the summary row only after every row is processed, and
            // before TaskChangeList assigns the grid list.
            LstSummery[0].Farex = dealfarex;
            LstSummery[0].DealMoney = dealmoney;
            LstSummery[0].DealAmount = tmpAmount;
            return lstReal;
        }

        private void TaskChangeList(Task < ObservableCollection<TodayDealModel>> t)
        {
            LstTodayDeal = t.Result;
            Visloading = Visibility.Collapsed;
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 查询当日成交
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            // There is no date range; the request takes only the callback.
            QueryTodayDeal();
        }
        public override void RefreshCurrent()
        {
            QueryTodayDeal();
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="file">excel文件路径及文件名</param>
        /// <param name="result">错误信息</param>
        public override bool Export2Excel(string file, out string result)
        {
            // The same function id and key are used here as for the column dictionary. Only the
            // deal rows are exported, not the summary row.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryTodayDeal, StringTable.oagoP3taMG(3940),
                LstTodayDeal, file, out result);

        }

        /// <summary>
        /// 判断导出Excel按钮是否可用
        /// </summary>
        public override bool CanExport()
        {
            // LstTodayDeal is null after a failed send or an empty reply, so both cases disable
            // export.
            if (LstTodayDeal == null || LstTodayDeal.Count <= 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 公有属性
        /// <summary>
        /// 当日成交中显示汇总信息
        /// </summary>
        public ObservableCollection<TodayDealSumModel> LstSummery
        {
            get
            {
                // The collection is created on first read with exactly one zeroed row. It has no
                // setter, so the code can always index [0].
                if (m_lstSummery == null)
                {
                    m_lstSummery = new ObservableCollection<TodayDealSumModel>();
                    m_lstSummery.Add(new TodayDealSumModel() { DealAmount = 0, DealMoney = 0, Farex = 0 });
                }
                return m_lstSummery;
            }
        }

        /// <summary>
        /// 历史当日成交列表是否可见
        /// </summary>
        public Visibility VisDeal
        {
            get
            {
                return m_visDeal;
            }
            set
            {
                // Notification is raised only when the value actually changes.
                if (m_visDeal != value)
                {
                    m_visDeal = value;
                    OnPropertyChanged("VisDeal");
                }
            }
        }

        /// <summary>
        /// 当日成交绑定的数源
        /// </summary>
        public ObservableCollection<TodayDealModel> LstTodayDeal
        {
            // The value is held by the base class's GetValue/SetValue under this property's
            // expression.
            get { return GetValue<ObservableCollection<TodayDealModel>>(() => LstTodayDeal); }
            set { SetValue(() => LstTodayDeal, value); }
        }

        #endregion
    }
}
