// Stand-in member of the platform's number box (TORREBEX.WPF.Controls.HsNumericUpDown) that the
// continuous trading dialogs set.
namespace TORREBEX.WPF.Controls
{
    public partial class HsNumericUpDown
    {
        /// <summary>Step of the up/down buttons.</summary>
        public decimal Interval { get; set; } = 1m;
    }
}
