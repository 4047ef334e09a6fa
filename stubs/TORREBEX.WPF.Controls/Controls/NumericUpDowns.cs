// Stand-ins for the platform's numeric editors DecimalUpDown/IntegerUpDown/DoubleUpDown
// (a text box with a Value), as plain WPF.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public class DecimalUpDown : TextBox
    {
        public decimal? Value
        {
            get { decimal d; return decimal.TryParse(Text, out d) ? d : (decimal?)null; }
            set { Text = value?.ToString(); }
        }
    }

    public class IntegerUpDown : TextBox
    {
        public int? Value
        {
            get { int i; return int.TryParse(Text, out i) ? i : (int?)null; }
            set { Text = value?.ToString(); }
        }
    }

    public class DoubleUpDown : TextBox
    {
        public double Value
        {
            get { double d; return double.TryParse(Text, out d) ? d : 0; }
            set { Text = value.ToString(); }
        }
    }
}
