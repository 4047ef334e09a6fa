// Members of the hs: input controls that the listing pages (004) set: the caption of the number
// box and the caption's brush on the text box (kept; the stand-in controls have no template to show them in).
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsNumericUpDown
    {
        public object LabelContent { get; set; }
    }

    public partial class HsTextBox
    {
        public Brush LabelFontBrush { get; set; }
    }
}
