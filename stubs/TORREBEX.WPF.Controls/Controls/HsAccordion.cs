// Stand-in for the platform's accordion menu (TORREBEX.WPF.Controls.HsAccordion): each item is shown
// as an expandable node; the skin's template has the items in a ScrollViewer part named
// "ScrollViewer" (017 scrolls the menu through it), which the stand-in builds.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    /// <summary>Menu of expanding groups: each item is shown as an expandable node.</summary>
    public partial class HsAccordion : TreeView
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
