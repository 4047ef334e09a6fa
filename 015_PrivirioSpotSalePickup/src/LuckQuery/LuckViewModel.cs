/*
 * Fetches records for a date range over a T2 call and shows them in a bound grid. Query and
 * RefreshCurrent both correct the start date and then call QueryHistory. QueryHistory shows the
 * loading indicator and sends the request with _OnHistoryReceived as its callback. The callback
 * caches the returned table and converts its rows to LuckModel on a background task, and the
 * continuation assigns LstLuck and hides the indicator. The column-name dictionary is built on the
 * first conversion and reused after that, and export reads LstLuck.
 */
using COM.T2;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using LuckQuery;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;

namespace LuckQuery
{
    class LuckViewModel : DatagridWithDateViewModel
    {

     

        #region 成员变量

        #endregion

        #region 公有变量
	      /// <summary>
        /// 界面字段名字对应的中文名字
        /// </summary>
        private Dictionary<string, string> dicColumnChinese = null;
        #endregion
        #region 公有方法

        //点击查询时初始化该控件页面
        protected override void Query(object obj)
        {
            // Only the calendar dates are compared, so a start later on the same day is not reset.
            // When start is after end, start becomes one day before end. For example, start 10th
            // and end 5th gives start 4th, keeping EndDate's time of day.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            // Both dates are sent as integers through T2Operate.DateTime2Int rather than as
            // DateTime.
            QueryHistory(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }
        //回到首页时初始化该控件页面
        public override void RefreshCurrent()
        {
            // This applies the same start-date correction as Query, so a refresh never sends a
            // start later than the end.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryHistory(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }
        //导出Excel
        public override bool Export2Excel(string strFile, out string result)
        {
            // The same function id and key are used here as for the column dictionary in
            // RealDealToModel, so the exported columns follow the same T2 output description. Any
            // error text comes back through result.
            return ExcelHelper.GetExprotLst(Galriro.SpotSale.T2.T2FuncCons.QueryLuck, StringTable.oagoP3taMG(3484),
                LstLuck, strFile, out result);
        }
        //判断导出Excel按钮是否可用
        public override bool CanExport()
        {
            {
                // LstLuck is null after a failed send or an empty result, so both cases disable
                // export.
                if (LstLuck == null || LstLuck.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region 公有属性

        /// <summary>
        /// 中签记录绑定的数源
        /// </summary>
        public ObservableCollection<LuckModel> LstLuck
        {
            // The value is kept by the base class's GetValue/SetValue under this property's
            // expression, not in a field of this class.
            get { return GetValue<ObservableCollection<LuckModel>>(() => LstLuck); }
            set { SetValue(() => LstLuck, value); }
        }
        #endregion

        #region 构造函数
        public LuckViewModel()
        {
            // The dictionary stays null so that RealDealToModel builds it on the first conversion.
            dicColumnChinese = null;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// If QueryLuck returns false, no conversion is started here. The cached command table is
        /// then cleared with null, the grid is emptied and the indicator is hidden, which undoes
        /// the Visible set just before.
        /// </summary>
        private void QueryHistory(int strStDate, int strEdDate)
        {
            Visloading = System.Windows.Visibility.Visible;
            if (!T2Func.QueryLuck(strStDate, strEdDate, _OnHistoryReceived))
            {
                T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryLuck, null);
                LstLuck = null;
                Visloading = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 中签查询回调处理
        /// </summary>
        /// <param name="retMsg"></param>
        /// <param name="dt"></param>
        private void _OnHistoryReceived(TORREBEX.Communication.IT2ESBMessage retMsg, DataTable dt)
        {
            // The cache is updated before the empty check, so a null or empty reply also replaces
            // the cached table.
            T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryLuck, dt);
            if (dt == null || dt.Rows.Count <= 0)
            {
                LstLuck = null;
                Visloading = System.Windows.Visibility.Collapsed;
                return;
            }
            // The rows are converted off the callback's thread. TaskChangeList reads t.Result,
            // which rethrows any exception from RealDealToModel wrapped in an AggregateException.
            Task.Factory.StartNew(() => RealDealToModel(dt)).ContinueWith(TaskChangeList);
        }
        /// <summary>
        /// 将datatable转换为ui需要的obecomm
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<LuckModel> RealDealToModel(DataTable dt)
        {
            ObservableCollection<LuckModel> LstReal = new ObservableCollection<LuckModel>();
            // A null table yields an empty collection, not null. The callback already filters out
            // null before calling this.
            if (dt == null)
            {
                return LstReal;
            }
            // The dictionary maps each listed key to a column name. Every key indexed below must
            // be in this list, or the lookup throws KeyNotFoundException.
            if (dicColumnChinese == null)
            {

                dicColumnChinese = FormatterHelper.GetT2OutParaDic(Galriro.SpotSale.T2.T2FuncCons.QueryLuck,
                StringTable.oagoP3taMG(3484), new List<string>()
                {
                    
StringTable.oagoP3taMG(4866), StringTable.oagoP3taMG(4648), StringTable.oagoP3taMG(2498), StringTable.oagoP3taMG(4534), StringTable.oagoP3taMG(5634),
StringTable.oagoP3taMG(5654),StringTable.oagoP3taMG(5064), StringTable.oagoP3taMG(5086), StringTable.oagoP3taMG(5676),
StringTable.oagoP3taMG(4416), StringTable.oagoP3taMG(4438), StringTable.oagoP3taMG(4460), StringTable.oagoP3taMG(4482), 
StringTable.oagoP3taMG(4504),
                });
            }
            // Index is a 1-based row number: the first row gets 1 and the third gets 3.
            int Index = 0;

            foreach (DataRow dr in dt.Rows)
            {
                Index++;
                // Dates pass through DealDate. Price, amount and balance are taken as decimals
                // exactly as returned, with no scaling.
                LuckModel dealModel = new LuckModel
                {
                    Index = Index,
                    MarketID = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4866)]),
                    TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4648)]),
                    ProdCode = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(2498)]),
                    ProdName = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4534)]),
                    ListDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5634)])),
                    TradeDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5654)])),
                    DealPrice = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5064)]),
                    DealAmount = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5086)]),
                    DealBalance = FormatterHelper.GetColDecimalValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(5676)]),
                    ExtraStr1 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4416)]),
                    ExtraStr2 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4438)]),
                    ExtraStr3 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4460)]),
                    ExtraStr4 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4482)]),
                    ExtraStr5 = FormatterHelper.GetColStringValue(dt, dr, dicColumnChinese[StringTable.oagoP3taMG(4504)]),
                };
                LstReal.Add(dealModel);
            }
            return LstReal;
        }
        private void TaskChangeList(Task<ObservableCollection<LuckModel>> t)
        {
            // The whole collection is replaced in one assignment rather than filled item by item.
            LstLuck = t.Result;
            Visloading = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
