using DB.Database;
using TORREBEX.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using COM.Model;
using System.Windows.Threading;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Interaction logic for UCLiteQuotaInfoTop.xaml
    /// 行情面板顶部区域
    /// </summary>
    public partial class UCLiteQuotaInfoTop : UserControl
    {
        public RoutedEventHandler OptionClick;
        public RoutedEventHandler InfoClick;

        public UCLiteQuotaInfoTop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加号按钮点击事件，用于添加自选股
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOption_Click(object sender, RoutedEventArgs e)
        {
            // This forwards the plus-button click to the handler set by the owning panel.
            OptionClick(sender, e);
        }
        /// <summary>
        /// 信息按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            // This forwards the info-button click to the handler set by the owning panel.
            InfoClick(sender, e);
        }
    }
}
