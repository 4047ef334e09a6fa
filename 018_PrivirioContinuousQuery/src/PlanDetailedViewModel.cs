/*
 * Queries a trader's buy-side and sell-side hold details for one goods code from the ESB query
 * service, and turns each returned table into a HoldDetailModel list plus totals for that side.
 * Each query method checks the PC_WH003 permission and sends a request asynchronously. Its
 * callback converts the reply table on a separate task, then assigns the list on the
 * synchronization context captured in the callback. The conversion methods also replace that
 * side's dictionary and overwrite that side's total fields. One shared instance comes from
 * GetPlanDetailedVm, and LoadPage, Refresh and UnLoadPage are the page-level entry points.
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
    public partial class PlanDetailedViewModel : QueryViewModelBase
    {
        /// <summary>
        /// Null until DealPurchasePlanDt receives a non-null table, which replaces it with a new,
        /// empty instance each time; UnLoadPage empties it.
        /// </summary>
        private Dictionary<string, string> dicPurchasePlan;
        /// <summary>
        /// Null until DealSalePlanDt receives a non-null table, which replaces it with a new, empty
        /// instance each time; UnLoadPage empties it.
        /// </summary>
        private Dictionary<string, string> dicSalePlan;
        /// <summary>
        /// Shared instance created lazily by GetPlanDetailedVm.
        /// </summary>
        private static PlanDetailedViewModel planDetailedVm;

        string purchasePlan;

        string salePlan;

        string plan;
        ObservableCollection<HoldDetailModel> listPurchasePlan;
        ObservableCollection<HoldDetailModel> listSalePlan;
        /// <summary>
        /// DealPurchasePlanDt writes the purchase totals from the background conversion task.
        /// </summary>
        decimal purchaseBailBalance;
        decimal purchaseLockAmount;
        /// <summary>
        /// DealSalePlanDt writes the sale totals from the background conversion task.
        /// </summary>
        decimal saleBailBalance;
        decimal bailBalance;

        decimal saleLockAmount;

        public static PlanDetailedViewModel GetPlanDetailedVm()
        {
            // The first call creates and stores the instance, and every later call returns that
            // same object, so lists, totals and dictionaries are shared by every holder.
            return PlanDetailedViewModel.planDetailedVm ?? (PlanDetailedViewModel.planDetailedVm = new PlanDetailedViewModel());
        }
      

        public string MarketId
        {
            get;
            set;
        }

        public string PurchasePlan
        {
            get { return purchasePlan; }
            set { purchasePlan = value; }
        }

        public string SalePlan
        {
            get { return salePlan; }
            set { salePlan = value; }
        }

        public string Plan
        {
            get { return plan; }
            set { plan = value; }
        }

        public ObservableCollection<HoldDetailModel> ListPurchasePlan
        {
            get { return listPurchasePlan; }
            set { listPurchasePlan = value; }
        }

        public ObservableCollection<HoldDetailModel> ListSalePlan
        {
            get { return listSalePlan; }
            set { listSalePlan = value; }
        }

        public decimal PurchaseBailBalance
        {
            get { return purchaseBailBalance; }
            set { purchaseBailBalance = value; }
        }

        public decimal PurchaseLockAmount
        {
            get { return purchaseLockAmount; }
            set { purchaseLockAmount = value; }
        }

        public decimal SaleBailBalance
        {
            get { return saleBailBalance; }
            set { saleBailBalance = value; }
        }

        public decimal BailBalance
        {
            get { return bailBalance; }
            set { bailBalance = value; }
        }

        public decimal SaleLockAmount
        {
            get { return saleLockAmount; }
            set { saleLockAmount = value; }
        }

        #region 页面操作

        /// <summary>
        /// 加载页面
        /// </summary>
        public void LoadPage()
        {
            // Both visibility maps are cleared first, so afterwards the only entry is the hidden
            // LockPlan button.
            ExButtonVisibility.Clear();
            ButtonVisibility.Clear();         
            ExButtonVisibility[ExButtonKeyDefine.LockPlan] = Visibility.Hidden;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Only the purchase-side query is rerun, using the goods code held in TraderInfoModel;
            // the sale list keeps its last value until SalePlanQuery is called.
            this.PurchasePlanQuery(TraderInfoModel.GoodsID);             
        }

        /// <summary>
        /// 卸载页面
        /// </summary>
        public void UnLoadPage()
        {
            // The dictionaries stay null until a non-null table has been processed, hence the null
            // checks.
            if(dicPurchasePlan != null )
                dicPurchasePlan.Clear();
            if(dicSalePlan != null)
                dicSalePlan.Clear();
            // Asks PageManager to drop the query registered for the PlanDetailedQuery grid.
            PageManager.DeleteLockalQuery(DataGridEnum.PlanDetailedQuery);
        }

        /// <summary>
        /// 刷新当前页面
        /// </summary>
        public override void RefreshCurrent()
        {
            this.Refresh();
        }

        #endregion

        #region 持仓查询

        /// <summary>
        /// 根据合约号查询申买持仓单
        /// </summary>
        /// <param name="goodsCode"></param>
        public void PurchasePlanQuery(string goodsCode )
        {
            // Without the PC_WH003 query permission the method returns silently: no request is
            // sent and the list keeps its previous contents.
            if (PageManager.IsQuerySecurity(QuerySecurityDefine.PC_WH003) == false)
                return;

            IServerTime Servertime = new ServerTime();
            ESBMessage esbmsg = new ESBMessage(MessageType.Request, (int)TService.TService_Query, (int)TQuery.QUERY_HOLDDETAIL, (int)EPlatform.EP_EMS);

            // T and the message token both carry the trader ID; TN is fixed at 3010, matches the
            // service code passed to AsyncCall, and is repeated in MAP under tn.
            Servertime.T = TraderInfoModel.TraderID;
            Servertime.TN = "3010";
            Servertime.MAP.Add("marketID", TraderInfoModel.MarketID);
            Servertime.MAP.Add("goodsCode", goodsCode);           
            Servertime.MAP.Add("userAccount", TraderInfoModel.UserAccount);
            Servertime.MAP.Add("tradeAccount", TraderInfoModel.TradeAccount);
            Servertime.MAP.Add("tn", Servertime.TN);
            // The operation type from EmumInfo is sent as its ToString text.
            Servertime.MAP.Add("operationType", EmumInfo.OperationType.ToString());
             
            esbmsg.servertimes.Add(Servertime);

            esbmsg.Token = TraderInfoModel.TraderID;
            esbmsg.TerminalCode = TraderInfoModel.TerminalCode;
            esbmsg.TraderID = TraderInfoModel.TraderID;
            // The call returns at once; the status and result table arrive later in
            // CallbackPurchasePlanListQuery.
            EClient.ESBAgent.AsyncCall((int)TService.TService_Query, "3010", esbmsg, CallbackPurchasePlanListQuery);
        }

        /// <summary>
        /// 申买持仓单回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackPurchasePlanListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            int errorcode = esbmsg.ErrorCode;

            // Any status other than T2_STATUS_OK skips the table and shows a failure message,
            // leaving ListPurchasePlan as it was.
            if (errorcode == T2Error.T2_STATUS_OK)
            {
                // The table is converted on a separate task, so the row loop doesn't run on the
                // thread that delivered the reply.
                Task<ObservableCollection<HoldDetailModel>> task = new Task<ObservableCollection<HoldDetailModel>>(() =>
                {
                    return DealPurchasePlanDt(dataTable);
                });
                // FromCurrentSynchronizationContext captures the context of the thread running
                // this callback, so the list is assigned there; it throws
                // InvalidOperationException if that thread has no synchronization context.
                // t.Result rethrows any conversion exception wrapped in AggregateException.
                task.ContinueWith(t =>
                {
                    this.ListPurchasePlan = t.Result;
                }, TaskScheduler.FromCurrentSynchronizationContext());
                task.Start();
            }
            else
            {
                VipMsgBoxWindow msgbox = new VipMsgBoxWindow("申买持仓单查询失败");
                msgbox.SetTransTime(1000);
                msgbox.Show();
            }
        }

        /// <summary>
        /// 行情表格数据处理
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<HoldDetailModel> DealPurchasePlanDt(DataTable dt)
        {
            ObservableCollection<HoldDetailModel> lstPurchasePlan = new ObservableCollection<HoldDetailModel>();
            // A null table yields an empty list and leaves the dictionary and the purchase totals
            // untouched.
            if (dt == null)
                return lstPurchasePlan;

            // The dictionary is replaced rather than cleared, so each reply starts from an empty
            // one.
            this.dicPurchasePlan = new Dictionary<string, string>();
           

            // Each row becomes one HoldDetailModel in row order. The column indexer throws
            // ArgumentException if a named column is missing. Convert.ToString turns DBNull into
            // an empty string, while Convert.ToInt32 and Convert.ToDecimal throw
            // InvalidCastException on DBNull.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                HoldDetailModel mod = new HoldDetailModel();

                mod.MarketID =Convert.ToString(dt.Rows[i]["MARKET_ID"]);
                // The name is looked up from the market ID read just above, so the ID must be
                // assigned first.
                mod.MarketName = TraderInfoModel.GetMarketName(mod.MarketID);
                mod.TradeAccount = Convert.ToString(dt.Rows[i]["TRADE_ACCOUNT"]);
                mod.GoodsCode = Convert.ToString(dt.Rows[i]["GOODS_CODE"]);

                mod.GoodsName = Convert.ToString(dt.Rows[i]["GOODS_NAME"]);
                mod.Direction = Convert.ToInt32(dt.Rows[i]["DIRECTION"]);
                mod.OrderNo = Convert.ToInt32(dt.Rows[i]["ORDER_NO"]);
                mod.RemainAmount = Convert.ToDecimal(dt.Rows[i]["ORDER_NO_REMAIN_AMOUNT"]);

                mod.GiveupPriority = Convert.ToInt32(dt.Rows[i]["GIVEUP_PRIORITY"]);
                mod.PurchasePrice = Convert.ToDecimal(dt.Rows[i]["PURCHASE_PRICE"]);
                mod.OpenPrice = Convert.ToDecimal(dt.Rows[i]["OPEN_PRICE"]);

                mod.PurchaseProfitOrLoss = Convert.ToDecimal(dt.Rows[i]["PURCHASEPROFIT"]);
                mod.ClosePrice = Convert.ToDecimal(dt.Rows[i]["CLOSE_PRICE"]);
                mod.ProfitOrLoss = Convert.ToDecimal(dt.Rows[i]["CLOSEPROFIT"]);
               
                mod.ExecutePrice = Convert.ToDecimal(dt.Rows[i]["EXECUTE_PRICE"]);
                mod.ExerciseSettlePL = Convert.ToDecimal(dt.Rows[i]["EXERCISEPROFIT"]);
              
                lstPurchasePlan.Add(mod);                
            }

            // The loop never assigns PurchaseBailBalance or PurchaseLockAmount, so these sums use
            // whatever HoldDetailModel yields for each row; an empty table gives 0. Example: two
            // rows reporting 100 and 250 give a total of 350.
            this.PurchaseBailBalance = lstPurchasePlan.Sum(x => x.PurchaseBailBalance);
            this.PurchaseLockAmount = lstPurchasePlan.Sum(x => x.PurchaseLockAmount);


            return lstPurchasePlan;
        }
        #endregion


        #region 销售持仓单

        /// <summary>
        /// 根据合约号查询申卖持仓单
        /// </summary>
        /// <param name="goodsCode"></param>
        public void SalePlanQuery(string goodsCode)
        {
            // Same permission gate as PurchasePlanQuery: without PC_WH003 nothing is sent.
            if (PageManager.IsQuerySecurity(QuerySecurityDefine.PC_WH003) == false)
                return;
            
            IServerTime Servertime = new ServerTime();
            // The request carries the same message type, query code, TN and MAP entries as
            // PurchasePlanQuery's; only the callback receiving the reply differs.
            ESBMessage esbmsg = new ESBMessage(MessageType.Request, (int)TService.TService_Query, (int)TQuery.QUERY_HOLDDETAIL, (int)EPlatform.EP_EMS);

            Servertime.T = TraderInfoModel.TraderID;
            Servertime.TN = "3010";
            Servertime.MAP.Add("marketID", TraderInfoModel.MarketID);
            Servertime.MAP.Add("goodsCode", goodsCode);  
            Servertime.MAP.Add("userAccount", TraderInfoModel.UserAccount);
            Servertime.MAP.Add("tradeAccount", TraderInfoModel.TradeAccount);
            Servertime.MAP.Add("tn", Servertime.TN);
            Servertime.MAP.Add("operationType", EmumInfo.OperationType.ToString());

            esbmsg.servertimes.Add(Servertime);

            esbmsg.Token = TraderInfoModel.TraderID;
            esbmsg.TerminalCode = TraderInfoModel.TerminalCode;
            esbmsg.TraderID = TraderInfoModel.TraderID;
            // The reply is delivered later to CallbackSalePlanListQuery.
            EClient.ESBAgent.AsyncCall((int)TService.TService_Query, "3010", esbmsg, CallbackSalePlanListQuery);
        }

        /// <summary>
        /// 申卖持仓单回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackSalePlanListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            int errorcode = esbmsg.ErrorCode;

            // Mirrors the purchase callback: success converts the table on a task and assigns
            // ListSalePlan on the captured context, and any other status shows a failure message.
            if (errorcode == T2Error.T2_STATUS_OK)
            {
                Task<ObservableCollection<HoldDetailModel>> task = new Task<ObservableCollection<HoldDetailModel>>(() =>
                {
                    return DealSalePlanDt(dataTable);
                });
                task.ContinueWith(t =>
                {
                    this.ListSalePlan = t.Result;
                }, TaskScheduler.FromCurrentSynchronizationContext());
                task.Start();
            }
            else
            {
                VipMsgBoxWindow msgbox = new VipMsgBoxWindow("申卖持仓单查询失败");
                msgbox.SetTransTime(1000);
                msgbox.Show();
            }
        }

        /// <summary>
        /// 行情表格数据处理
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<HoldDetailModel> DealSalePlanDt(DataTable dt)
        {
            ObservableCollection<HoldDetailModel> lstSalePlan = new ObservableCollection<HoldDetailModel>();
            // A null table yields an empty list and leaves the sale dictionary and sale totals as
            // they were.
            if (dt == null)
                return lstSalePlan;

            this.dicSalePlan = new Dictionary<string, string>();            

            // Uses the same column mapping and the same DBNull and missing-column behaviour as
            // DealPurchasePlanDt.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                HoldDetailModel mod = new HoldDetailModel();

                mod.MarketID = Convert.ToString(dt.Rows[i]["MARKET_ID"]);
                mod.MarketName = TraderInfoModel.GetMarketName(mod.MarketID);
                mod.TradeAccount = Convert.ToString(dt.Rows[i]["TRADE_ACCOUNT"]);
                mod.GoodsCode = Convert.ToString(dt.Rows[i]["GOODS_CODE"]);

                mod.GoodsName = Convert.ToString(dt.Rows[i]["GOODS_NAME"]);
                mod.Direction = Convert.ToInt32(dt.Rows[i]["DIRECTION"]);
                mod.OrderNo = Convert.ToInt32(dt.Rows[i]["ORDER_NO"]);
                mod.RemainAmount = Convert.ToDecimal(dt.Rows[i]["ORDER_NO_REMAIN_AMOUNT"]);

                mod.GiveupPriority = Convert.ToInt32(dt.Rows[i]["GIVEUP_PRIORITY"]);
                mod.PurchasePrice = Convert.ToDecimal(dt.Rows[i]["PURCHASE_PRICE"]);
                mod.OpenPrice = Convert.ToDecimal(dt.Rows[i]["OPEN_PRICE"]);

                mod.PurchaseProfitOrLoss = Convert.ToDecimal(dt.Rows[i]["PURCHASEPROFIT"]);
                mod.ClosePrice = Convert.ToDecimal(dt.Rows[i]["CLOSE_PRICE"]);
                mod.ProfitOrLoss = Convert.ToDecimal(dt.Rows[i]["CLOSEPROFIT"]);

                mod.ExecutePrice = Convert.ToDecimal(dt.Rows[i]["EXECUTE_PRICE"]);
                mod.ExerciseSettlePL = Convert.ToDecimal(dt.Rows[i]["EXERCISEPROFIT"]);

                lstSalePlan.Add(mod);               
            }

            // The sale totals come from each model's SaleBailBalance and SaleLockAmount, which the
            // loop doesn't set; with no rows both are 0.
            this.SaleBailBalance = lstSalePlan.Sum(x => x.SaleBailBalance);
            this.SaleLockAmount = lstSalePlan.Sum(x => x.SaleLockAmount);
            
            return lstSalePlan;
        }
        #endregion


        #region 锁定持仓

        /// <summary>
        /// 提交锁定持仓
        /// </summary>
        /// <param name="marketId">交易市场代码</param>
        /// <param name="tradeAccount">交易账户</param>
        /// <param name="userAccount">会员账户</param>
        /// <param name="goodsCode">合约代码</param>
        /// <param name="lockedAmount">锁定数量</param>
        /// <param name="longLockPositionDetail"></param>
        /// <param name="shortLockPositionDetail"></param>   
        /// <param name="strMsg"></param>
        /// <returns></returns>
        public bool LockHold(string marketId, string tradeAccount, string userAccount, string goodsCode, decimal lockedAmount, List<HoldDetailModel> longLockPositionDetail,
        List<HoldDetailModel> shortLockPositionDetail, out string strMsg)
        {
            // Returns true with an empty message whatever arguments are passed; no request is
            // sent.
            strMsg = "";
            return true;
        }
        #endregion


        #region IModuleMenu 接口成员

        /// <summary>
        /// The int is cast straight to EnumButtonID; each listed case and the default take no
        /// action.
        /// </summary>
        public void ButtonClick(int buttonID)
        {
            switch ((EnumButtonID)buttonID)
            {
                #region 数据
                case EnumButtonID.Refresh:                    
                    break;

                case EnumButtonID.Dealcommission:
                    break;

                case EnumButtonID.ExcelOut:
                    break;              

                #endregion

                default:
                    break;
            }
        }

        public bool CanFilter()
        {
            return true;
        }

        public void ExButtonClick(string key)
        {
            // Any key, LockPlan included, reaches a break with no action.
            switch (key)
            {
                #region 数据
                case ExButtonKeyDefine.LockPlan:
                    break;

                default:
                    break;
                #endregion
            }
        }

        /// <summary>
        /// No adapter is supplied, so callers receive null here and from GetFilters as well.
        /// </summary>
        public object GetAdapter()
        {
            return null;
        }

        public Dictionary<string, string> GetExButtons()
        {
            // A new dictionary is built on every call, holding one entry keyed by
            // ExButtonKeyDefine.LockPlan with the button label 锁仓.
            Dictionary<string, string> dics = new Dictionary<string, string>();
            dics.Add(ExButtonKeyDefine.LockPlan, "锁仓");
            return dics;
        }

        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        /// <summary>
        /// Filter values passed in are accepted and ignored.
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
           
        }

        #endregion

    }
}
