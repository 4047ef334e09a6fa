// Stand-ins for the platform's skinned controls (TORREBEX.WPF.Controls, XAML prefix hs:): plain
// WPF controls with the members the program's code and XAML set. The skin (brushes, margins,
// icon names, style names) is kept in the properties for the templates the terminal supplies.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsWindow : Window
    {
    }

    public partial class HsButton : Button
    {
        public Thickness ContentMargin { get; set; }
        public Brush ForegroundMouseOverBrush { get; set; }
        public Brush BackgroundMouseOverBrush { get; set; }
        public Brush ForegroundPressedBrush { get; set; }
        public Brush BackgroundPressedBrush { get; set; }
    }

    public partial class HsIconButton : Button
    {
        /// <summary>Name of the icon the skin draws on the button.</summary>
        public string IconName { get; set; }
    }

    public partial class HsTextBox : TextBox
    {
    }

    public partial class HsCheckBox : CheckBox
    {
    }

    public partial class HsRadioButton : RadioButton
    {
    }

    public partial class HsTabControl : TabControl
    {
    }

    public partial class HsTabItem : TabItem
    {
    }

    public partial class HsDatePicker : DatePicker
    {
    }

    /// <summary>Busy indicator: an endless progress bar.</summary>
    public partial class HsProgressRing : ProgressBar
    {
        public HsProgressRing()
        {
            IsIndeterminate = true;
        }
    }

    public partial class HsGroupBox : GroupBox
    {
    }

    public partial class HsListBox : ListBox
    {
    }

    public partial class HsComboBox : ComboBox
    {
        /// <summary>Text changes of the editable box inside the combo box.</summary>
        public event TextChangedEventHandler TextChanged
        {
            add { AddHandler(TextBoxBase.TextChangedEvent, value); }
            remove { RemoveHandler(TextBoxBase.TextChangedEvent, value); }
        }
    }

    public partial class HsDataGrid : DataGrid
    {
        /// <summary>Key of the style resource the grid takes its look from.</summary>
        public string StyleResName { get; set; }
    }

    public partial class HsGridTextColumn : DataGridTextColumn
    {
        /// <summary>Alignment of the column's cell text.</summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return ElementStyle?.Setters.OfType<Setter>().Select(s => s.Value).OfType<HorizontalAlignment>().FirstOrDefault() ?? HorizontalAlignment.Left; }
            set
            {
                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, value));
                ElementStyle = style;
            }
        }
    }

    /// <summary>Menu of expanding groups: each item is shown as an expandable node.</summary>
    public partial class HsAccordion : TreeView
    {
    }
}
