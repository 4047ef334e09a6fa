/*
 * Extension and helper methods that reach the generated containers inside a WPF DataGrid and
 * search its visual tree. GetCell calls GetRow to obtain the row container, uses GetVisualChild to
 * find that row's cell presenter, and then asks the presenter's generator for the column's cell.
 * Under virtualization only realized rows and cells have containers, so GetRow and GetCell force
 * layout or scrolling when a container is missing. GetChildObjects is a separate recursive
 * collector that returns every descendant of one exact runtime type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;

namespace PRIVIRIO.Controls.ContrlOperate
{
    public static class DatagridOperate
    {
        #region 获取单元格 GetCell
        /// <summary>
        /// 获取单元格
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public static DataGridCell GetCell(this DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // GetRow may scroll the grid to realize the row; a null result means no container
            // could be produced, and GetCell then returns null as well.
            DataGridRow rowContainer = dataGrid.GetRow(rowIndex);
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // The presenter exists only after the row's template is applied, so the row
                    // and column are scrolled into view to let WPF build it before the second
                    // search.
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[columnIndex]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                // columnIndex is a position among the presenter's generated cells, and indexing
                // Columns[columnIndex] above also requires it to be in range.
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                return cell;
            }
            return null;
        } 
        #endregion

        #region 获取行 GetRow
        /// <summary>
        /// 获取行
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>

        public static DataGridRow GetRow(this DataGrid dataGrid, int rowIndex)
        {
            // ContainerFromIndex returns null for rows that virtualization has not realized.
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (rowContainer == null)
            {
                // Layout is updated first and the item is then scrolled into view so the generator
                // creates the row; rowIndex must be a valid index into Items, or the indexer
                // throws.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return rowContainer;
        } 
        #endregion

        #region 获取子条目
        /// <summary>
        /// 当使用样式模板时，遍历获得某个类型的子条目
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual 
        {
            // The search is depth-first: each child is tested before its own subtree, and the
            // first match stops the loop, so the result is the first T in pre-order; default(T),
            // which is null, comes back when there is no match.
            T child = default(T);  
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);  
          
            for (int i = 0; i < numVisuals; i++) 
            {  
                    Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);  
                    child = v as T;  
                    if (child == null) 
                    {  
                            child = GetVisualChild<T>(v);  
                    }  
                    if (child != null) 
                    {  
                            break;  
                    } 
        } 
            return child;    
        } 
        #endregion

        #region 当使用样式模板时，遍历获得所有某个类型的子条目
       /// <summary>
       /// 当使用样式模板时，遍历获得所有某个类型的子条目
       /// </summary>
       /// <typeparam name="T"></typeparam>
       /// <param name="obj"></param>
       /// <param name="typename"></param>
       /// <returns></returns>
        public static List<T> GetChildObjects<T>(DependencyObject obj, Type typename) where T : FrameworkElement 
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
             {
                 child = VisualTreeHelper.GetChild(obj, i);
                   // The exact type test excludes subclasses of typename even when they are T; the
                   // recursion below runs for every child, matched or not, so nested matches are
                   // collected too, with parents listed before their descendants.
                   if (child is T && (((T)child).GetType() == typename))
                     {
                         childList.Add((T)child);
                     }
                        childList.AddRange(GetChildObjects<T>(child, typename));
                 }
             return childList;
        } 
        #endregion
    }
}
