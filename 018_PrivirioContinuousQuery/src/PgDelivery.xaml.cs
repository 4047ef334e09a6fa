using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// PgDelivery.xaml 的交互逻辑
    /// </summary>
    public partial class PgDelivery : Page
    {
        /// <summary>
        /// 交割单视图model
        /// </summary>
        private DeliveryViewModel vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PgDelivery()
        {
            InitializeComponent();
            // CreateDatagrid must run before InitContent, because InitContent reads vm, which is
            // null until the singleton is fetched.
            CreateDatagrid();
            InitContent();
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitContent()
        {
            //绑定数据
            dgData.ItemsSource = vm.Delivery;
        }

        /// <summary>
        /// 创建dg
        /// </summary>
        private void CreateDatagrid()
        {
            //初始化vm对象
            vm = DeliveryViewModel.GetInstance();
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">点击事件</param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // The query runs asynchronously; results reach the grid through the bound Delivery
            // collection.
            vm.RefreshAsync();
        }

        /// <summary>
        /// A change of direction starts no query; the filter takes effect on the next query.
        /// </summary>
        private void cmbDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
