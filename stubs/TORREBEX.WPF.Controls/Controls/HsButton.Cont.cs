// Stand-ins for the platform's skinned button members and icon message box that the continuous
// panel (012) uses: wrapping of a menu button's text, back to the skin's background, and a
// message box with up to three buttons and an icon.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsButton
    {
        /// <summary>Wrapping of the button's text (a string content is shown in a TextBlock).</summary>
        public TextWrapping TextWrapping
        {
            get { return (Content as TextBlock)?.TextWrapping ?? TextWrapping.NoWrap; }
            set
            {
                if (Content is string text)
                    Content = new TextBlock { Text = text };
                if (Content is TextBlock block)
                    block.TextWrapping = value;
            }
        }

        /// <summary>Drops a background set in code, so the skin's background shows again.</summary>
        public void ResetBackground()
        {
            ClearValue(BackgroundProperty);
        }
    }

    public static class HsIconMessageBox
    {
        /// <summary>Shows the text with the first button's caption; true when it was pressed.</summary>
        public static bool Show(string text, string button1, string button2, string button3, object icon)
        {
            return new hsMsgBox(text, 0) { Title = icon as string ?? "提示" }.ShowDialog() == true;
        }

        public static class Bolt
        {
            public static object GetInformation()
            {
                return "提示";
            }
        }
    }
}
