// Member of the hs: input controls that the query pages (015, 016) set: the caption shown with
// the field (kept; the stand-in controls have no template to show it in).
namespace TORREBEX.WPF.Controls
{
    public partial class HsTextBox
    {
        public object LabelContent { get; set; }
    }

    public partial class HsDatePicker
    {
        public object LabelContent { get; set; }
    }

    public partial class HsComboBox
    {
        public object LabelContent { get; set; }
    }
}
