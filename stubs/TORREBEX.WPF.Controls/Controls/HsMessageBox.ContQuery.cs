// Members of the platform's message box (TORREBEX.WPF.Controls.HsMessageBox) that the
// continuous-trading pages (018) use: a message of a kind (info, question, error, or an ESB
// request's kind), a one-line prompt and a view shown as a pop-in window (HsPopIn).
using System.Windows;
using System.Windows.Controls;
using TORREBEX.Communication;

namespace TORREBEX.Communication
{
    /// <summary>Kind of a message: an ESB request, or what a message box shows.</summary>
    public enum MessageType
    {
        Request,
        Info,
        Ask,
        Error,
    }
}

namespace TORREBEX.WPF.Controls
{
    public static partial class HsMessageBox
    {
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
    }

    public static class HsPromptDialog
    {
        /// <summary>Asks for one line of text; null when cancelled.</summary>
        public static string PromptSimple(string title, string message, string defaultValue, Window owner)
        {
            var box = new TextBox { Text = defaultValue ?? "", MinWidth = 200, Margin = new Thickness(0, 6, 0, 6) };
            var ok = new Button { Content = "确定", IsDefault = true, Width = 70, HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = message });
            panel.Children.Add(box);
            panel.Children.Add(ok);
            var w = new Window { Title = title, Content = panel, Owner = owner, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            ok.Click += (s, e) => w.DialogResult = true;
            return w.ShowDialog() == true ? box.Text.Trim() : null;
        }
    }

    /// <summary>A small window that shows one view.</summary>
    public class HsPopIn
    {
        private readonly Window window;

        public HsPopIn(UserControl view, string title)
        {
            window = new Window { Content = view, Title = title, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
        }

        /// <summary>Name of the part whose keyboard wizard the window uses.</summary>
        public string KeyboardWiteName { get; set; }

        public void Show()
        {
            window.Show();
        }
    }
}
