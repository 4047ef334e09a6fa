using System.Windows.Controls;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// 买卖区的根内容: 交易菜单刷新时放入交易页 (清空其内容)
    /// </summary>
    public class BuySellRootItem : UserControl
    {
    }
}
