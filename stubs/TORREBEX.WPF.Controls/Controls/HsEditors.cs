// Stand-ins for the platform's editors (TORREBEX.WPF.Controls): number box, colour picker, secure
// text box and captcha, as plain WPF controls with the members the program uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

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
    }

    /// <summary>Button that shows the selected colour and asks for a new one when clicked.</summary>
    public partial class HsColorPicker : Button
    {
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(HsColorPicker));

        private Color? selectedColor;

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color? SelectedColor
        {
            get { return selectedColor; }
            set
            {
                if (selectedColor == value)
                    return;
                Color? old = selectedColor;
                selectedColor = value;
                if (value.HasValue)
                    Background = new SolidColorBrush(value.Value);
                RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>(old, value, SelectedColorChangedEvent));
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                if (selectedColor.HasValue)
                    dialog.Color = System.Drawing.Color.FromArgb(selectedColor.Value.A, selectedColor.Value.R, selectedColor.Value.G, selectedColor.Value.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    SelectedColor = Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
            }
        }
    }

    /// <summary>Password entry; Text and Password are the same masked text.</summary>
    public partial class HsSecureTextBox : ContentControl
    {
        private readonly PasswordBox box = new PasswordBox();

        public HsSecureTextBox()
        {
            Focusable = false;
            Content = box;
        }

        public string Password { get { return box.Password; } set { box.Password = value; } }
        public string Text { get { return box.Password; } set { box.Password = value; } }
        public int Length { get { return box.Password.Length; } }

        public new bool Focus()
        {
            return box.Focus();
        }
    }

    /// <summary>Shows the captcha text the server sent; CheckCode holds it.</summary>
    public partial class HsCaptcha : ContentControl
    {
        public HsCaptcha()
        {
            CheckCode = new TextBlock { FontSize = 16, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center };
            Content = CheckCode;
        }

        public TextBlock CheckCode { get; }

        public void SetValue(string checkCode)
        {
            CheckCode.Text = checkCode;
        }
    }
}
