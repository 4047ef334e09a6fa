/*
 * Walks up the visual tree from the given element and returns the first node of type T, which may
 * be the element itself. Returns null when the root is passed without a match.
 */
using System.Windows;
using System.Windows.Media;

namespace PRIVIRIO.Controls
{
    internal static class Utils
    {
        /// <summary>
        /// 向上查找指定类型的可视父元素
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            while (obj != null)
            {
                if (obj is T)
                {
                    return obj as T;
                }
                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }
    }
}
