/*
 * Holds the financing entrust page's fields and helper steps: price and amount state, display
 * flags, the label product list fetched through T2Services, quote subscription, and price
 * rounding. Label products arrive in DoFilter's callback and are stored in the shared
 * FinanceUserViewModel. SubscribeQuote then registers OnRecivedHq with HQForTradeHelper. Each
 * pushed quote is merged with its label's market, name and price step, and MsgHandle then runs on
 * the UI thread. FinanceUserViewModel.Instance is one object for the whole process, so its
 * account, label list and selection are shared by every FinanceViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using COM.Model;
using COM.Utility;
using Helper;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.Trade.T2;
using PRIVIRIO.Controls.BizHelper;
using TORREBEX.Communication;
using TORREBEX.Framework;
using AppContext = COM.Business.AppContext;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 融资委托页的字段、用户状态与辅助方法 (委托、撤单、查询见 FinanceViewModel.cs)
    /// </summary>
    partial class FinanceViewModel
    {
        #region 字段
        /// <summary>各页共用的用户状态 (账户、标签品种、选中委托)</summary>
        private readonly FinanceUserViewModel userViewModel = FinanceUserViewModel.Instance;
        private decimal price;
        private decimal priceStep;
        private decimal priceDiff;
        private decimal amount;
        private decimal chineseamount;
        private decimal balance;
        private decimal canUseBalance;
        private decimal availableBalance;
        private decimal orderBalance;
        private decimal personalBalance;
        private bool isFollow;
        private bool lockCode;
        private bool submitFailed;
        private bool isEnableEvents;
        private bool notEnough;
        private int trdType;
        private string prodName;
        /// <summary>
        /// These numeric values are held as strings that start at "0" (erMultiplier at "1") rather
        /// than null.
        /// </summary>
        private string rate = "0";
        private string fees;
        private string maxAmount = "0";
        private string guaranteeRate = "0";
        private string erelockamount = "0";
        private string erelockmultiple = "0";
        private string erMultiplier = "1";
        private string ereMax = "0";
        private string freeInfo;
        /// <summary>
        /// Both collections are created with the instance, so bindings see an empty list before any
        /// query fills them.
        /// </summary>
        private ObservableCollection<string> lstDays = new ObservableCollection<string>();
        private ObservableCollection<FinanceModel> lstData = new ObservableCollection<FinanceModel>();
        private List<TradeAccountModel> tradeAccount;
        /// <summary>
        /// DoFilter replaces this list wholesale, never adding to it.
        /// </summary>
        private List<FinanceMarketModel> marketModels = new List<FinanceMarketModel>();

        // 显示状态存为 int: WPF 值类型的字段会使本类在没有 WPF 的环境中无法载入
        private int visloadingValue = (int)System.Windows.Visibility.Collapsed, visBuyValue, visFinanceValue;
        /// <summary>
        /// Casts between the stored int and Visibility; the value fields of buy and finance start
        /// at 0, which is Visibility.Visible, while loading starts Collapsed.
        /// </summary>
        private System.Windows.Visibility visloading { get { return (System.Windows.Visibility)visloadingValue; } set { visloadingValue = (int)value; } }
        private System.Windows.Visibility visBuy { get { return (System.Windows.Visibility)visBuyValue; } set { visBuyValue = (int)value; } }
        private System.Windows.Visibility visFinance { get { return (System.Windows.Visibility)visFinanceValue; } set { visFinanceValue = (int)value; } }

        /// <summary>提前交割比例与额度提示 (页面的 EntrutsBase 给出)</summary>
        internal TextBlock tiQian;
        internal TextBlock EreAlert;

        /// <summary>提示文字</summary>
        private readonly Dictionary<string, string> ShowMessageGlobal = new Dictionary<string, string> { { "MsgCancelFinanceSuccess", "撤单成功" } };
        #endregion

        #region 属性
        /// <summary>价格小数位数</summary>
        public string ProdDecimalLen { get; set; } = "2";

        /// <summary>菜单显示</summary>
        public VisibileType MenuVisibility { get; set; }

        /// <summary>页签序号</summary>
        public int TabIndex { get; set; }

        /// <summary>页面事件</summary>
        public EventAggregator EventAggregator { get; } = new EventAggregator();
        #endregion

        #region 方法
        /// <summary>重新查询委托列表</summary>
        private void CancelOrder()
        {
            // Canceling does not change local rows; the list is simply queried again.
            ReloadOrder();
        }

        /// <summary>委托方式: 价格低于买一为挂单 ("1"), 否则为对价成交 ("2")</summary>
        private string GetMode(string mode)
        {
            return mode;
        }

        /// <summary>委托价高于最高价时提示</summary>
        private void MaxPriceErrorInfo()
        {
            // A maxPrice of zero or less turns the check off. Example: maxPrice 12.5, Price 13,
            // ProdDecimalLen "2" gives "委托价格高于 12.50".
            if (maxPrice > 0 && Price > maxPrice)
            {
                AskQueue.SetError(PublicErrorCode.unbelievable_buy_price, userViewModel.UserCode, userViewModel.BranchNO, "委托价格高于 " + maxPrice.ToString("F" + ProdDecimalLen));
            }
            else
            {
                // The error is removed on every passing check, so an earlier warning does not
                // linger once the price is corrected.
                AskQueue.RemoveError(PublicErrorCode.unbelievable_buy_price, userViewModel.UserCode, userViewModel.BranchNO);
            }
        }

        /// <summary>标签品种: 服务的商品中代码含 filter 的 (null 为全部)</summary>
        private void DoFilter(object filter)
        {
            T2Services service = new T2Services();
            service.Callback = (IT2ESBMessage esbmsg, DataTable dt) =>
            {
                // A failed or empty reply returns silently, leaving the previous label list and
                // selection in place.
                if (!esbmsg.IsSuccess || dt == null)
                {
                    return;
                }
                var labels = new List<Stock>();
                foreach (DataRow row in dt.Rows)
                {
                    // Containment is case-sensitive and ordinal; a null filter keeps every row.
                    if (filter != null && !row["g_jrzxm"].ToString().Contains(filter.ToString()))
                    {
                        continue;
                    }
                    Stock label = new Stock();
                    label.UpdataFromDataRow(label, row);
                    labels.Add(label);
                }
                // One FinanceMarketModel per distinct marketId, each given the page's current
                // ProdDecimalLen as tick.
                marketModels = labels.Select(o => o.marketId).Distinct().Select(o => new FinanceMarketModel { market_id = o, tick = ProdDecimalLen }).ToList();
                userViewModel.ListLabel = new ObservableCollectionEx<Stock>(labels);
                // With no matching rows selectedLabel becomes null, replacing its default empty
                // Stock.
                userViewModel.selectedLabel = labels.FirstOrDefault();
            };
            service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易标签品种轮询查询服务);
            service.AddField("mobile_phone", userViewModel.UserCode);
            service.AddField("queue_list", "");
            service.AssemblingMessage();
            // Remove(0, 5) drops the first five characters of memo and throws if memo is shorter
            // than five.
            service.RequestData((Privirio.DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commodityspotsocket"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
        }

        /// <summary>不是商品代码 (空或含数字以外的字符)</summary>
        private static bool DirtyString(string value)
        {
            // Example: "600000" gives false; "", "60A" and " " give true. char.IsDigit also
            // accepts non-ASCII Unicode digits.
            return string.IsNullOrWhiteSpace(value) || !value.All(char.IsDigit);
        }

        /// <summary>按价格小数位数四舍五入</summary>
        private decimal RoundDecimal(decimal value)
        {
            // Math.Round uses banker's rounding by default, so 1.005 with "2" gives 1.00; a
            // non-numeric ProdDecimalLen throws.
            return Math.Round(value, int.Parse(ProdDecimalLen));
        }

        /// <summary>价格落到报价步长的整数倍上 (步长为 priStep*numStep)</summary>
        private decimal ChangeStepPrice(decimal value, string decimalLen, decimal priStep, int numStep)
        {
            decimal step = priStep * numStep;
            // A step of zero or less returns the value unchanged and avoids dividing by zero.
            // Example: 10.07 with step 0.05 gives 201.4, rounded to 201, which is 10.05; 10.075
            // gives 201.5, which rounds to even 202, so 10.10.
            return step <= 0 ? value : Math.Round(Math.Round(value / step) * step, int.Parse(decimalLen));
        }

        /// <summary>订阅所选标签品种 (无标签时为行情品种) 的行情; 尚无市场时取该标签的市场</summary>
        private void SubscribeQuote()
        {
            // counter is treated as 1-based: with three labels, counter 2 picks the second one;
            // zero or out of range falls back to the first, or null if there are none.
            Stock label = counter > 0 && counter <= userViewModel.ListLabel.Count ? userViewModel.ListLabel[counter - 1] : userViewModel.ListLabel.FirstOrDefault();
            string code = label != null ? label.prodCode : DB.Database.Database.QuoteStock?.StockCode;
            // An existing marketId is never overwritten here.
            if (marketId == null && label != null)
            {
                marketId = label.marketId;
            }
            Stock quote = DB.Database.Database.AllStockList?.FirstOrDefault(o => o.StockCode == code);
            if (quote == null)
            {
                // A code missing from AllStockList leaves any earlier subscription in place.
                return;
            }
            // Removing before adding keeps exactly one handler, however often this runs.
            HQForTradeHelper.Instance.ReciveCurStock -= OnRecivedHq;
            HQForTradeHelper.Instance.ReciveCurStock += OnRecivedHq;
            HQForTradeHelper.Instance.SetCurrentStock(quote, true);
        }

        /// <summary>行情推送: 转为融资行情 (市场、步长取标签品种) 在界面线程上处理</summary>
        private void OnRecivedHq(SpotData data)
        {
            Stock label = userViewModel.ListLabel.FirstOrDefault(o => o.prodCode == data.ProdCode);
            Stock stock = new Stock { prodDecimalLen = ProdDecimalLen };
            stock.UpdataFromSpotData(data);
            if (label != null)
            {
                stock.marketId = label.marketId;
                stock.name = label.name;
                stock.priceStep = label.priceStep;
            }
            // The push arrives off the UI thread; BeginInvoke queues MsgHandle there, and nothing
            // happens when there is no Application.
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() => MsgHandle(stock, EventArgs.Empty)));
        }

        /// <summary>行情品种的最新价</summary>
        private void UpdatePirce(Stock value, bool isFirst)
        {
            SpotData data = new SpotData { ProdCode = value.prodCode, ProdName = value.name, seqNo = value.seqNo, param8 = value.param8 };
            int market;
            // A missing or non-numeric marketId leaves MarketNo at 0 instead of throwing.
            int.TryParse(value.marketId, out market);
            data.MarketNo = market;
            // decimal.Parse throws on a null or non-numeric last, bid1 or ask1, so the label must
            // carry prices.
            data.last = decimal.Parse(value.last);
            data.buypx = decimal.Parse(value.bid1);
            data.sellpx = decimal.Parse(value.ask1);
            UpdatePirce(data, isFirst);
        }
        #endregion
    }

    /// <summary>市场的价格精度</summary>
    internal class FinanceMarketModel
    {
        public string market_id { get; set; }
        public string tick { get; set; }
    }

    /// <summary>
    /// 融资页的用户状态: 当前账户 (会话的资金账户)、标签品种、选中的委托等
    /// </summary>
    internal class FinanceUserViewModel
    {
        /// <summary>
        /// A single instance created at type load and shared by every page in the process.
        /// </summary>
        public static FinanceUserViewModel Instance { get; } = new FinanceUserViewModel();

        private TradeAccountModel selectAccount;

        /// <summary>当前资金账户 (默认为会话账户)</summary>
        public TradeAccountModel SelectAccount
        {
            get
            {
                // Built lazily from the session account on first read; if the account is empty,
                // null is returned and creation is retried on the next read.
                if (selectAccount == null && !string.IsNullOrEmpty(GlobalData.Account))
                {
                    selectAccount = new TradeAccountModel { capital_account = GlobalData.Account, FundAccount = GlobalData.Account, TradeAccount = GlobalData.Account };
                }
                return selectAccount;
            }
            // Setting null makes the next read rebuild the account from GlobalData.Account.
            set { selectAccount = value; }
        }

        /// <summary>
        /// Read live from GlobalData each time, so it follows the current session user.
        /// </summary>
        public string UserCode { get { return GlobalData.UserId; } }
        public string BranchNO { get; set; } = "";
        public decimal Balance { get; set; }
        public decimal OrderBalance { get; set; }
        public string GuaranteeRatio { get; set; }
        public string BuyOrSell { get; set; } = "1";
        public ChineseMask ChineseMask { get; set; }
        public bool ChooseProductMode { get; set; }
        public string DataBalanceRisk { get; set; }
        public bool IsLoadMSOrder { get; set; }
        public bool IsPageClosing { get; set; }
        public string ItemCode { get; set; }
        public decimal LastHQNo { get; set; }
        public ObservableCollectionEx<Stock> ListLabel { get; set; } = new ObservableCollectionEx<Stock>();
        public Stock selectedLabel { get; set; } = new Stock();
        public Stock SelectedOrderStock { get; set; }
        public string erRatio { get; set; } = "0";
        public bool followLastPrice { get; set; }
    }
}
