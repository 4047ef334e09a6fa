// Stand-ins for the platform's plain message window (TORREBEX.WPF.Controls.hsMsgBox) and its
// resource-text helper (Utility): the window shows a text with an OK button.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class hsMsgBox : Window
    {
        /// <summary>type 0 is a notice with an OK button.</summary>
        public hsMsgBox(string text, int type)
        {
            Title = "提示";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            Owner = Application.Current?.MainWindow != this ? Application.Current?.MainWindow : null;
            var ok = new Button { Content = "确定", Width = 70, Margin = new Thickness(8), IsDefault = true };
            ok.Click += (s, e) => DialogResult = true;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = 360 });
            panel.Children.Add(ok);
            Content = panel;
        }
    }

    public static partial class Utility
    {
        /// <summary>The application's string resource of that key; the key when there is none.</summary>
        public static string GetResourceStr(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}
