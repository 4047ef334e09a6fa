/*
 * Adds the market-analysis panel as a tab after login and initializes it once it is placed, then
 * refreshes the quote panel's optional-group button.
 */
using System.Windows.Controls;
using PRIVIRIO.Mkt.AnalyseStock;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 宿主窗口的行情分析插件 (014 AnalyseMain): 登录后放在交易面板旁的页签, 如终端加载插件时那样初始化
    /// </summary>
    public partial class HostWindow
    {
        private AnalyseMain analyse;

        private void AddAnalysePanel()
        {
            analyse = new AnalyseMain();
            tabs.Items.Add(new TabItem { Header = "行情分析", Content = analyse });
            analyse.InitialInterface();
            // 行情面板的自选按钮所加的自选分组 (登录时已载入)
            PRIVIRIO.Controls.LiteQuotaPanelViewModel.Instance.SetOptionalBTContent();
        }
    }
}
