/*
 * Fetches quote rows for the trader's current market and trade account from the ESB query service
 * and turns them into SummaryDealModel items with prices, volumes, turnover and limits.
 * RefreshCurrent and RefreshSummaryDealQuery both just send the request. CallbackSummaryDeal
 * converts the reply table on a separate task and assigns LstSummaryDeal on the synchronization
 * context captured in the callback. One shared instance is created lazily by
 * GetSummaryDealQueryVm, and Excel export is switched off.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using TORREBEX.WPF.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Continuous.Query
{
    public class SummaryDealQueryViewModel : QueryViewModelBase
    {
        /// <summary>
        /// Public and static, so any code, not just GetSummaryDealQueryVm, can read or replace the
        /// shared instance.
        /// </summary>
        public static SummaryDealQueryViewModel summaryDealQueryViewModel;
        private Visibility visloading;
        Dictionary<string, string> dic;
        public static SummaryDealQueryViewModel GetSummaryDealQueryVm()
        {
            // Creates the instance on the first call and returns that same one afterwards.
            return SummaryDealQueryViewModel.summaryDealQueryViewModel ?? (SummaryDealQueryViewModel.summaryDealQueryViewModel = new SummaryDealQueryViewModel());
        }
        /// <summary>
        /// 成交数据模型集
        /// </summary>
        public ObservableCollection<SummaryDealModel> LstSummaryDeal
        {
            get;
            set;
        }
        public ObservableCollection<SummaryDealModel> LstSummery
        {
            get;
            set;
        }

        public Visibility Visloading
        {
            get { return visloading; }
            set { visloading = value; }
        }
        #region 合约查询

        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            QuerySummaryDeal();
        }

       
        /// <summary>
        /// 刷新
        /// </summary>
        public void RefreshSummaryDealQuery()
        {
            // 查询
            
            QuerySummaryDeal();
        }

        /// <summary>
        /// 市场代码条件查询
        /// </summary>
        private void QuerySummaryDeal()
        {
            // 查询
            IServerTime Servertime = new ServerTime();
            
            // Uses query code QUERY_ORDER with service code 3001; TN takes
            // TraderInfoModel.RequestNo rather than a fixed value and is repeated in MAP under tn.
            ESBMessage esbmsg = new ESBMessage(MessageType.Request, (int)TService.TService_Query, (int)TQuery.QUERY_ORDER, (int)EPlatform.EP_EMS);
     
            Servertime.T = TraderInfoModel.TraderID;
            Servertime.TN = TraderInfoModel.RequestNo;
            Servertime.MAP.Add("marketID", TraderInfoModel.MarketID);
            Servertime.MAP.Add("tradeAccount", TraderInfoModel.TradeAccount);
            Servertime.MAP.Add("tn", Servertime.TN);
            esbmsg.servertimes.Add(Servertime);

            esbmsg.Token = TraderInfoModel.TraderID;
            esbmsg.TerminalCode = TraderInfoModel.TerminalCode;
            esbmsg.TraderID = TraderInfoModel.TraderID;

            // The call is asynchronous: the status and table come back later through
            // CallbackSummaryDeal.
            EClient.ESBAgent.AsyncCall((int)TService.TService_Query, "3001", esbmsg, CallbackSummaryDeal);
        }

        /// <summary>
        /// 查询合约计策结果
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>      
        private void CallbackSummaryDeal(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            int errorcode = esbmsg.ErrorCode;

            // On failure LstSummaryDeal is left unchanged and a message box reports the error.
            if (errorcode == T2Error.T2_STATUS_OK)
            {
                Task<ObservableCollection<SummaryDealModel>> task = new Task<ObservableCollection<SummaryDealModel>>(() =>
                {
                    return DealDt(dataTable);
                });
                // The continuation runs on the synchronization context of the thread executing
                // this callback; FromCurrentSynchronizationContext throws if that thread has none,
                // and t.Result rethrows conversion errors wrapped in AggregateException.
                task.ContinueWith(t =>
                {
                    this.LstSummaryDeal = t.Result;                    
                }, TaskScheduler.FromCurrentSynchronizationContext());
                task.Start();
            }
            else
            {
                VipMsgBoxWindow msgbox = new VipMsgBoxWindow("成交查询失败");
                msgbox.SetTransTime(1000);
                msgbox.Show();
            }
        }

        /// <summary>
        /// 数据处理
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<SummaryDealModel> DealDt(DataTable dt)
        {
            // dt must not be null: AsEnumerable throws ArgumentNullException for a null table, and
            // that exception then surfaces through t.Result.
            ObservableCollection<SummaryDealModel> lstSummary = new ObservableCollection<SummaryDealModel>();

            // The numeric columns are read as nullable. Any Field call throws if its column is
            // missing from the table or has a different type.
            var obj = dt.AsEnumerable().Select(x => new
            {
                MARKET_ID = x.Field<string>("MARKET_ID"),
                TRADE_ACCOUNT = x.Field<string>("TRADE_ACCOUNT"),
                GOODS_CODE = x.Field<string>("GOODS_CODE"),
                GOODS_NAME = x.Field<string>("GOODS_NAME"),

                NEW_PRICE = x.Field<decimal?>("NEW_PRICE"),
                BID_VOLUME = x.Field<int?>("BID_VOLUME"),
                BID_PRICE = x.Field<decimal?>("BID_PRICE"),
                ASK_VOLUME = x.Field<int?>("ASK_VOLUME"),

                ASK_PRICE = x.Field<decimal?>("ASK_PRICE"),
                AVERAGE_PRICE = x.Field<decimal?>("AVERAGE_PRICE"),
                OPEN_PRICE = x.Field<decimal?>("OPEN_PRICE"),
                HIGHEST_PRICE = x.Field<decimal?>("HIGHEST_PRICE"),

                LOWEST_PRICE = x.Field<decimal?>("LOWEST_PRICE"),
                SETTLEMENT_PRICE = x.Field<decimal?>("SETTLEMENT_PRICE"),
                BUSINESS_AMOUNT = x.Field<int?>("BUSINESS_AMOUNT"),               

                BUSINESS_TURNOVER = x.Field<decimal?>("BUSINESS_TURNOVER"),
                OPEN_INTEREST = x.Field<int?>("OPEN_INTEREST"),
                LIMIT_UP = x.Field<decimal?>("LIMIT_UP"),
                LIMIT_DOWN = x.Field<decimal?>("LIMIT_DOWN"),
                
                UPDOWN = x.Field<decimal?>("UPDOWN")
             
            });



            // Count() runs the projection over every row once, just to size the array.
            object[] arrOj = new object[obj.Count()];
            // The query is enumerated a second time in parallel. AsOrdered keeps the indexes in
            // row order, so each projected row lands in its own slot. The ToList result is dropped
            // and only forces the work; the loop reads the array.
            obj.AsParallel().AsOrdered().Select((o, index) => arrOj[index] = o).ToList();
            
            for (int i = 0; i < arrOj.Length; i++)
            {
                SummaryDealModel mod = new SummaryDealModel();
                
                mod.MarketID = (string)((dynamic)arrOj[i]).MARKET_ID;                
                mod.MarketName = TraderInfoModel.GetMarketName(mod.MarketID);

                mod.TradeAccount = (string)((dynamic)arrOj[i]).TRADE_ACCOUNT;
                mod.GoodsCode = (string)((dynamic)arrOj[i]).GOODS_CODE;                
                mod.GoodsName = (string)((dynamic)arrOj[i]).GOODS_NAME;

                // Volumes are read as int?, then converted through decimal? back to int, and a
                // null volume becomes 0. Example: BID_VOLUME 15 gives "15", while null gives "0";
                // both are stored on the model as strings.
                int nb = (((dynamic)arrOj[i]).BID_VOLUME!=null)?(int)((decimal?)((dynamic)arrOj[i]).BID_VOLUME):0;
                int na = (((dynamic)arrOj[i]).ASK_VOLUME!= null) ? (int)((decimal?)((dynamic)arrOj[i]).ASK_VOLUME) : 0;
                // The remaining values are passed on as nullable column values, and their
                // conversion to each model property's type is resolved at run time by the dynamic
                // binder.
                mod.NewPrice = ((dynamic)arrOj[i]).NEW_PRICE;
                mod.BidVolume =nb.ToString();


                mod.BidPrice = ((dynamic)arrOj[i]).BID_PRICE;
                mod.AskVolume =na.ToString();
                mod.AskPrice = ((dynamic)arrOj[i]).ASK_PRICE;

                mod.AveragePrice = ((dynamic)arrOj[i]).AVERAGE_PRICE;
                mod.OpenPrice = ((dynamic)arrOj[i]).OPEN_PRICE;
                mod.HighestPrice = ((dynamic)arrOj[i]).HIGHEST_PRICE;

                mod.LowestPrice = ((dynamic)arrOj[i]).LOWEST_PRICE;
                mod.SettlementPrice = ((dynamic)arrOj[i]).SETTLEMENT_PRICE;

                mod.BusinessAmount =((dynamic)arrOj[i]).BUSINESS_AMOUNT;             

                mod.BusinessTurnover = ((dynamic)arrOj[i]).BUSINESS_TURNOVER;
                mod.OpenInterest = ((dynamic)arrOj[i]).OPEN_INTEREST;
                mod.LimitUp = ((dynamic)arrOj[i]).LIMIT_UP;
                mod.LimitDown = ((dynamic)arrOj[i]).LIMIT_DOWN;
                // The UPDOWN column is stored as StockChange.
                mod.StockChange = ((dynamic)arrOj[i]).UPDOWN;
                
                lstSummary.Add(mod);
            }

            return lstSummary;
        }

        /// <summary>
        /// 右键导出操作
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool Export2Excel(string file, out string result)
        {
            // Export is off for this view: the result text is null and false is returned, matching
            // CanExport.
            result = null;
            return false;
        }

        /// <summary>
        /// 右键菜单是否启用
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Returning false keeps the right-click export disabled.
            return false;
        }


        #endregion
    }
}
