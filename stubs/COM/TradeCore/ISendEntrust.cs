// Stand-in for the trading core's sender interface (COM.TradeCore.ISendEntrust): what a screen
// hands to SingleTradeCore to send one order or cancel (confirm text, send, result, after-steps).
namespace COM.TradeCore
{
    public partial interface ISendEntrust
    {
        bool IsShowMsg();
        string GetMsg();
        bool SendEntrust(out string result);
        void SetBusy(bool isBusy);
        bool IsShowResult();
        string GetResultStr();
        bool IsClearData();
        void ClearData();
        bool IsRefresh();
        void RefreshCurrent();
    }
}
