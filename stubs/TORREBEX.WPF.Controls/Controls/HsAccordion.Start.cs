// The skin's accordion template has its items in a ScrollViewer part named "ScrollViewer" (017
// scrolls the menu through it); the stand-in builds that template.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsAccordion
    {
        public HsAccordion()
        {
            var scroll = new FrameworkElementFactory(typeof(ScrollViewer), "ScrollViewer");
            scroll.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            scroll.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(HsAccordion)) { VisualTree = scroll };
        }
    }
}
