using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using COM.Layout;
using Privirio.SpotSale.EntrustAll.ViewModel;
using Privirio.SpotSale.Document;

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
        }
        #endregion
        #region DataGrid操作
        private void CreateDatagrid()
        {
        }
        #endregion

        /// <summary>
        /// Bound to LoadingRow of the applications grid; rows may be recycled.
        /// </summary>
        private void SetIndex(object sender, DataGridRowEventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking anywhere on the grid, header included, raises this.
        /// </summary>
        private void dgData_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        //撤销申请
        private void Btn_Cancel_Apply(object sender, RoutedEventArgs e)
        { 
        }
    }
}
