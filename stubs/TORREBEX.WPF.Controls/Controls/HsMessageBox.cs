// Stand-in for the platform's skinned message box (TORREBEX.WPF.Controls.HsMessageBox): shows
// the text in the system message box, with the owner, caption, buttons, image and default answer its
// callers give, a message of a kind (018), and a view in a pop-in window (HsPopIn).
using System.Windows;
using System.Windows.Controls;
using TORREBEX.Communication;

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

        /// <summary>Shows the text; a question has OK and Cancel.</summary>
        public static MessageBoxResult Show(string text, MessageType type)
        {
            return MessageBox.Show(text, "提示", type == MessageType.Ask ? MessageBoxButton.OKCancel : MessageBoxButton.OK,
                type == MessageType.Error ? MessageBoxImage.Error : type == MessageType.Ask ? MessageBoxImage.Question : MessageBoxImage.Information);
        }

        /// <summary>The view in a pop-in window with the title.</summary>
        public static HsPopIn FromWindow(UserControl view, string title)
        {
            return new HsPopIn(view, title);
        }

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
