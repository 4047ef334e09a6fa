/*
 * View model for the pickup page that wires a panel to an existing delivery view model. The panel
 * binds to vmBase directly, double-clicks in its grid go to vmBase, and the combo selection sets
 * vmBase.DeliveryType. Whenever vmBase.EntrustDg reports a change of LstHold, the totals list is
 * rebuilt on the panel's dispatcher and the pickup records are queried again. The constructor
 * draws the totals once from the holdings already loaded, then asks EntrustDg to refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using COM.XmlOperate;
using Privirio.SpotSale.Delivery.Ctrls;
using Privirio.Trade.Query.ViewModelDelivery;

namespace Privirio.SpotSale.Delivery.ViewModel
{
    /// <summary>
    /// 提取页的 VM: 面板绑定 016 的交割 VM (持仓、账号、数量、提交), 类型选择为提取方式,
    /// 合计为持仓的条数与可用数量, 页面表格为提取记录
    /// </summary>
    public class DeliveryViewModel : TORREBEX.WPF.Core.ViewModelBase
    {
        private readonly Privirio.Trade.Query.ViewModel.DeliveryViewModel vmBase;
        private readonly CtrlDeliery panel;

        public DeliveryViewModel(Privirio.Trade.Query.ViewModel.DeliveryViewModel vmBase, CtrlDeliery panel, string pageName, enumBizType bizType, bool isSp)
        {
            this.vmBase = vmBase;
            this.panel = panel;
            Records = new DeliveryRTQueryViewModelQuery();
            // DataContext is vmBase, not this view model, so the panel's bindings resolve against
            // the base view model.
            panel.DataContext = vmBase;
            panel.dgvCustom.MouseDoubleClick += (s, e) => vmBase.MouseDoubleClick(panel.dgvCustom.SelectedItem);
            // Subscribing before RefreshCurrent lets the LstHold change from that first refresh
            // also update the totals and records.
            vmBase.EntrustDg.PropertyChanged += EntrustDg_PropertyChanged;
            UpdateTotal();
            vmBase.EntrustDg.RefreshCurrent();
        }

        /// <summary>提取记录 (007 QueryDeliveryRecord)</summary>
        public DeliveryRTQueryViewModelQuery Records { get; private set; }

        /// <summary>类型选择: 提取方式</summary>
        public void cbxSelType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = panel.cbxSelType.SelectedItem as ComboBoxItem;
            // No selection gives an empty DeliveryType; otherwise the item's Content text is used
            // as it stands.
            vmBase.DeliveryType = item == null ? string.Empty : item.Content.ToString();
        }

        /// <summary>提取记录双击: 放弃当前的提取输入, 重查持仓 (随后记录)</summary>
        public void CancelOK()
        {
            // Runs the reset command with no parameter, then re-queries the holdings; the LstHold
            // change that follows reloads the totals and records.
            vmBase.CmdReset.Execute(null);
            vmBase.EntrustDg.RefreshCurrent();
        }

        private void EntrustDg_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 提交后持仓重查: 提取记录也重查
            if (e.PropertyName == "LstHold")
            {
                // UpdateTotal sets panel.lvTotalSum, so it is queued on the panel's dispatcher
                // instead of running on the thread that raised the event; QueryLuck is called
                // directly.
                panel.Dispatcher.BeginInvoke(new System.Action(UpdateTotal));
                Records.QueryLuck();
            }
        }

        /// <summary>合计: 持仓条数, 可用数量, 市值</summary>
        private void UpdateTotal()
        {
            // A null LstHold counts as empty, giving 0 holdings, 0 available and 0 market value.
            // ToList takes one snapshot, so all three totals come from the same set; for example,
            // holdings with EnableSellAmount 100 and 50 give an available total of 150.
            var holds = vmBase.EntrustDg.LstHold == null ? new List<Privirio.SpotSale.Pickup.Model.HoldModel>() : vmBase.EntrustDg.LstHold.ToList();
            panel.lvTotalSum.ItemsSource = new[]
            {
                "持仓: " + holds.Count,
                "可用数量: " + holds.Sum(h => h.EnableSellAmount),
                "市值: " + holds.Sum(h => h.MarketValue),
            };
        }
    }
}
