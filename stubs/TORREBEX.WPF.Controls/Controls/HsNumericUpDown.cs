// Stand-in for the platform's number box (TORREBEX.WPF.Controls.HsNumericUpDown): a text box whose
// Value (a bindable number) is null while the text is no number; the up and down arrow keys step the
// value by Interval and raise ValueIncremented / ValueDecremented; the number as text, its editing
// state (005, 018), bounds and stepping (009), its caption (004) and its text box part (004
// WinHangDetail).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORREBEX.WPF.Controls
{
    /// <summary>Text box for a number; Value is null while the text is no number.</summary>
    public partial class HsNumericUpDown : TextBox
    {
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal?>), typeof(HsNumericUpDown));

        /// <summary>Value is a dependency property, so the pages' XAML can bind it (two-way by default).</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal?), typeof(HsNumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((HsNumericUpDown)d).OnValueChanged((decimal?)e.OldValue, (decimal?)e.NewValue)));

        public event RoutedPropertyChangedEventHandler<decimal?> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void OnValueChanged(decimal? old, decimal? value)
        {
            string text = value.HasValue ? value.Value.ToString() : string.Empty;
            decimal number;
            if (Text != text && !(decimal.TryParse(Text, out number) && number == value))
                Text = text;
            RaiseEvent(new RoutedPropertyChangedEventArgs<decimal?>(old, value, ValueChangedEvent));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal number;
            Value = decimal.TryParse(Text, out number) ? number : (decimal?)null;
        }

        public object LabelContent { get; set; }

        /// <summary>The box's text (the order amend window reads and sets the number as text).</summary>
        public string Content
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>正在输入 (有键盘焦点)</summary>
        public bool IsEditing
        {
            get { return IsKeyboardFocusWithin; }
        }

        /// <summary>Step of the up/down buttons.</summary>
        public decimal Interval { get; set; } = 1m;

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

        /// <summary>有输入内容</summary>
        public bool hasContent { get; set; }

        public decimal? Minimum { get; set; }

        public decimal? Maximum { get; set; }

        /// <summary>加一个步长 (不超过上限)</summary>
        public void Increase()
        {
            decimal v = (Value ?? 0) + Interval;
            Value = Maximum.HasValue && v > Maximum.Value ? Maximum : v;
        }

        /// <summary>减一个步长 (不低于下限)</summary>
        public void Decrease()
        {
            decimal v = (Value ?? 0) - Interval;
            Value = Minimum.HasValue && v < Minimum.Value ? Minimum : v;
        }

        /// <summary>The text box part of the number box (the stand-in is one).</summary>
        public TextBox GetTextBox()
        {
            return this;
        }
    }
}
