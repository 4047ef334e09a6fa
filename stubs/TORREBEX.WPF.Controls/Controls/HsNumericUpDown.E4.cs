// Stand-in members of the platform's number box (TORREBEX.WPF.Controls.HsNumericUpDown) that the
// listing pages (004) handle: the Up/Down keys step the value by Interval and raise
// ValueIncremented/ValueDecremented.
using System.Windows;
using System.Windows.Input;

namespace TORREBEX.WPF.Controls
{
    public delegate void NumericUpDownChangedRoutedEventHandler(object sender, NumericUpDownChangedRoutedEventArgs args);

    public class NumericUpDownChangedRoutedEventArgs : RoutedEventArgs
    {
        public NumericUpDownChangedRoutedEventArgs(RoutedEvent routedEvent, decimal interval) : base(routedEvent)
        {
            Interval = interval;
        }

        public decimal Interval { get; private set; }
    }

    public partial class HsNumericUpDown
    {
        public static readonly RoutedEvent ValueIncrementedEvent = EventManager.RegisterRoutedEvent("ValueIncremented",
            RoutingStrategy.Bubble, typeof(NumericUpDownChangedRoutedEventHandler), typeof(HsNumericUpDown));
        public static readonly RoutedEvent ValueDecrementedEvent = EventManager.RegisterRoutedEvent("ValueDecremented",
            RoutingStrategy.Bubble, typeof(NumericUpDownChangedRoutedEventHandler), typeof(HsNumericUpDown));

        public event NumericUpDownChangedRoutedEventHandler ValueIncremented
        {
            add { AddHandler(ValueIncrementedEvent, value); }
            remove { RemoveHandler(ValueIncrementedEvent, value); }
        }

        public event NumericUpDownChangedRoutedEventHandler ValueDecremented
        {
            add { AddHandler(ValueDecrementedEvent, value); }
            remove { RemoveHandler(ValueDecrementedEvent, value); }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key != Key.Up && e.Key != Key.Down)
                return;
            bool up = e.Key == Key.Up;
            Value = (Value ?? 0m) + (up ? Interval : -Interval);
            RaiseEvent(new NumericUpDownChangedRoutedEventArgs(up ? ValueIncrementedEvent : ValueDecrementedEvent, Interval));
            e.Handled = true;
        }
    }
}
