/*
 * Each grid view model gets its own stored-procedure client and an empty extra query condition,
 * and switches the loading indicator on or off.
 */
using COM.T2;

namespace Privirio.SpotSale.ViewModelBase
{
    /// <summary>
    /// 存储过程查询的客户端、查询条件和加载中提示 (003 的撤销申请页用)
    /// </summary>
    public partial class DataGridViewModelBase
    {
        /// <summary>存储过程客户端</summary>
        protected ESBConnection ESPclient { get; } = new ESBConnection();

        /// <summary>查询条件 (页面附加的条件, 默认无)</summary>
        protected string Condtion { get; set; } = "";

        /// <summary>显示或隐藏加载中提示</summary>
        protected void AsyncLoadDataHandler(bool isLoading)
        {
            // Collapsed rather than Hidden, so the hidden indicator takes no layout space.
            Visloading = isLoading ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
    }
}
