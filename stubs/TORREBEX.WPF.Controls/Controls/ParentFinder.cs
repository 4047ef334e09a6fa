// Stand-in for the platform's parent search (TORREBEX.WPF.Controls.ParentFinder) that the continuous
// order panel (009 ucEntrustBase) uses: the nearest parent of a given type in the visual tree.
using System.Windows;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public static class ParentFinder
    {
        /// <summary>最近的 T 类型的上级元素; 没有为 null</summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject p = Parent(child);
            while (p != null && !(p is T))
                p = Parent(p);
            return p as T;
        }

        /// <summary>可视树的上级, 没有时为逻辑树的上级</summary>
        public static DependencyObject Parent(DependencyObject child)
        {
            return (child is Visual ? VisualTreeHelper.GetParent(child) : null) ?? LogicalTreeHelper.GetParent(child);
        }
    }
}
