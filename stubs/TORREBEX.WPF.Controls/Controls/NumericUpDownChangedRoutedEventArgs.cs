// Stand-in for the platform's number-box step event (TORREBEX.WPF.Controls): the handler and
// arguments of HsNumericUpDown's ValueIncremented / ValueDecremented, with the step.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public delegate void NumericUpDownChangedRoutedEventHandler(object sender, NumericUpDownChangedRoutedEventArgs args);

    /// <summary>The step by which the value was raised or lowered.</summary>
    public class NumericUpDownChangedRoutedEventArgs : RoutedEventArgs
    {
        public NumericUpDownChangedRoutedEventArgs(RoutedEvent routedEvent, decimal interval)
            : base(routedEvent)
        {
            Interval = interval;
        }

        public decimal Interval { get; private set; }
    }
}
