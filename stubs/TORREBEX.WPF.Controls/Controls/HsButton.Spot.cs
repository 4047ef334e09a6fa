// Stand-in for the platform skin's button template (TORREBEX.WPF.Controls.HsButton): the content on a
// border named "Border" in the button's own background, the template part the spot-sale panel's menu
// looks up before it colours the selected button. A style of the program replaces it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsButton
    {
        static HsButton()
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
            var style = new Style(typeof(HsButton));
            style.Setters.Add(new Setter(BackgroundProperty, new SolidColorBrush(Color.FromRgb(0xDD, 0xDD, 0xDD))));
            style.Setters.Add(new Setter(ForegroundProperty, new SolidColorBrush(Colors.Black)));
            style.Setters.Add(new Setter(BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
            style.Setters.Add(new Setter(BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(PaddingProperty, new Thickness(4, 2, 4, 2)));
            style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(HsButton)) { VisualTree = border }));
            StyleProperty.OverrideMetadata(typeof(HsButton), new FrameworkPropertyMetadata(style));
        }
    }
}
