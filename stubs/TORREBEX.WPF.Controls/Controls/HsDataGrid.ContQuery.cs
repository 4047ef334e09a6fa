// HsDataGrid, HsNumericUpDown and HsComboBox members the continuous-trading query pages (018) use:
// an event when the grid is scrolled down to its last row (the pages then load the next page
// of rows), its row-count text and input flag, the number box as text and its bounds, selecting a combo box entry by its text.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        public static readonly RoutedEvent HsDataGridScrollChangedEvent = EventManager.RegisterRoutedEvent(
            "HsDataGridScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsDataGrid));

        static HsDataGrid()
        {
            EventManager.RegisterClassHandler(typeof(HsDataGrid), ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
        }

        /// <summary>Text of the row count shown with the grid.</summary>
        public string lineCount { get; set; }

        /// <summary>The grid's input needs correcting (set when a check of the rows fails).</summary>
        public bool IsInput { get; set; }

        /// <summary>The rows were scrolled down to the last one.</summary>
        public event RoutedEventHandler HsDataGridScrollChanged
        {
            add { AddHandler(HsDataGridScrollChangedEvent, value); }
            remove { RemoveHandler(HsDataGridScrollChangedEvent, value); }
        }

        private static void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight)
                ((HsDataGrid)sender).RaiseEvent(new RoutedEventArgs(HsDataGridScrollChangedEvent, sender));
        }
    }
}

namespace TORREBEX.WPF.Controls
{
    public partial class HsNumericUpDown
    {
        /// <summary>The box's text (the order amend window reads and sets the number as text).</summary>
        public string Content
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public partial class HsComboBox
    {
        /// <summary>Selects the entry whose text (or value) is the given one; none when no entry has it.</summary>
        public void SelectedIndexChange(string value)
        {
            SelectedIndex = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as ComboBoxItem;
                if (System.Convert.ToString(item != null ? item.Content : Items[i]) == value || (item != null && System.Convert.ToString(item.Tag) == value))
                {
                    SelectedIndex = i;
                    return;
                }
            }
            if (IsEditable)
                Text = value;
        }
    }
}
