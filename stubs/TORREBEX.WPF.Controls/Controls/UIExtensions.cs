// Stand-in for the maker's WPF helper extensions: find a named child in the visual tree, and run
// an action on an element's UI thread.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace TORREBEX.WPF.Controls
{
    public static partial class UIExtensions
    {
        /// <summary>First descendant of type T named name (any name when null), or null.</summary>
        public static T FindChild<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            for (int i = 0; parent != null && i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var t = child as T;
                if (t != null && (name == null || t.Name == name))
                    return t;
                t = FindChild<T>(child, name);
                if (t != null)
                    return t;
            }
            return null;
        }

        /// <summary>Runs the action on the element's UI thread (at once when already on it).</summary>
        public static void DoDelegateAction(this DispatcherObject element, Action action)
        {
            if (element.Dispatcher.CheckAccess())
                action();
            else
                element.Dispatcher.BeginInvoke(action);
        }
    }
}
