using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using PRIVIRIO.Controls.Dialog.View;

namespace PRIVIRIO.Controls.ContrlOperate
{
    /// <summary>
    /// Order screens' code box helpers.
    /// </summary>
    public static class TradeOperate
    {
        private const int GWL_EXSTYLE = -20, WS_EX_NOACTIVATE = 0x08000000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// A letter or digit typed in the code box (or another element) opens the keyboard wizard with that character
        /// (after text) as its search; the product picked there becomes the quote stock and callBack runs.
        /// The wizard never takes activation: its owner stays the active window (the wizard narrows its list
        /// only then) while the keys go to the wizard's search box, as into a popup.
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
            var wizard = new KeyboardWizard(flag, callBack) { Owner = Window.GetWindow(txtCode), ShowActivated = false };
            wizard.SourceInitialized += (s, e) =>
            {
                IntPtr hwnd = new WindowInteropHelper(wizard).Handle;
                SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_NOACTIVATE);
            };
            wizard.ViewModel.StrStock = text + ch;
            wizard.tb_strStock.CaretIndex = wizard.tb_strStock.Text.Length;
            wizard.ViewModel.filterDatas();
            wizard.Show();
            return true;
        }
    }
}
