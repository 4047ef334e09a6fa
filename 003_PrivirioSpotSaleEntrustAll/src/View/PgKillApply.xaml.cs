/*
 * Lists apply records from a KillApplyViewModel in a read-only grid whose columns are built in
 * code. The grid itself is also handed to the view model, and the list is refreshed each time the
 * page loads. The revoke handler sends the row's account, apply number and product code through
 * T2Func.SubmitRevoke, shows the returned text and then calls RefreshCurrent.
 */
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using COM.Layout;
using Privirio.SpotSale.EntrustAll.ViewModel;
using Privirio.SpotSale.EntrustAll.Model;
using Galriro.SpotSale.T2;

namespace Privirio.SpotSale.EntrustAll.View
{
    /// <summary>
    /// PgKillApply.xaml 的交互逻辑
    /// </summary>
    public partial class PgKillApply : Page
    {
        #region 变量
        KillApplyViewModel vm;
        #endregion
        #region 初始化
        public PgKillApply()
        {
            InitializeComponent();
            vm = new KillApplyViewModel();
            // The view model keeps a reference to the grid control as well as supplying the grid's
            // data.
            vm.Grid = dgData;
            DataContext = vm;
            CreateDatagrid();
            Loaded += (s, e) => vm.Refresh();
        }
        #endregion
        #region DataGrid操作
        private void CreateDatagrid()
        {
            dgData.AutoGenerateColumns = false;
            dgData.IsReadOnly = true;
            // The path resolves against the view model set as DataContext above.
            dgData.SetBinding(ItemsControl.ItemsSourceProperty, "LstApply");
            // The first column shows each model's own Index property, which is separate from the
            // row header set by SetIndex.
            string[,] cols = { { "序号", "Index" }, { "市场编码", "MarketId" }, { "方案编号", "ApplyNo" }, { "交易账号", "TradeAccount" },
                { "产品代码", "ProdCode" }, { "产品名称", "ProdName" }, { "委托日期", "ApplyDate" }, { "申请状态", "ApplyStatus" },
                { "方案份数", "ApplyAmount" }, { "方案金额", "ApplyMoney" }, { "发起人方申报时间", "StartMatch" }, { "接收人方申报时间", "EndMatch" } };
            for (int i = 0; i < cols.GetLength(0); i++)
            {
                dgData.Columns.Add(new DataGridTextColumn { Header = cols[i, 0], Binding = new System.Windows.Data.Binding(cols[i, 1]) });
            }
        }
        #endregion

        private void SetIndex(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void dgData_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        //撤销申请
        private void Btn_Cancel_Apply(object sender, RoutedEventArgs e)
        { 
            // Rows that are not KillApplyModel give null, and the handler then returns without
            // sending anything.
            KillApplyModel apply = ((FrameworkElement)sender).DataContext as KillApplyModel;
            if (apply == null)
            {
                return;
            }
            string result;
            // The argument order is account, apply number, out result, then product code.
            T2Func.SubmitRevoke(apply.TradeAccount, apply.ApplyNo, out result, apply.ProdCode);
            // The message is shown whatever the result, and because MessageBox.Show is modal,
            // RefreshCurrent only runs after it is closed.
            MessageBox.Show(result);
            vm.RefreshCurrent();
        }
    }
}
