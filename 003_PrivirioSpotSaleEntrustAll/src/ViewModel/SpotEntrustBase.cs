/*
 * Holds one side of a spot order entry: the product code, price and amount, plus the product name,
 * usable balance and maximum amount from a query. Each of these raises a property change when set.
 * The submit command hands the whole object to SingleTradeCore.SendSingleEntrust, which then calls
 * back into the ISendEntrust members here for the confirmation text, busy flag, sending, result
 * text, clearing and refresh. Subclasses supply the message text, the actual send and the handling
 * of quotes. By default nothing is sent and SendEntrust reports failure. QueryMax reads
 * CurrentStockCode and Price, so both should be set before it is called.
 */
using System;
using COM.Model;
using COM.TradeCore;
using Privirio.Trade.HangCtrl;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>数量按钮的用法</summary>
    public enum SpotQuantitative
    {
        /// <summary>每次单击把按钮的数量加到委托数量上</summary>
        单击累加,
    }

    /// <summary>
    /// 现货委托一侧 (买或卖) 的基类: 当前商品、价格、数量; 提交经 SingleTradeCore 确认、发送、
    /// 显示结果, 成功后清空数量; 行情由 Update/MsgHandle 交给子类.
    /// </summary>
    internal abstract class SpotEntrustBase : TORREBEX.WPF.Core.ViewModelBase, ISendEntrust
    {
        private string currentStockCode;
        private decimal price;
        private decimal amount;
        private string stockName;
        private decimal canUseBalance;
        private decimal maxAmount;

        protected SpotEntrustBase()
        {
            // The command passes this instance itself and ignores its parameter, so the core works
            // only through the overridable members below.
            this.SubmitCmd = new UserCommand(o => SingleTradeCore.SendSingleEntrust(this));
        }

        public string CurrentStockCode { get { return currentStockCode; } set { currentStockCode = value; OnPropertyChanged("CurrentStockCode"); } }
        public decimal Price { get { return price; } set { price = value; OnPropertyChanged("Price"); } }
        public decimal Amount { get { return amount; } set { amount = value; OnPropertyChanged("Amount"); } }
        public string StockName { get { return stockName; } set { stockName = value; OnPropertyChanged("StockName"); } }
        public decimal CanUseBalance { get { return canUseBalance; } set { canUseBalance = value; OnPropertyChanged("CanUseBalance"); } }
        public decimal MaxAmount { get { return maxAmount; } set { maxAmount = value; OnPropertyChanged("MaxAmount"); } }
        public SpotQuantitative QuantityMode { get; private set; }
        public bool IsBusy { get; private set; }
        public UserCommand SubmitCmd { get; private set; }

        /// <summary>换到 code 商品 (isFirst: 首次, 价格随后由行情给出)</summary>
        public virtual void UpdataStock(string code, bool isFirst)
        {
            // The base only stores the code and does not read isFirst, so any extra work on a
            // product change belongs in overrides.
            CurrentStockCode = code;
        }

        /// <summary>可委托量答复中本侧的最大数量列</summary>
        protected virtual string MaxColumn { get { return "enable_buy"; } }

        /// <summary>查当前商品的名称、可用资金与最大可委托量 (330022)</summary>
        public void QueryMax()
        {
            // Without a code no request is made, and the previous name, balance and maximum stay
            // as they are.
            if (string.IsNullOrEmpty(CurrentStockCode))
                return;
            // The reply arrives through the callback and only its first row is read. A subclass
            // can override MaxColumn to read a different maximum column from the same reply, while
            // the base reads enable_buy.
            Galriro.SpotSale.T2.T2Func.GetMaxEntrust(GlobalData.Account, CurrentStockCode, Price, (m, t) =>
            {
                // A null or empty reply leaves all three properties unchanged.
                if (t == null || t.Rows.Count == 0)
                    return;
                StockName = t.Rows[0]["prod_name"].ToString();
                CanUseBalance = Convert.ToDecimal(t.Rows[0]["enable_balance"]);
                MaxAmount = Convert.ToDecimal(t.Rows[0][MaxColumn]);
            }, "26");
        }

        /// <summary>设置数量按钮的用法</summary>
        public void CasNextFocus(SpotQuantitative mode)
        {
            QuantityMode = mode;
        }

        /// <summary>行情到达</summary>
        public void Update(Stock value)
        {
            // Quotes are forwarded with EventArgs.Empty, so overrides of MsgHandle cannot expect
            // args to carry data on this path.
            MsgHandle(value, EventArgs.Empty);
        }

        public virtual void MsgHandle(Stock value, EventArgs args) { }

        /// <summary>确认框的文字 (子类给出)</summary>
        public virtual string GetMsg() { return string.Empty; }

        /// <summary>发送委托 (子类给出); 这里不发送</summary>
        public virtual bool SendEntrust(out string result)
        {
            // The base has no order to send, so it reports failure with an empty result.
            result = string.Empty;
            return false;
        }

        /// <summary>结果的文字 (子类给出)</summary>
        public virtual string GetResultStr() { return string.Empty; }

        /// <summary>
        /// Whether a confirmation is shown follows the global hang setting. Result display and
        /// clearing are always requested.
        /// </summary>
        public bool IsShowMsg() { return HangSettings.SumbitEntrustInfo; }
        /// <summary>
        /// IsBusy has an auto-property, so the change notice is raised here by hand.
        /// </summary>
        public void SetBusy(bool isBusy) { IsBusy = isBusy; OnPropertyChanged("IsBusy"); }
        public bool IsShowResult() { return true; }
        public bool IsClearData() { return true; }
        /// <summary>
        /// Only Amount is reset, which leaves the code and price in place for the next order.
        /// </summary>
        public void ClearData() { Amount = 0; }
        public bool IsRefresh() { return HangSettings.IsRefresh; }
        public virtual void RefreshCurrent() { }
    }
}
