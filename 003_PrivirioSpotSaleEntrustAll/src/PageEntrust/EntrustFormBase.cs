/*
 * Provides the shared state and ISendEntrust answers for entrust forms. SubmitCmd hands the form
 * to SingleTradeCore.SendSingleEntrust, which calls back into these members. Subclasses provide
 * the confirmation text, the actual send and the result text, and set hasSend. The fixed answers
 * here always show the result and always clear the amount, while IsRefresh depends on hasSend.
 */
using System.Collections.Generic;
using COM.Model;
using COM.TradeCore;
using TORREBEX.WPF.Core;

namespace PageEntrust
{
    /// <summary>
    /// 委托表单基类: 代码、名称、账号、价格、数量; 提交经 SingleTradeCore 确认、发送、显示结果,
    /// 成功后清空数量并刷新 Refreshed 的订阅者 (如当日委托).
    /// </summary>
    public abstract class EntrustFormBase : ViewModelBase, ISendEntrust
    {
        /// <summary>最近一次是否发送成功</summary>
        protected bool hasSend;
        private readonly bool isShowMsg;
        private string stockCode;
        private string stockName;
        private decimal price;
        private decimal amount;
        private TradeAccountModel selectAccount;

        /// <param name="isShowMsg">发送前是否弹出确认框</param>
        protected EntrustFormBase(bool isShowMsg)
        {
            this.isShowMsg = isShowMsg;
            // The list holds a single account taken from GlobalData.Account at construction; later
            // session changes are not reflected.
            this.LstAccount = new List<TradeAccountModel> { new TradeAccountModel { TradeAccount = GlobalData.Account } };
            // Assigned to the field directly, so no change notification fires during construction.
            this.selectAccount = this.LstAccount[0];
            // The command parameter is ignored; the form itself is the whole input.
            this.SubmitCmd = new UserCommand(o => SingleTradeCore.SendSingleEntrust(this));
        }

        public string StockCode { get { return stockCode; } set { stockCode = value; OnPropertyChanged("StockCode"); } }
        public string StockName { get { return stockName; } set { stockName = value; OnPropertyChanged("StockName"); } }
        public decimal Price { get { return price; } set { price = value; OnPropertyChanged("Price"); } }
        public decimal Amount { get { return amount; } set { amount = value; OnPropertyChanged("Amount"); } }
        public List<TradeAccountModel> LstAccount { get; private set; }
        public TradeAccountModel SelectAccount { get { return selectAccount; } set { selectAccount = value; OnPropertyChanged("SelectAccount"); } }
        /// <summary>
        /// Only SetBusy changes it, and SetBusy raises the notification that the auto-property
        /// alone would not.
        /// </summary>
        public bool IsBusy { get; private set; }
        public UserCommand SubmitCmd { get; private set; }

        /// <summary>发送后要刷新的页面 (如当日委托)</summary>
        public event System.Action Refreshed;

        public abstract string GetMsg();
        public abstract bool SendEntrust(out string errorInfo);
        public abstract string GetResultStr();

        public bool IsShowMsg() { return isShowMsg; }
        public void SetBusy(bool isBusy) { IsBusy = isBusy; OnPropertyChanged("IsBusy"); }
        public bool IsShowResult() { return true; }
        public bool IsClearData() { return true; }
        /// <summary>
        /// Only the amount is reset; code, name, price and account stay for the next order.
        /// </summary>
        public void ClearData() { Amount = 0; }
        /// <summary>
        /// The base never sets hasSend, so refreshing happens only when a subclass marks a send as
        /// done.
        /// </summary>
        public bool IsRefresh() { return hasSend; }
        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        public void RefreshCurrent() { Refreshed?.Invoke(); }
    }
}
