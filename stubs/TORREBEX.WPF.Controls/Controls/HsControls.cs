// Stand-ins for the platform's skinned controls (TORREBEX.WPF.Controls, XAML prefix hs:): plain
// WPF controls with the members the program's code and XAML set. The skin (brushes, margins,
// icon names, style names) is kept in the properties for the templates the terminal supplies.
// The controls with more members (HsButton, HsTextBox, HsComboBox, HsDataGrid …) have files of their own.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsIconButton : Button
    {
        /// <summary>Name of the icon the skin draws on the button.</summary>
        public string IconName { get; set; }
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
}
