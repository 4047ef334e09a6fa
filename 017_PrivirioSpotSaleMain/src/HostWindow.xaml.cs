/*
 * Takes the host window from login to the hosted panels. The login click runs login and quote
 * start on a worker thread and comes back on the UI thread. There it either shows the error and
 * enables the button again, or hides the login panel and builds the tabs in order: spot, listing,
 * analysis, continuous. The window relays the spot panel's minimize, maximize and shortcut keys,
 * and the lock page temporarily replaces the spot panel as its tab's content.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Layout;
using COM.Model;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 宿主窗口: 终端的部分 — 登录, 启动行情, 放入交易插件面板并转发宿主调用
    /// </summary>
    public partial class HostWindow : Window
    {
        public HostWindow()
        {
            InitializeComponent();
            // 如终端启动时: 载入行情表格的样式设置 (栏目设置对话框读写的资源)
            COM.XmlOperate.GlobalAction.InitDataGridSryle();
        }

        private async void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The user name and password are read before the task starts, because the controls may
            // only be accessed on the UI thread.
            string user = txtUser.Text, pwd = txtPwd.Password;
            btnLogin.IsEnabled = false;
            txtStatus.Text = "正在登录…";
            string err = await Task.Run(() =>
            {
                // StartQuote runs only if Login succeeds, and both write the same msg, so the text
                // returned is from whichever step failed; null means both passed.
                return HostSession.Login(user, pwd, out string msg) && HostSession.StartQuote(out msg) ? null : msg;
            });
            bool ok = err == null;
            txtStatus.Text = ok ? "已登录: " + user + "  现货账户 " + HostSession.SpotAccount + "  连续交易账户 " + HostSession.ContinuousAccount : err;
            // After a successful login the button stays disabled, so the panels cannot be added a
            // second time.
            btnLogin.IsEnabled = !ok;
            if (ok)
            {
                loginPanel.Visibility = Visibility.Collapsed;
                AddPanels();
            }
        }

        /// <summary>放入交易插件面板 (现货, 挂牌交易, 行情分析, 连续交易), 接上宿主调用</summary>
        private void AddPanels()
        {
            spot = new SpotSaleMain();
            spot.Mintrade = () => WindowState = WindowState.Minimized;
            spot.MaxTrade = () =>
            {
                // This toggles the state: anything other than Max becomes Max with a maximized
                // window, and Max goes back to Common with a normal window.
                bool max = spot.GetTradeState() != LayoutOperation.TrendState.Max;
                spot.SetTradeState(max ? LayoutOperation.TrendState.Max : LayoutOperation.TrendState.Common);
                WindowState = max ? WindowState.Maximized : WindowState.Normal;
            };
            spotTab = new TabItem { Header = "现货交易", Content = spot };
            tabs.Items.Add(spotTab);
            // Spot is selected before the other tabs are added, so it is the tab shown first.
            tabs.SelectedItem = spotTab;
            spot.UpdataUI();
            AddListingTab();
            // 行情助手为各页签共用: 再选中现货页时, 刷新所示的页, 首页的两侧 (SubSelfHq) 重新跟随自己的商品
            tabs.SelectionChanged += (s, e) =>
            {
                if (e.Source == tabs && spotTab.IsSelected)
                    spot.RefreshCurrentCtrl();
            };
            AddAnalysePanel();
            // Lock pages reach the window through page navigation, where ShowLockPage swaps them
            // into the spot tab.
            PageSwitch.PageNavigated += ShowLockPage;
            btnLock.Visibility = Visibility.Visible;
            // The continuous tab is added last and replaces btnLock's click handler, unless the
            // continuous panel could not be created.
            AddContinuousTab();
        }

        private SpotSaleMain spot;
        private TabItem spotTab;

        /// <summary>F1–F9 go to the shown trading panel (not while its lock page stands in its place)</summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // The spot != null check covers key presses before login, when the spot tab does not
            // exist yet.
            if (spot != null && spotTab.IsSelected && spotTab.Content == spot && e.Key >= Key.F1 && e.Key <= Key.F9)
            {
                spot.ExeShortKey(e.Key);
                // Marking the key handled keeps it from reaching the focused control after the
                // panel has acted on it.
                e.Handled = true;
            }
        }

        private void BtnLock_Click(object sender, RoutedEventArgs e)
        {
            spot.Lock("手动锁定");
        }

        /// <summary>交易区导航到锁定页: 显示它, 解锁成功后换回面板并解锁交易</summary>
        private void ShowLockPage(object page)
        {
            var lockPage = page as CtrlTradeLock;
            // Any other page that is navigated to is ignored.
            if (lockPage == null)
                return;
            // The handler is declared before it is assigned so the lambda can unsubscribe itself,
            // and one unlock cannot fire it a second time.
            Action unlocked = null;
            unlocked = () =>
            {
                lockPage.UnLockSucceed -= unlocked;
                // The panel is put back into the tab before UnLockTrade is called on it.
                spotTab.Content = spot;
                spot.UnLockTrade();
            };
            lockPage.UnLockSucceed += unlocked;
            spotTab.Content = lockPage;
        }
    }
}
