// Stand-in for the platform's skinned message box (TORREBEX.WPF.Controls.HsMessageBox): shows
// the text in the system message box.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return MessageBox.Show(text, caption, button, image, defaultResult);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button)
        {
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }
}
