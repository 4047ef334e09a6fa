/*
 * Shows trade messages in two grids, dgAccpet and dgRequestList, with a text box giving the
 * selected row's details. Selecting a row in either grid clears the other's selection, sizes the
 * sender's columns to their cells and writes the row as "name : value" lines via IList2Str.
 */
using COM.Model;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using PRIVIRIO.Controls.Dialog.ViewModel;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 交易信息视图
    /// </summary>
    public partial class WinT2Message : HsWindow
    {
        #region 单例.
        private static WinT2Message _win = null;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public WinT2Message()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 关闭.
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        #region 当选择影响和请求的中的消息时显示相应的请求数据

        /// <summary>
        /// 更新内容.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        private void UpdataContent(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            foreach (System.Windows.Controls.DataGrid dataGrid in (new System.Windows.Controls.DataGrid[] { dgAccpet, dgRequestList }))
            {
                // The selection in the other grid is cleared only when the sender has a selection.
                // When that clearing fires the other grid's handler, its sender has nothing
                // selected, so it does not clear back.
                if (sender != dataGrid && (sender as System.Windows.Controls.DataGrid).SelectedItems.Count > 0)
                {
                    dataGrid.SelectedItems.Clear();
                }
            }
            foreach (var column in (sender as System.Windows.Controls.DataGrid).Columns)
            {
                column.Width = System.Windows.Controls.DataGridLength.SizeToCells;
            }
            DataRow selectedRow = (sender as System.Windows.Controls.DataGrid).SelectedValue as DataRow;
            // With no row selected, IList2Str returns null and the text box is emptied.
            this.txtContext.Text = this.IList2Str(settingT2MessageModel.DefaultColumns, selectedRow == null ? null : selectedRow.ItemArray);
            return;
        }
        #endregion

        /// <summary>
        /// 将键值对转化为可供显示用的字符串集合
        /// </summary>
        /// <param name="para">键集合</param>
        /// <param name="valuePara">值集合</param>
        /// <returns>已连接的内容</returns>
        private string IList2Str(IList<string> para, IList<object> valuePara)
        {
            if (valuePara == null)
            {
                return null;
            }
            string ret = "";
            // Keys come from DefaultColumns in order. A key matching a dgAccpet column header is
            // renamed through GetColumnName; dgAccpet is used even when the row came from
            // dgRequestList.
            foreach (var item in para)
            {
                var gridView = this.dgAccpet.Columns;
                string keyName = item;
                if (gridView != null)
                {
                    foreach (var column in gridView)
                    {
                        if (item == column.Header.ToString())
                        {
                            keyName = ViewModel.WinT2MessageModel.GetColumnName(column.Header);
                        }
                    }
                }
                // The value is taken at the key's index in para, so para and the row's ItemArray
                // must line up position by position. An empty para returns "".
                ret += string.Format("{0} : {1} \r\n", keyName, valuePara[para.IndexOf(item)]);
            }
            return ret;
        }
    }
}
