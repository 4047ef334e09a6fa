/*
 * Shows summary figures as a horizontal row of text blocks, one per title. A block is created when
 * its title is first requested and is kept afterwards. Assigning a dictionary blanks every
 * existing block and then writes each entry into the block for its key.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// 合计行: 每项一个文本 (以标题取得), 合计数据的各项 (标题 → 值) 显示在同名的文本中
    /// </summary>
    public class SummeryGrid : UserControl
    {
        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly Dictionary<string, TextBlock> cells = new Dictionary<string, TextBlock>();
        private object summeryItemSource;

        public SummeryGrid()
        {
            Content = panel;
        }

        /// <summary>标题为 title 的文本 (没有时添加)</summary>
        public TextBlock GetTextBlock(string title)
        {
            TextBlock cell;
            // A new title appends its block at the end of the panel, so blocks appear in the order
            // their titles are first seen.
            if (!cells.TryGetValue(title, out cell))
            {
                cell = new TextBlock { Margin = new Thickness(4, 0, 4, 0) };
                cells[title] = cell;
                panel.Children.Add(cell);
            }
            return cell;
        }

        /// <summary>合计数据: 标题 → 值</summary>
        public object SummeryItemSource
        {
            get { return summeryItemSource; }
            set
            {
                summeryItemSource = value;
                // Blanking first means titles absent from the new data show nothing; a null or
                // non-dictionary value leaves every block empty.
                foreach (TextBlock cell in cells.Values)
                    cell.Text = string.Empty;
                var items = value as IDictionary;
                if (items == null)
                    return;
                foreach (DictionaryEntry item in items)
                    GetTextBlock(item.Key.ToString()).Text = item.Key.ToString() == "小计20" ? item.Value.ToString() : item.Key + ": " + item.Value;
            }
        }
    }
}
