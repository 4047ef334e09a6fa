// Stand-in for the platform's combo box (TORREBEX.WPF.Controls.HsComboBox): the text of the
// selected entry, as the shortcut settings read it.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsComboBox
    {
        public string SelectedText
        {
            get
            {
                var item = SelectedItem as ComboBoxItem;
                object value = item != null ? item.Content : SelectedItem;
                return value == null ? null : value.ToString();
            }
        }
    }
}
