using COM.TradeCore;

namespace PRIVIRIO.Controls.ViewModel
{
    /// <summary>
    /// The order screens' side of the trading core's single-order flow (ISendEntrust): checks on the
    /// screen's own code, price and amount, and the send steps SingleTradeCore asks for. By default a
    /// check is the chain's check and the send is SendT2EntrustMsg. CheckInputCore runs the three
    /// checks and sets the focus through IXHTYSetFocus.
    /// </summary>
    public partial class AsyncXHTYEntrustViewModel : ISendEntrust, IXHTYCheckInput, IXHTYSetFocus
    {
        protected override bool CheckCode(string code, ref string result) { return CheckCode(ref result); }
        protected override bool CheckPrice(decimal price, ref string result) { return CheckPrice(ref result); }
        protected override bool CheckAmount(decimal amount, ref string result) { return CheckAmount(ref result); }

        public virtual bool CheckCode(ref string result) { return base.CheckCode(StockCode, ref result); }
        public virtual bool CheckPrice(ref string result) { return base.CheckPrice(Price, ref result); }
        public virtual bool CheckAmount(ref string result) { return base.CheckAmount(Amount, ref result); }

        void IXHTYSetFocus.SetCodeFocus() { SetCodeFocus(); }
        void IXHTYSetFocus.SetAmountFocus() { SetAmountFocus(); }

        public virtual bool IsShowMsg() { return false; }
        public virtual string GetMsg() { return null; }
        public virtual bool SendEntrust(out string result) { return SendT2EntrustMsg(out result); }
        public virtual void SetBusy(bool isBusy) { }
        public virtual bool IsShowResult() { return false; }
        public virtual string GetResultStr() { return null; }
        public virtual bool IsClearData() { return false; }
        public virtual void ClearData() { }
        public virtual bool IsRefresh() { return false; }
        public virtual void RefreshCurrent() { }
    }
}
