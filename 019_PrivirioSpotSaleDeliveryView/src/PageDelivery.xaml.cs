/*
 * Hosts a WPF delivery page whose logic lives in a DeliveryViewModel that wraps a query view model
 * and drives the embedded partDelievery control. The constructor builds the view model, binds it
 * as DataContext and adjusts the control by grid name and factory. It then creates the grid
 * columns.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.SpotSale.Delivery.ViewModel;
using COM;
using COM.Single;
using System.Data.OleDb;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;
using COM.XmlOperate;
using COM.Model;
using COM.T2;
using COM.Interface;
using Privirio.SpotSale.Pickup;
using Privirio.SpotSale.Delivery.Ctrls;

namespace Privirio.SpotSale.Delivery.View
{
    /// Page
    public partial class PageDelivery : Page
    {
        private DeliveryViewModel vm;

        public PageDelivery()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 提取（销售与WTO）
        /// </summary>
        public PageDelivery(Privirio.Trade.Query.ViewModel.DeliveryViewModel vmBase, string dgvName, int id, enumBizType bizType, string pageName, bool isSp=false)
        {
            this.InitializeComponent();
            // The view model receives partDelievery directly, so it works on that control as well
            // as through bindings.
            vm = new DeliveryViewModel(vmBase, this.partDelievery, pageName, bizType, isSp);
            DataContext = vm;
            // This is hooked before CreateDatagrid sets SelectedIndex to 0, so that initial
            // selection can reach the view model's handler.
            this.partDelievery.cbxSelType.SelectionChanged += new SelectionChangedEventHandler(vm.cbxSelType_SelectionChanged);
            this.partDelievery.BusinessType = dgvName;

            this.partDelievery.btnFromExcel.Visibility = dgvName == TORREBEX.Constant.DataGridViewName.dgv持仓提取 ? Visibility.Visible : Visibility.Collapsed;
            if (Publics.Factory == enumFactory.DalnoMex)
            {
                // The binding flags include Static but not Instance, so this finds only a static
                // property. Setting it to false therefore applies to every CtrlDeliery, not just
                // partDelievery.
                typeof(CtrlDeliery).GetProperty("ControlSpecType_Needed", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty).SetValue(this.partDelievery, false, null);
                // With the spec-type part turned off, the totals view spans five grid columns.
                this.partDelievery.lvTotalSum.SetValue(Grid.ColumnSpanProperty, 5);
            }
            this.partDelievery.dgvCustom.ColumnWidth = 130;
            this.CreateDatagrid();
            this.Resources.Clear();
        }


        /// <summary>
        /// 生成数据表格列
        /// </summary>
        private void CreateDatagrid()
        {
            // The SpotSale factory gets the order-extraction column set. Every other factory gets
            // the logistics-commission set.
            string str = Publics.Factory == enumFactory.SpotSale ? TORREBEX.Constant.DataGridViewName.dgv订单提取 : TORREBEX.Constant.DataGridViewName.dgv物流委托书;
            this.dgData.CreateSpotSaleColumns(str);
            this.dgData.EnableIndexColumn = true;
            this.partDelievery.cbxSelType.SelectedIndex = 0;
        }

        private void dgData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a grid row hands control to the view model's CancelOK.
            vm.CancelOK();
        }

        /// <summary>
        /// dg添加索引
        /// </summary>
        private void SetIndex(object sender, DataGridRowEventArgs e)
        {
             
        }
    }
}
