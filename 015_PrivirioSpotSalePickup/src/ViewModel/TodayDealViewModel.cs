/*
 * Loads the current day's deals into a grid with a one-row total beneath it. Query or
 * RefreshCurrent sends a parameter dictionary through T2ESBUtil, and the reply lands in
 * CallbackTodayDeal. That callback clears LstSummery, maps the table to models in DealDt on a pool
 * thread, then hands the list to di, which assigns it on the context thread. DealDt also sets
 * VisDeal and posts the new total row, so the two lists and the visibility flag change together on
 * each reply.
 */
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.Util;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using HSU.WPF.Core.Common;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// 当日成交
    /// </summary>
    public class TodayDealViewModel : DataGridViewModelBase
    {
        /// <summary>
        /// Private, so code outside this class cannot use new on it; GetVm is the entry point it
        /// offers.
        /// </summary>
        private TodayDealViewModel()
                : base(new Input().ShowInOtherBackgroud())
        {
        }
        public static TodayDealViewModel GetVm()
        {
            var vm = CommCtrlRes.GetVm<TodayDealViewModel>();
            return vm;
        }

        /// <summary>
        /// Name of the result table requested from the service, passed alongside the parameters in
        /// QueryTodayDeal.
        /// </summary>
        private const string DATATABLE = "TRADE_RETTABLE";

        private const string PARNAME1 = "COUNT";
        private const string PARNAME2 = "FROM";
        private const string PARNAME3 = "BCHTKEY";
        private const string PARNAME4 = "COMMODITYFILTER";
        private const string PARNAME5 = "TRADERFILTER";
        private const string PARNAME6 = "BUYSALEFILTER";
        private const string PARNAME7 = "ORDERTYPE";
        private const string PARNAME8 = "CUSTOMERNOFILTER";
        
        #region 查询当日成交
        /// <summary>
        /// 查询当日成交
        /// </summary>
        private void QueryTodayDeal()
        {
            // Only COUNT, FROM and ORDERTYPE carry values; every other filter is sent as an empty
            // string. DicFromActArray turns the anonymous pairs into the parameter dictionary, and
            // the reply is handled by CallbackTodayDeal.
            T2ESBUtil.QueryWebServiceUnify(
               TradeCodeRepository.QUERY_MATURITY_RATE,

               new[] 
                { 
                    // 08 ORDERTYPE是委托类型
                    new {key = PARNAME1, value = "999"},            
                    new {key = PARNAME2, value = "0"},          
                    new {key = PARNAME3, value = ""},  
                    new {key = PARNAME4, value = ""},   
                    new {key = PARNAME5, value = ""},  
                    new {key = PARNAME6, value = ""},   
                    new {key = PARNAME7, value = "04"},//交易类型，03买入,01卖出，一定要传非空，否则查询不出数据
                    new {key = PARNAME8, value = ""}                
                }.DicFromActArray(),
              DATATABLE,
              this.CallbackTodayDeal,
              true);
        }

        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackTodayDeal(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // ResultBox receives every reply, successful or not, before the success check.
            ResultBox(esbmsg);

            if (esbmsg.IsSucceed)
            {
                // The old total row is removed before DealDt posts a new one; without this step
                // LstSummery would gain one extra total row per query.
                this.LockIn(() =>
                {
                    ClearSummary();
                    //数据投射
                    Task<ObservableCollection<TodayDealModel>>.Factory
                           .StartNew(() => DealDt(dataTable))
                           .ContinueWith(di);
                }, null);
            }
        }

        /// <summary>
        /// 清除合计数据
        /// </summary>
        private void ClearSummary()
        {
            ContextInvoke(() =>
            {
                if (!LstSummery.IsEmpty())
                {
                    LstSummery.Clear();
                }
            });
        }

        /// <summary>
        /// 加载当日成交
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<TodayDealModel> DealDt(DataTable dt)
        {
            // A null or empty table hides the grid and returns null, which di then assigns to
            // LstTodayDeal. No total row is added in this case, so LstSummery stays empty after
            // ClearSummary.
            if (dt.IsNullOrEmptyRows())
            {
                VisDeal = Visibility.Hidden;
                return null;
            }
            VisDeal = Visibility.Visible;

            ObservableCollection<TodayDealModel> lst = new ObservableCollection<TodayDealModel>();
            //序号计数
            int i = 1;
            //总价保留10位小数
            decimal totalPrice = 0.0000000000M;
            //总数量
            int totalVolume = 0;
            // Each row becomes one model, numbered from 1 in table order. Fields are copied by
            // column name through ToStr, ToDecimal and ToInt, and price times quantity feeds the
            // weighted total.
            foreach (DataRow r in dt.Rows)
            {
                TodayDealModel model = new TodayDealModel();
                //序号
                model.No = i++;
                //成交编号
                model.BCHTKEY = r["BCHTKEY"].ToStr();
                //部内合同号
                model.BNID = r["BNID"].ToStr();
                //交易类型
                model.BUYSALE = r["BUYSALE"].ToStr();
                //成交时间
                model.DOTMS = r["DOTMS"].ToStr();
                //成交状态
                model.EXESTATE = r["EXESTATE"].ToStr();
                //客户号
                model.CTNO = r["CTNO"].ToStr();
                //标的物名称
                model.CMCLASSNM = r["CMCLASSNM"].ToStr();
                //标的物分类清算模式
                model.CMCLASS = r["CMCLASS"].ToStr();
                //标的物代码
                model.CMDTYCD = r["CMDTYCD"].ToStr();
                //交易价格
                model.EXECUTECD = r["EXECUTECD"].ToDecimal();
                //交易数量
                model.BALANCEVALUE = r["BALANCEVALUE"].ToInt();
                totalPrice += model.EXECUTECD * model.BALANCEVALUE;
                totalVolume += model.BALANCEVALUE;
                //其他
                model.TRADERNM = r["TRADERNM"].ToStr();

                lst.Add(model);
            }
            TodayDealSumModel sumDeal = new TodayDealSumModel();
            sumDeal.VOLSUM = totalVolume;
            // Volume-weighted average price. For example, rows (price 10, qty 3) and (price 12,
            // qty 1) give totalPrice 42 and totalVolume 4, so PRICEAVG is 10.5. A zero total
            // volume yields 0 instead of a division by zero.
            sumDeal.PRICEAVG = totalVolume == 0 ? 0 : totalPrice / totalVolume;
            // Posted through ContextInvoke because DealDt runs on a pool thread.
            ContextInvoke(() => LstSummery.Add(sumDeal));

            return lst;
        }

        //IDispatcher.Invoke
        private void di(Task<ObservableCollection<TodayDealModel>> t)
        {
            // Runs as the continuation of the mapping task. t.Result is the list from DealDt, or
            // null for an empty table, and ContextInvoke keeps the property assignment on the
            // context thread.
            ContextInvoke(() =>
                    {
                        LstTodayDeal = t.Result;
                    });
        }
        #endregion

        #region 基类实现
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(dynamic obj)
        {
            QueryTodayDeal();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            QueryTodayDeal();
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            // Exports the total rows together with a list copy of the current deals under the
            // sheet title.
            return ExportUIExcel.Export<TodayDealModel>(file, "当日成交", LstSummery, LstTodayDeal.ToList(), out result);
        }

        /// <summary>
        /// 是否可以导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            return LstTodayDeal.IsNotEmpty() &&
                       LstTodayDeal.Count > 0;
        }
        #endregion 

        /// <summary>
        /// 当日成交合计
        /// </summary>
        public ObservableCollection<TodayDealSumModel> LstSummery
        {
            get { return Get(() => LstSummery, new ObservableCollection<TodayDealSumModel>()); }
        }

        /// <summary>
        /// 当日成交
        /// </summary>
        public ObservableCollection<TodayDealModel> LstTodayDeal
        {
            get { return Get(() => LstTodayDeal, new ObservableCollection<TodayDealModel>()); }
            set { Set(() => LstTodayDeal, value); }
        }

        public Visibility VisDeal
        {
            get { return Get(() => VisDeal, Visibility.Visible); }
            set { Set(() => VisDeal, value); }
        }
    }
}
