/*
 * Shows deal query results by binding the grid to the DealQuery collection of the view model from
 * GetInstance. A button runs the deal query on demand. A ten-second timer refreshes the deal
 * totals, but only while the page is visible. When the totals grid loads, its vertical scroll bar
 * is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using COM.Util;
using TORREBEX.Common;
using COM.XmlOperate;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// PgDeal.xaml 的交互逻辑
    /// </summary>
    public partial class PgDeal : Page
    {
        /// <summary>
        /// 成交视图model
        /// </summary>
        private DealQueryViewModel vm;

        public PgDeal()
        {
            InitializeComponent();
            // This must run after InitializeComponent because it uses dgDeal, which exists only
            // once the XAML is loaded.
            CreateDatagrid();
        }

        /// <summary>
        /// 动态创建DataGrid
        /// </summary>
        /// <returns></returns>
        private void CreateDatagrid()
        {
            //初始化vm对象
            vm = DealQueryViewModel.GetInstance();
            //绑定vm数据源
            dgDeal.ItemsSource = vm.DealQuery;

            //10秒自动刷新成交总计页面数据
            ActionHelper.CreateTimer(10000, () =>
            {
                // The timer keeps firing while the page is hidden; this check skips the totals
                // refresh until it is shown again.
                if (this.IsVisible)
                {
                    vm.DealSumQueryRefreshAsync();
                }
            });
        }

        /// <summary>
        /// 成交查询
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">点击事件</param>
        private void btnDealQuery_Click(object sender, RoutedEventArgs e)
        {
            vm.DealQueryRefreshAsync();
        }

        /// <summary>
        /// 总计Data加载时触发
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">点击事件</param>
        private void dgSumData_Loaded(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer is found inside the grid's visual tree, which is built by the time
            // Loaded fires.
            var datagrid = ((HsDataGrid)sender).FindVisualChild<ScrollViewer>();
            datagrid.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }
    }
}
