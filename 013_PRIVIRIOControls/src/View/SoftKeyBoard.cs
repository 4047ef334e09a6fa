/*
 * Builds a numeric keypad as a grid of five rows and three columns. Row 0 holds the caption across
 * all columns, and the twelve keys fill rows 1 to 4 in order. The control attaches no click
 * handlers itself.
 */
using System.Windows.Controls;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// 软键盘: InnerGrid holds a caption, then the digit keys (IconName hs_0 … hs_9), backspace
    /// (hs_backspace) and close (hs_cancel); the owner hooks the keys' Click.
    /// </summary>
    public class SoftKeyBoard : UserControl
    {
        public Grid InnerGrid { get; } = new Grid();

        public SoftKeyBoard()
        {
            // The two arrays are parallel: icons[i] and texts[i] describe the same key, so both
            // must keep the same length and order.
            string[] icons = { "hs_1", "hs_2", "hs_3", "hs_4", "hs_5", "hs_6", "hs_7", "hs_8", "hs_9", "hs_0", "hs_backspace", "hs_cancel" };
            string[] texts = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "←", "关闭" };
            for (int i = 0; i < 5; i++)
                InnerGrid.RowDefinitions.Add(new RowDefinition());
            for (int i = 0; i < 3; i++)
                InnerGrid.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock caption = new TextBlock { Text = "软键盘" };
            Grid.SetColumnSpan(caption, 3);
            InnerGrid.Children.Add(caption);
            for (int i = 0; i < icons.Length; i++)
            {
                HsIconButton key = new HsIconButton { IconName = icons[i], Content = texts[i], Width = 40, Height = 30 };
                // Three keys per row below the caption: i = 9 ("0") lands at row 4, column 0, with
                // backspace and close beside it.
                Grid.SetRow(key, i / 3 + 1);
                Grid.SetColumn(key, i % 3);
                InnerGrid.Children.Add(key);
            }
            Content = InnerGrid;
        }
    }
}
