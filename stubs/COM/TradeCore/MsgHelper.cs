// Stand-in for the trading core's message helper (COM.TradeCore.MsgHelper): a result text shown
// to the user in the platform's message box, on the UI thread.
using System;
using System.Windows;
using TORREBEX.WPF.Controls;

namespace COM.TradeCore
{
    public static partial class MsgHelper
    {
        public static void ShowMsg(string msg)
        {
            var app = Application.Current;
            if (app == null || app.Dispatcher.CheckAccess())
                HsMessageBox.Show(msg);
            else
                app.Dispatcher.Invoke(new Action(() => HsMessageBox.Show(msg)));
        }
    }
}
