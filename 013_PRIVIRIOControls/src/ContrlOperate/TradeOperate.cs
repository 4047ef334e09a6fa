using System;
using System.Windows;
using System.Windows.Input;
using PRIVIRIO.Controls.Dialog.View;

namespace PRIVIRIO.Controls.ContrlOperate
{
    /// <summary>
    /// Order screens' code box helpers.
    /// </summary>
    public static class TradeOperate
    {
        /// <summary>
        /// A letter or digit typed in the code box (or another element) opens the keyboard wizard with that character
        /// (after text) as its search; the product picked there becomes the quote stock and callBack runs.
        /// Returns whether the wizard opened.
        /// </summary>
        public static bool ShowKeyboardWizard(FrameworkElement txtCode, Key key, Action callBack, string text = "", int flag = 1)
        {
            string ch = null;
            if (key >= Key.A && key <= Key.Z)
                ch = key.ToString();
            else if (key >= Key.D0 && key <= Key.D9)
                ch = ((int)(key - Key.D0)).ToString();
            else if (key >= Key.NumPad0 && key <= Key.NumPad9)
                ch = ((int)(key - Key.NumPad0)).ToString();
            if (ch == null)
                return false;
            var wizard = new KeyboardWizard(flag, callBack) { Owner = Window.GetWindow(txtCode) };
            wizard.ViewModel.StrStock = text + ch;
            wizard.ViewModel.filterDatas();
            wizard.Show();
            return true;
        }
    }
}
