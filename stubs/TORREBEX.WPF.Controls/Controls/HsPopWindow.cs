// Stand-in for the platform's pop-up message window (TORREBEX.WPF.Controls.HsPopWindow): its
// message box with its own button and image names, shown as a plain WPF message box.
namespace TORREBEX.WPF.Controls
{
    public static class HsPopWindow
    {
        public enum MessageBoxButton { OK = 0 }

        public enum MessageBoxImage { Information = 64 }

        public static class HsMessageBox
        {
            public static System.Windows.MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
            {
                return System.Windows.MessageBox.Show(text, caption ?? string.Empty, (System.Windows.MessageBoxButton)button, (System.Windows.MessageBoxImage)image);
            }
        }
    }
}
