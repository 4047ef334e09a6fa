/*
 * Handles the host menu and the quote footer in the status bar. Each menu item's Tag string
 * selects a case; most cases build a window that is shown modally with this window as owner at the
 * end. The cases that open and handle their own windows (optional stocks, agreements, server
 * change and add) return early. HostServers rereads and rewrites the quote server list, always
 * editing the first session, and fetches the newest notice from the trading service. The footer
 * starts once, the first time the menu becomes visible, and from then on follows every quote-stock
 * change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Service.H5Sdk;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using H5SDK.Connection;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.Dialog;
using PRIVIRIO.Controls.Dialog.View;
using PRIVIRIO.Controls.View;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 宿主窗口的终端菜单: 打开终端打开过的 013 对话框 (自选股, 栏目, 功能菜单与快捷键, 协议书, 公告,
    /// 行情服务器, 本地缓存, 连接状态, 商品详情) 和 003 的修改密码页; 状态栏的行情页脚
    /// </summary>
    public partial class HostWindow
    {
        /// <summary>行情栏目的名称: 栏目样式设置 (Style/DataGridStyle/ColumnStyleSetting.xml) 的键</summary>
        private static readonly string[] quoteColumnNames = { "StockCode", "StockName", "LastPrice", "PriceChg", "PriceChgRate", "BusinessAmount", "BusinessBalance", "PreClosePrice" };

        /// <summary>行情栏目 (栏目设置对话框改的就是它, 会话内保持)</summary>
        private readonly ConfigDatagrid quoteColumns = new ConfigDatagrid
        {
            LstCols = new[] { "代码", "名称", "最新价", "涨跌", "涨幅", "成交量", "成交额", "昨收" }
                .Select((h, i) => new ConfigCol { Name = quoteColumnNames[i], Header = h, Basic = i < 6, Vis = i < 6, Order = i < 6 ? i : -1, DefaultOrder = i < 6 ? i : -1 }).ToList()
        };

        /// <summary>
        /// This window is passed back to GetWindInstance on each click, and the window returned is
        /// kept and activated.
        /// </summary>
        private CustomSel customSel;

        /// <summary>
        /// Guards the footer start so that Init and the event subscription happen only once, even
        /// though visibility changes repeatedly.
        /// </summary>
        private bool footerStarted;

        /// <summary>登录后 (菜单显示时) 启动状态栏的行情页脚: 各产品滚动, 当前行情产品的快照随其改变</summary>
        private void HostMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the first change to visible does anything; hiding the menu or showing it again
            // later is ignored.
            if (!hostMenu.IsVisible || footerStarted)
                return;
            footerStarted = true;
            footer.Init();
            // Subscribes the current quote stock, or the first stock of the code table when none
            // is chosen; the result may be null if neither is set.
            footer.SubScribeStock(Database.QuoteStock ?? Database.AllStockList?.FirstOrDefault());
            // This handler stays attached, so the footer follows quote-stock changes for as long
            // as the window lives.
            Database.OnQuoteStockChangeEvent += (stock, args) => footer.SubScribeStock(stock);
        }

        private void HostMenu_Click(object sender, RoutedEventArgs e)
        {
            Window dlg = null;
            // A click on any nested item arrives here with that item as OriginalSource; items
            // without a string Tag fall to default and do nothing.
            switch ((e.OriginalSource as MenuItem)?.Tag as string)
            {
                case "CustomSel":
                    customSel = OptionalProvider.GetWindInstance(customSel);
                    customSel.Activate();
                    return;
                case "QuotaSetting":
                    dlg = new QuotaSetting(quoteColumns);
                    break;
                case "FuncMenuSet":
                    dlg = new frmFuncMenuSet();
                    break;
                case "SysSetWind":
                    dlg = new SysSetWind();
                    break;
                case "Password":
                    dlg = new Window { Title = "修改密码", Width = 420, Height = 260, Content = new Frame { Content = new Privirio.SpotSale.EntrustAll.ResetLoginPassword() } };
                    break;
                case "Agreement":
                    // 先查待签 (无则可解除) 的协议书, 再以其列表与模式打开协议书窗口
                    new AgreeManger((list, mode) => Dispatcher.BeginInvoke(new Action(() =>
                        new WndStockAgreement(list, mode) { Owner = this }.ShowDialog()))).QueryAgree();
                    return;
                case "SysNotice":
                    // When there is no notice, or the query failed, no dialog is shown.
                    DataRow notice = HostServers.LatestNotice();
                    if (notice == null)
                        return;
                    dlg = new SysNotice { NTitle = notice["notice_title"].ToString(), NContent = notice["notice_text"].ToString() };
                    break;
                case "AccountNotice":
                    // Either account may be null, and string concatenation prints a null account
                    // as empty text.
                    dlg = new AccountNotice { Info = "用户 " + GlobalData.UserId + " 现货账户 " + HostSession.SpotAccount + " 连续交易账户 " + HostSession.ContinuousAccount };
                    break;
                case "ChangeServer":
                    var change = new ChagneServer { Owner = this };
                    change.ShowDialog();
                    // Only a confirmed change is saved; cancelling the dialog leaves the server
                    // list as it was.
                    if (change.isChangeSuccess)
                        HostServers.Change(change.changeH5Server);
                    return;
                case "AddServer":
                    var add = new AddH5Server { Owner = this };
                    add.ShowDialog();
                    if (add.newSuccess)
                        HostServers.Add(add.newH5Server);
                    return;
                case "Cache":
                    dlg = new CacheOprateWnd();
                    break;
                case "ConStatus":
                    // The trading status comes only from whether a session account is set, not
                    // from a live check; the quote status reads the quote service's connection
                    // flag.
                    dlg = new ConStatusDetail
                    {
                        T2Status = string.IsNullOrEmpty(GlobalData.Account) ? "未连接" : "已连接 (账户 " + GlobalData.Account + ")",
                        H5Status = QuoteService.connectStatic ? "已连接" : "未连接",
                        VersionStatus = typeof(HostWindow).Assembly.GetName().Version.ToString()
                    };
                    break;
                case "StockDetail":
                    // With no quote stock chosen, the first stock of the code table is used; it
                    // can still be null when the table is empty or not loaded.
                    if (Database.QuoteStock == null)
                        Database.QuoteStock = Database.AllStockList?.FirstOrDefault();
                    dlg = new StockDetail();
                    break;
                default:
                    return;
            }
            // Only cases that set dlg reach this point; every other case has already returned.
            dlg.Owner = this;
            dlg.ShowDialog();
        }
    }

    /// <summary>
    /// 终端对行情服务器列表的维护 (行情客户端读的 H5Server.xml) 与公告
    /// </summary>
    public static class HostServers
    {
        /// <summary>添加一条行情线路 (地址与端口已在列表中则不重复), 存回服务器列表</summary>
        public static void Add(H5Endpoint server)
        {
            // The list is reread from configuration on every call, so each edit starts from the
            // saved state.
            List<H5Session> sessions = H5SdkConfigManager.GetH5Server();
            H5Session session = sessions.FirstOrDefault();
            // With no session configured, the new line is dropped and nothing is saved.
            if (session == null)
                return;
            session.Services = session.Services ?? new List<Service>();
            // Duplicates are detected by address and port only; an endpoint already present under
            // another name is neither added again nor renamed.
            if (!session.Services.Any(s => s.Ip == server.Address && s.Port == server.Port))
                session.Services.Add(new Service { Ip = server.Address, Port = server.Port, Name = server.Name });
            H5SdkConfigManager.SaveH5SessioList(sessions);
        }

        /// <summary>更换所用的行情服务器 (下次启动行情时连它), 并把它加入线路</summary>
        public static void Change(H5Endpoint server)
        {
            List<H5Session> sessions = H5SdkConfigManager.GetH5Server();
            // With no sessions configured, nothing is changed and Add is not called.
            if (sessions.Count == 0)
                return;
            sessions[0].Ip = server.Address;
            sessions[0].Port = server.Port;
            H5SdkConfigManager.SaveH5SessioList(sessions);
            // Add rereads the list just saved, so the new endpoint is also added to the first
            // session's services unless it is already there.
            Add(server);
        }

        /// <summary>最新的公告 (交易服务的公告, 331201); 没有时为 null</summary>
        public static DataRow LatestNotice()
        {
            T2Exception ex = null;
            string msg = null;
            // The query sends no parameters; a failed call returns null, and LatestNotice then
            // returns null too.
            DataTable dt = T2Operate.SyncSendT2(COM.TradeCore.NotificationInfo.QueryNoticeDetailFunc, "公告查询", new List<string>(), new List<object>(), ref ex, ref msg);
            // init_date values are compared as strings, which orders them correctly only when all
            // values share the same fixed-width digit format.
            return dt?.Rows.Cast<DataRow>().OrderByDescending(r => r["init_date"].ToString()).FirstOrDefault();
        }
    }
}
