// Stand-in for the trading terminal's plug-in contract (COM.Model.ITradePartFunc): what the
// terminal calls on a trading panel it hosts (lock and unlock, size state, refresh).
using COM.Layout;

namespace COM.Model
{
    public interface ITradePartFunc
    {
        void Lock(string msg);
        void UnLockTrade();
        void RefreshCur();
        LayoutOperation.TrendState GetTradeState();
        void SetTradeState(LayoutOperation.TrendState state);
        int GetPluginID();
        void RefrshLockInfo(int type);
    }
}
