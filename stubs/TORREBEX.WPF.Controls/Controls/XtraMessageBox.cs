// Stand-in for the message box library the trading panel uses (XtraMessageBox): a WPF message box.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public static partial class XtraMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }
}
