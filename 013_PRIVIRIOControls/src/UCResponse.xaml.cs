/*
 * Shows a list of response messages backed by a UCResponseViewModel created at construction.
 * Refresh records the message type on the view model, passes the response table to
 * DealRspEntrustState, and then queues a dispatcher action that scrolls the list to its selected
 * item. Pressing Space in the list clears all entries. When the control loads, it adds a bottom
 * margin to the list's scroll content presenter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Core;
using COM.Model;
using COM.Interface;
using COM.XmlOperate;
using System.Data;
using System.Windows.Threading;
using System.Windows.Input;
using COM.Layout;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.UIHelp;
namespace PRIVIRIO.Controls
{
    /// <summary>
    /// UCResponse.xaml 的交互逻辑
    /// </summary>
    public partial class UCResponse : UserControl
    {
        public UCResponseViewModel vm = null;

        public UCResponse()
        {
            InitializeComponent();
            // In the designer, vm stays null and no DataContext is set, so the public methods
            // depend on running outside design mode.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                vm = new UCResponseViewModel();
                this.DataContext = vm;
            }
        }

        public void ClearAll()
        {
            if (vm.LstResponse == null) return;
            vm.LstResponse.Clear();
        }

        public void Refresh(DataTable dt, ResponseMsgType rspnMsgType)
        {
            // This must be set before DealRspEntrustState runs, because SetResponseInfo copies
            // CurResponseType into each new entry unless the status switches it to DealState.
            vm.CurResponseType = rspnMsgType;
            // Reads Rows[0] before DealRspEntrustState checks for rows, so only log when the table
            // has rows.
            if (dt.Rows.Count > 0)
                UcfContext.LogInfo("Refresh委托应答：委托单号：" + dt.Rows[0]["entrust_no"]?.ToString() + "委托状态：" + dt.Rows[0]["entrust_status"]?.ToString() + "成交单号" + dt.Rows[0]["business_no"]?.ToString());
            // This call adds the entry and sets SelectedResponse synchronously on the UI thread.
            vm.DealRspEntrustState(dt);
            //滚动到最后
            this.Dispatcher.BeginInvoke(new Action(() =>
         {
             // BeginInvoke defers this step until after the current dispatcher work, so the list
             // has already received the new item when it scrolls.
             if (lstResponse.Items.Count < 1 || vm.SelectedResponse == null) return;
             lstResponse.ScrollIntoView(lstResponse.SelectedItem);
             if (dt.Rows.Count > 0)
                 UcfContext.LogInfo("Refresh委托应答：委托单号：" + dt.Rows[0]["entrust_no"]?.ToString());
         }));
        }

        private void ucResponse_Loaded(object sender, RoutedEventArgs e)
        {
            // The presenter is looked up by its template part name. When it is not found, the
            // margin is left alone.
            ScrollContentPresenter cp = UIHelp.UICommerHelp.GetChildObject<ScrollContentPresenter>(lstResponse, "PART_ScrollContentPresenter");
            if (cp != null) {
                // Five units of bottom space keep the last item clear of the list's lower edge.
                cp.Margin = new Thickness(0, 0, 0, 5);
            }
        }

        private void lstResponse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space) {
                // Space removes every message, not just the selected one.
                ClearAll();
            }
        }
    }
}
