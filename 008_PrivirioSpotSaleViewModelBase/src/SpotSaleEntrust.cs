/*
 * Works out the quantity limits for a spot-sale order and exposes them to the view. A change of
 * stock code (or market) sends the "公共-02-02-04" query, and CallbackGoodInfo passes the first
 * result row to DealInfo. DealInfo sets the entrust_Amount_Max/Min/Step strings, clamping them to
 * the row's UVALIABLE quantity when UserAuthority is "认购", and stores the minimum in minAmount and
 * stepAmount. CallbackMaxEntrust rounds down to multiples of minAmount, so DealInfo must have run
 * first. CallbackFund turns the row's MONEY_ENABLE, Fee_Rate and gw_Price into a whole-number
 * item_Buy_Amount.
 */
using COM.TradeCore;
using Alnonex.Framework.H5Common.Toasts;
using TORREBEX.Communication;
using TORREBEX.WPF.Core.Commands;
using Model;
using System;
using System.Data;
using System.Linq;

namespace Privirio.SpotSale.ViewModelBase
{
    public class SpotSaleEntrust : AsyncXHTYEntrustViewModel
    {
        /// <summary>
        /// Set by DealInfo to the minimum entrust quantity, which also serves as the step.
        /// </summary>
        public int stepAmount;
        public int StepAmount
        {
            get { return stepAmount; }
            set { stepAmount = value; }
        }

        private string marketId;
        /// <summary>
        /// Minimum entrust quantity from the last DealInfo; CallbackMaxEntrust rounds the buy
        /// amount down to a multiple of it.
        /// </summary>
        private int minAmount;

        public string MaketId
        {
            get { return marketId; }
            set { marketId = value; }
        }

        /// <summary>
        /// Requeries limits for the current stock_Code field under the new market.
        /// </summary>
        protected void OnMarketIdChange(string value)
        {
            GetCodeInfo(stock_Code);
        }

        protected override void OnStockCodeChange(string code)
        {
            GetCodeInfo(code);
        }

        /// <summary>
        /// Left empty: the limits depend only on code and market, not on price.
        /// </summary>
        protected override void OnPriceChange(decimal value)
        {
        }

        /// <summary>
        /// 得到最小和最大的委托数量
        /// </summary>
        private void GetCodeInfo(string code)
        {
            // If marketId is null or whitespace, the query goes out with an empty EXCHANGE_TYPE.
            string market = "";
            if (!string.IsNullOrWhiteSpace(marketId))
            {
                //认购时传入的市场带有前缀，需去掉前四位
                if (marketId.Length >= 4 && marketId.Substring(0, 2) == "SW")
                {
                    // Only values that start with "SW" and are at least four characters long are
                    // trimmed, e.g. "SWab1" becomes "1".
                    market = marketId.Substring(4);
                }
                else
                {
                    market = marketId;
                }
            }
            // Anonymous object whose property names become the query's request fields.
            var param = new
                          {
                              ENTRUST_DIRECTION = "1",
                              EXCHANGE_TYPE = market,
                              OP_ENTRUST_WAY = "Z",
                              STOCK_ACCOUNT = "",
                              STOCK_CODE = code
                          };

            QueryService(param, CallbackGoodInfo, "公共-02-02-04");//得到最小和最大的委托数量 
        }

        /// <summary>
        /// Returns with no toast if the message is null or carries no tables; only an empty result
        /// table is reported to the user.
        /// </summary>
        private void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
                if (esbmsg != null)
                {
                    DataSet ds = esbmsg.GetDataSet();
                    if (ds == null || ds.Tables == null || ds.Tables.Count < 1)
                        return;
                    if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count <= 0)
                    {
                        Toasts.Show("错误", "请重新输入", Toasts.ToastType.Error);
                        return;
                    }

                    // Any exception thrown in DealInfo, such as a failed Int32.Parse, lands in the
                    // catch below and is shown as a toast.
                    DealInfo(dt: dataTable);
                }
            }
            catch (Exception ex) { Toasts.Show("错误", string.Format("资金信息查询错误：{0}", ex.Message), Toasts.ToastType.Error); }
        }

        /// <summary>
        /// Reads MAX_ENTRUST_QTY (i) and MIN_ENTRUST_QTY (d) from the first row and picks one of
        /// three cases: i &gt; d, i == d, or i &lt; d.
        /// </summary>
        protected virtual void DealInfo(DataTable dt)
        {
            int i = Int32.Parse(dt.Rows[0]["MAX_ENTRUST_QTY"].ToString());
            int d = Int32.Parse(dt.Rows[0]["MIN_ENTRUST_QTY"].ToString());
            if (i > d)
            {
                // Integer division rounds the maximum down to a multiple of d, e.g. i=1050, d=100
                // gives Max=1000.
                int Max = Int32.Parse((i / d).ToString()) * d;
                // In "认购" mode the usable quantity j further limits the range: j=50 gives 0/0,
                // j=350 gives max 300 and min 100, j=5000 gives Max.
                if (UserAuthority == "认购")
                {
                    int j = Int32.Parse(dt.Rows[0]["UVALIABLE"].ToString());
                    if (j < d)
                    {
                        entrust_Amount_Max = "0";
                        entrust_Amount_Min = "0";
                    }
                    else if (j >= d && j <= Max)
                    {
                        // InitVol gets the clamped upper bound before the display strings are set.
                        InitVol(j, d, dt.Rows[0]);
                        entrust_Amount_Max = ((j / d) * d).ToString();
                        entrust_Amount_Min = d.ToString();
                    }
                    else if (j > Max)
                    {
                        InitVol(Max, d, dt.Rows[0]);
                        entrust_Amount_Max = Max.ToString();
                        entrust_Amount_Min = d.ToString();
                    }
                    // The step is set in every "认购" sub-case, including when max and min were
                    // zeroed.
                    entrust_Amount_Step = string.Format("{0}", d);
                    minAmount = d;
                    stepAmount = d;
                }
                else
                {
                    entrust_Amount_Max = Max.ToString();
                    entrust_Amount_Min = d.ToString();
                    entrust_Amount_Step = string.Format("{0}", d);
                    minAmount = d;
                    stepAmount = d;
                    InitVol(Max, d, dt.Rows[0]);
                }
            }
            else if (i == d)
            {
                // Min equals max, so the only allowed quantity is d.
                entrust_Amount_Max = d.ToString();
                entrust_Amount_Min = d.ToString();
                entrust_Amount_Step = string.Format("{0}", d);
                minAmount = d;
                stepAmount = d;
                if (UserAuthority == "认购")
                {
                    int j = Int32.Parse(dt.Rows[0]["UVALIABLE"].ToString());
                    if (j < d)
                    {
                        entrust_Amount_Max = "0";
                        entrust_Amount_Min = "0";
                        // Returns before InitVol, so no volume is initialised when j is below d.
                        return;
                    }
                    else
                    {

                        InitVol(d, d, dt.Rows[0]);

                        entrust_Amount_Max = d.ToString();
                        entrust_Amount_Min = d.ToString();
                        entrust_Amount_Step = string.Format("{0}", d);
                        minAmount = d;
                        stepAmount = d;
                    }
                }
            }
            else
            {
                // A maximum below the minimum leaves no valid quantity.
                entrust_Amount_Max = "0";
                entrust_Amount_Min = "0";
                Toasts.Show("错误", "可用数量不足", Toasts.ToastType.Error);
            }

        }

        /// <summary>
        /// Requests the maximum buy quantity at the given price; the account argument is ignored
        /// and the stock_Account field is sent instead.
        /// </summary>
        private void GetMaxEntrust(string account, string code, decimal price)
        {
            QueryService(new { login_type = "Stock", fund_account = MainFrameBinding.UserInfo.FUND_ACCOUNT, client_code = MainFrameBinding.UserInfo.UID, money_type = "RMB", exchange_type = expMarket_Id, stock_account = stock_Account, stock_code = code, enter_amount = "0", entrust_price = price, op_entrust_way = "Z", entrust_bs = "1", password = "", VERIFIED_VALUE = "" }, CallbackMaxEntrust, "0201");//最大可买数量查询 
        }

        private void CallbackMaxEntrust(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (esbmsg == null)
            {
                Toasts.Show("错误", "查询失败", Toasts.ToastType.Error);
            }
            else
            {
                DataSet ds = esbmsg.GetDataSet();
                if (ds == null || ds.Tables == null || ds.Tables.Count < 1)
                    return;
                if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count <= 0)
                {
                    Toasts.Show("错误", "请重新输入", Toasts.ToastType.Error);
                    return;
                }
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // A missing or unparsable BUY_AMOUNT leaves amount at 0, which gives "0" plus
                    // the suffix.
                    var BUY_AMOUNT = dataTable.Rows[0]["BUY_AMOUNT"];
                    decimal amount = 0;
                    if (BUY_AMOUNT != null)
                        decimal.TryParse(BUY_AMOUNT.ToString(), out amount);

                    // Rounds down to whole minimum lots, e.g. amount=1234, minAmount=100 gives
                    // 1200, shown as "1200股".
                    decimal max = Math.Floor(amount / minAmount) * minAmount;
                    item_Buy_Amount = max < 0 ? "0" : max.ToString();
                    item_Buy_Amount += GetMaxStr();
                }
            }
        }

        /// <summary>
        /// Unit suffix appended to the maximum buy amount; subclasses can override it.
        /// </summary>
        protected virtual string GetMaxStr()
        {
            return "股";
        }

        /// <summary>
        /// Fund query; the code argument is not used in the request.
        /// </summary>
        private void GetFund(string code, string account)
        {
            QueryService(new { login_type = "Stock", MONEY_TYPE = "RMB", stock_account = account, fund_account = MainFrameBinding.UserInfo.FUND_ACCOUNT, client_code = MainFrameBinding.UserInfo.UID, client_name = MainFrameBinding.UserInfo.USER_NAME }, CallbackFund, "0668");//资金查询 
        }

        private void CallbackFund(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (esbmsg == null)
            {
                Toasts.Show("错误", "查询失败", Toasts.ToastType.Error);
            }
            else
            {
                DataSet ds = esbmsg.GetDataSet();
                if (ds == null || ds.Tables == null || ds.Tables.Count < 1)
                    return;
                if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count <= 0)
                {
                    Toasts.Show("错误", "请重新输入", Toasts.ToastType.Error);
                    return;
                }

                // Each row overwrites item_Buy_Amount, so the last row decides.
                foreach (DataRow dr in dataTable.Rows)
                {
                    decimal enable = Convert.ToDecimal(dr["MONEY_ENABLE"]);
                    //买入数量 = (可用资金 - 可用资金*手续费系数) / 委托价格
                    if (gw_Price == 0)
                    {
                        // A zero price shows 0 and avoids dividing by zero.
                        item_Buy_Amount = "0";
                    }
                    else
                    {
                        // Takes fees off the available money and divides by price, e.g. (10000 −
                        // 10000×0.003) / 9.5 = "1049.4737".
                        string Amount = ((enable - enable * Fee_Rate) / gw_Price).ToString("f4");
                        string[] _Amount = Amount.Split('.');
                        // Keeps the integer part without rounding, so 1049.4737 shows as 1049.
                        item_Buy_Amount = _Amount[0];
                    }
                }
            }
        }
    }
}
