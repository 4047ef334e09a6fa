// Stand-ins for the platform's editors (TORREBEX.WPF.Controls): colour picker and captcha, as plain
// WPF controls with the members the program uses (the number box and the secure text box are in
// their own files).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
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
