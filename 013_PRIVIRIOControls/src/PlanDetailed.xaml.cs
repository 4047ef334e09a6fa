using COM.XmlOperate;
using TORREBEX.WPF.Controls;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 采购计划单和销售计划单
    /// </summary>
    public partial class PlanDetailed : HsWindow
    {
        public PlanDetailed()
        {
            // InitializeComponent must run first, because dgPurchasePlan and dgSalePlan are null
            // until the XAML is loaded.
            this.InitializeComponent();
            // Both grids set AutoGenerateColumns to False, so their columns come only from these
            // calls. Each grid is given its own layout key and number, so changing one grid's
            // saved layout does not affect the other.
            FormatterHelper.DisplayDatagrid(this.dgPurchasePlan.Columns, "PurchasePlan", 13);
            FormatterHelper.DisplayDatagrid(this.dgSalePlan.Columns, "SalePlan", 14);
        }
        #region 清空、查询
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
        #endregion


        #region 收到组件键盘事件
        /// <summary>
        /// 收到组件键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Controls_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
        #endregion

        #region 加载DataGrid行序号
        /// <summary>
        /// 加载DataGrid行序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadRow_SetIndex(object sender, DataGridRowEventArgs e)
        {
        }
        #endregion
    }
}
