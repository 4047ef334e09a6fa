/*
 * Static helpers for searching the WPF visual tree and a menu tree. Upward searches start at a
 * parent: TryFindParent climbs one VisualTreeHelper.GetParent step at a time until an ancestor is
 * a T. TryFindFromPoint hit-tests a point and then applies the same climb. Downward searches go
 * depth-first: a node is checked before its children, and its whole subtree is searched before its
 * next sibling. GetChildObjects collects every matching descendant, while GetChildObject and
 * GetChildObjectByTag return the first match. IndexOfParent maps a menu ID to the index of its
 * top-level menu.
 */
using TORREBEX.WPF.Controls;
using COM.Model;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.UIHelp
{
    public abstract class UICommerHelp
    {
        /// <summary>
        /// 寻找对象父类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        public static T TryFindParent<T> (DependencyObject child)
            where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = GetParentObject(child);
            //we’ve reached the end of the tree
            if (parentObject == null)
                return null;
            //check if the parent matches the type we’re looking for
            T parent = parentObject as T;
            // The starting element itself is never tested, only its ancestors. The recursion ends
            // at the first ancestor that is a T, or returns null when GetParent reaches the top of
            // the tree.
            if (parent != null)
                return parent;
            else
                //use recursion to proceed with next level
                return TryFindParent<T>(parentObject);
        }
        /// <summary>
        /// 获取父类
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public static DependencyObject GetParentObject (DependencyObject child)
        {
            // A null child gives null, which ends TryFindParent's climb.
            return child == null ? null : VisualTreeHelper.GetParent(child);
        }
        /// <summary>
        /// 寻找对象子类集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="typename"></param>
        /// <returns></returns>
        public static List<T> GetChildObjects<T> (DependencyObject obj, System.Type typename) where T : FrameworkElement
        {
            List<T> entitys = new List<T>();

            // A null root returns null rather than the empty list created above.
            if (obj == null) return null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is DependencyObject)
                {
                    DependencyObject childOfChild = child as DependencyObject;
                    T childType = childOfChild as T;
                    // Matches on runtime type, either the exact type or a subclass; an interface
                    // type never matches because IsSubclassOf ignores interfaces. The root itself
                    // is never added. For example, Window > Grid > StackPanel > TextBox with
                    // typeof(Panel) gives [Grid, StackPanel], with each parent listed before its
                    // descendants.
                    if (childOfChild.GetType() == typename || childOfChild.GetType().IsSubclassOf(typename))
                    {
                        entitys.Add(childType);
                    }

                    // The search continues into every child whether or not it matched, so nested
                    // matches are also collected.
                    List<T> entityChilds = GetChildObjects<T>(childOfChild, typename);
                    if (entityChilds != null)
                    {
                        foreach (T item in entityChilds)
                        {
                            entitys.Add(item);
                        }
                    }
                }
            }
            return entitys;
        }
        /// <summary>
        /// 更新对象数据
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="properties"></param>
        public static void UpdateBindingSources (DependencyObject obj, params DependencyProperty[] properties)
        {
            foreach (var prop in properties)
            {
                // Each listed property must have a binding on obj, because the binding expression
                // is used directly. UpdateSource writes the control's current value back to the
                // bound source property.
                BindingOperations.GetBindingExpression(obj, prop).UpdateSource();
            }
        }

        /// <summary>
        /// 寻找某坐标下的对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reference"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static T TryFindFromPoint<T> (UIElement reference, Point point) where T : DependencyObject
        {
            // The point is in reference's own coordinates. InputHitTest returns the topmost
            // element there that is visible and hit-testable.
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            // Unlike TryFindParent, the element that was hit is tested itself before any of its
            // ancestors.
            if (element == null)
                return null;
            else if (element is T)
                return (T) element;
            else
                return TryFindParent<T>(element);
        }
        /// <summary>
        /// 获取子界面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetChildObject<T> (DependencyObject obj, string name) where T : FrameworkElement
        {
            if (obj == null) return null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is DependencyObject)
                {
                    DependencyObject childOfChild = child as DependencyObject;
                    T childType = childOfChild as T;
                    // A child that is not a T is never returned, but its subtree is searched, and
                    // a match found there ends the whole search.
                    if (childType == null)
                    {
                        //递归该方法，用来继续查找子节点
                        T item = GetChildObject<T>(childOfChild, name);

                        if (item != null)
                            return item;
                    }
                    else if (string.IsNullOrEmpty(name))
                    {
                        // An empty name means the first T found in depth-first order is returned.
                        return childType;
                    }
                    else if ((childType as FrameworkElement).Name == name)
                    {
                        return childType;
                    }
                    // Reached with a non-null childType only when a T's Name did not match, so
                    // that element's own descendants are searched next. For example, with name
                    // "ok", a Button named "x" that contains a Button named "ok" returns the inner
                    // Button.
                    if (childType != null)
                    {
                        T nested = GetChildObject<T>(childOfChild, name);
                        if (nested != null)
                            return nested;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 用标记查找子界面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static T GetChildObjectByTag<T> (DependencyObject obj, string tag) where T : FrameworkElement
        {
            if (obj == null) return null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is DependencyObject)
                {
                    DependencyObject childOfChild = child as DependencyObject;
                    T childType = childOfChild as T;
                    if (childType == null)
                    {
                        //递归该方法，用来继续查找子节点
                        T item = GetChildObjectByTag<T>(childOfChild, tag);

                        if (item != null)
                            return item;
                    }
                    else if (string.IsNullOrEmpty(tag))
                    {
                        return childType;
                    }
                    else if (childType is Button)
                    {
                        Button parent = childType as Button;
                        // The Tag is compared through ToString, so a Tag holding the integer 3
                        // matches the string "3". A null Tag is skipped.
                        if (parent.Tag != null && (parent as FrameworkElement).Tag.ToString() == tag)
                        {
                            return childType;
                        }
                    }
                    if (childType != null)
                    {
                        T nested = GetChildObjectByTag<T>(childOfChild, tag);
                        if (nested != null)
                            return nested;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 最外层父类为index,同理主菜单到子菜单显示
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int IndexOfParent (List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            // Stays at -1 with mi null when no ID in the tree matches.
            int index = -1;
            mi = null;
            foreach (var item in dic)
            {
                if (item.ID == id)
                {
                    // Direct hit at the top level: its index is returned and mi is that item.
                    index = dic.IndexOf(item);
                    mi = item;
                    break;
                }
                if (item.Childer != null && item.Childer.Count > 0)
                {
                    // IsInChild sets mi through its out parameter, so a subtree with no match
                    // leaves mi null before the next item. For example, with [A(ID 1), B(ID 2,
                    // children [C(ID 5)])] and id 5, the result is 1 with mi = C.
                    if (IsInChild(item.Childer, id, out mi))
                    {
                        index = dic.IndexOf(item);
                        break;
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// 查找集合中某个对象
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool IsInChild (List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            // Walks the tree in depth-first order: an item's ID is checked, then its children,
            // then its next sibling. When IDs repeat, the first one reached in that order wins.
            bool isIn = false;
            mi = null;
            foreach (var item in dic)
            {
                if (item.ID == id)
                {
                    isIn = true;
                    mi = item;
                    break;
                }
                if (item.Childer != null && item.Childer.Count > 0)
                {
                    if (IsInChild(item.Childer, id, out mi))
                    {
                        isIn = true;
                        break;
                    }
                }
            }
            return isIn;
        }
    }
}
