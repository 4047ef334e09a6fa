/*
 * Lets a left double-click on a row of the transaction list hand that TransactionInfo to other
 * views. The layout's current panel is switched to the middle panel, and the selected item is
 * published on the event aggregator under the "FenBiInterface" key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using COM.Model;

using TORREBEX.WPF.Core;
using COM.Layout;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// ucTransactionDetails.xaml 的交互逻辑
    /// </summary>
    public partial class ucTransactionDetails : UserControl
    {
        public ucTransactionDetails()
        {
            InitializeComponent();
        }

       

        private void lb_fenBiList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    // The panel id is set before the null check, so a double-click that selects no
                    // row still switches the current panel but publishes nothing.
                    LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.MID_BROKER_1);//中间面板
                    var selectItem = (sender as TORREBEX.WPF.Controls.HsListBox).SelectedItem as TransactionInfo;
                    if (selectItem == null)
                        return;
                   UcfContext.EventAggregator.Publish(selectItem, false, "FenBiInterface");
                }
        }


        private void fenbiGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
    }
}
