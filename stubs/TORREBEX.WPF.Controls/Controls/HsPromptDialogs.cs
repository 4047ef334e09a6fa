// Stand-ins for the platform's prompts that the continuous-trading pages (018) use: the kind of a
// message (info, question, error, or an ESB request's kind), a one-line prompt and a view shown as a
// pop-in window (HsPopIn).
using System.Windows;
using System.Windows.Controls;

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
