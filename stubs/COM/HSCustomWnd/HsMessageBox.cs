// Stand-in for the framework's skinned message box (COM.HSCustomWnd.HsMessageBox): the plain WPF
// message box.
using System.Windows;

namespace COM.HSCustomWnd
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(text, caption, button, icon, defaultResult);
        }
    }
}
