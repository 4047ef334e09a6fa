// Stand-in for the trading core's single-order flow (COM.TradeCore.SingleTradeCore): asks for
// confirmation with the sender's text, sends while marked busy, shows the result text and the
// server's answer (a refused order only the server's answer), then clears and queries again as the sender asks.
using System.Windows;
using TORREBEX.WPF.Controls;

namespace COM.TradeCore
{
    public static partial class SingleTradeCore
    {
        public static bool SendSingleEntrust(ISendEntrust sender)
        {
            if (sender.IsShowMsg() && HsMessageBox.Show(sender.GetMsg(), "确认", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return false;
            string result;
            bool ok;
            sender.SetBusy(true);
            try
            {
                ok = sender.SendEntrust(out result);
            }
            finally
            {
                sender.SetBusy(false);
            }
            if (sender.IsShowResult())
                HsMessageBox.Show(ok ? sender.GetResultStr() + " " + result : "委托失败：" + result);
            if (ok && sender.IsClearData())
                sender.ClearData();
            if (sender.IsRefresh())
                sender.RefreshCurrent();
            return ok;
        }
    }
}
