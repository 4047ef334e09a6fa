// HsMessageBox members the query pages (016) call: owner, text and caption (an OK button), or
// with buttons, image and default answer.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return owner == null ? MessageBox.Show(text, caption, button, image, defaultResult) : MessageBox.Show(owner, text, caption, button, image, defaultResult);
        }
    }
}
