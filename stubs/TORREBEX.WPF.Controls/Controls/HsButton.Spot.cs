// Stand-in for the platform skin's button template (TORREBEX.WPF.Controls.HsButton): the content on a
// border named "Border" in the button's own (solid) background, the template part the spot-sale panel's
// menu looks up before it colours the selected button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsButton
    {
        private static readonly ControlTemplate skin = Skin();
        private static readonly SolidColorBrush skinBackground = Frozen(Color.FromRgb(0xDD, 0xDD, 0xDD));
        private static readonly SolidColorBrush skinBorder = Frozen(Colors.Gray);

        public HsButton()
        {
            Template = skin;
            Background = skinBackground;
            BorderBrush = skinBorder;
            BorderThickness = new Thickness(1);
            Padding = new Thickness(4, 2, 4, 2);
        }

        private static ControlTemplate Skin()
        {
            var border = new FrameworkElementFactory(typeof(Border), "Border");
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(MarginProperty, new TemplateBindingExtension(PaddingProperty));
            content.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            content.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            border.AppendChild(content);
            var template = new ControlTemplate(typeof(HsButton)) { VisualTree = border };
            template.Seal();
            return template;
        }

        private static SolidColorBrush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
