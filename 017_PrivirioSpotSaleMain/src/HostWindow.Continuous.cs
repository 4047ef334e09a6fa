/*
 * Hosts the continuous-trading panel in its own tab and connects terminal events to it. Each event
 * is queued to the window's dispatcher, where it minimizes the window, unlocks trading, refreshes
 * data or reopens the query page. The shared lock button is rerouted so that it locks whichever
 * panel's tab is shown. If the panel cannot be constructed, only a status note is added, and the
 * tab, events and lock rerouting are all skipped.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using COM.EventBus;
using PRIVIRIO.Controls.ViewModel;
using Privirio.Continuous.Main;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 宿主窗口的连续交易页: 放入连续交易面板 (012 ContinuousMain), 接上终端事件 (最小化, 解锁, 刷新) 与锁定;
    /// 再选中时其下单页的五档重新跟随所选商品
    /// </summary>
    public partial class HostWindow
    {
        private ContinuousMain cont;
        private TabItem contTab;

        private void AddContinuousTab()
        {
            // 面板按文件名 (相对当前目录) 载入插件, 插件在程序目录
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                cont = new ContinuousMain();
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one, otherwise the
                // exception's own message; the status text is appended to, not replaced.
                txtStatus.Text += "  连续交易面板未能创建: " + (ex.InnerException ?? ex).Message;
                return;
            }
            contTab = new TabItem { Header = "连续交易", Content = cont };
            tabs.Items.Add(contTab);
            // 再选中此页时, 下单页的五档 (其 SetID 是下单页所选的代码) 重新跟随该商品; 面板的 RefreshCur 只重开查询页
            tabs.SelectionChanged += (s, e) =>
            {
                // Checking e.Source == tabs ignores SelectionChanged events that bubble up from
                // selectors nested inside the panels.
                if (e.Source == tabs && contTab.IsSelected)
                {
                    FivePostionViewModel five = FivePostionViewModel.GetInstance();
                    five.SetID = five.SetID;
                }
            };
            MainEvent.Minimize += () => Dispatcher.BeginInvoke(new Action(() => WindowState = WindowState.Minimized));
            MainEvent.UnLock += () => Dispatcher.BeginInvoke(new Action(cont.UnLockTrade));
            MainEvent.MainDataRefresh += () => Dispatcher.BeginInvoke(new Action(cont.RefreshInfo));
            MainEvent.ContinuousRefresh += () => Dispatcher.BeginInvoke(new Action(cont.RefreshCur));
            // The default handler is removed first so that one click never locks both panels; when
            // another tab is selected, the click falls through to the spot panel's lock.
            btnLock.Click -= BtnLock_Click;
            btnLock.Click += (s, e) =>
            {
                if (contTab.IsSelected)
                    cont.Lock("手动锁定");
                else
                    BtnLock_Click(s, e);
            };
        }
    }
}
