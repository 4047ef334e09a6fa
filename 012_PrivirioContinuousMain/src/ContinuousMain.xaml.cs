/*
 * Hosts the continuous-trading screen as a WPF user control. It builds a table of menu pages from
 * plug-in assemblies loaded by reflection, shows the chosen page in frmContinuousPage when a menu
 * button is clicked, and displays three cached fund figures. The constructor must run InitMenu
 * first, because that fills dicMenuPage, creates ctrlLock and opens the default page; the fund
 * refresh comes after it. Page switches record the previous and current menu keys in
 * lastTradePageId and curTradePageId, which RefreshCur, RefreshMatch and the export button read
 * back. Fund figures come from a view model in two ways: through a guarded refresh that queues
 * repeat requests, and through its FundInfoUpdated event, whose values are merged with the cache.
 */
using COM.Layout;
using static COM.Layout.LayoutOperation;
using COM.Model;
using Privirio.Continuous.VMBase;
using Privirio.SpotSale.Pickup;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Privirio.Continuous.DealerApply;
using Privirio.Continuous.Query;
using Privirio.Continuous.Revoke;
using Privirio.Continuous.Buy;
using System.Resources;
using System.Reflection;
using PRIVIRIO.Controls.View;
using System.Windows.Threading;
using COM.Interface;
using System.IO;
using COM.Controls;
using COM.EventBus;
using PRIVIRIO.Controls.Dialog.View;

namespace Privirio.Continuous.Main
{
    /// <summary>
    /// ContinuousMain.xaml 的交互逻辑
    /// </summary>
    public partial class ContinuousMain : UserControl, ITradePartFunc, IContinuousRevokeRefresh
    {
        //大小状态
        private TrendState sizeState;

        /// <summary>
        /// Menu scroll viewer, found by name in the constructor. MenuScrollChange and the up/down
        /// buttons read and move its vertical offset, so it must be set before the scroll handler
        /// is hooked.
        /// </summary>
        private ScrollViewer scrollMenu;


        /// <summary>
        /// 加载成交详情
        /// </summary>
        public Action Mintrade;

        public delegate void TradeMax();
        /// <summary>
        /// 是否加载成交详单
        /// </summary>
        public TradeMax MaxTrade;

        //当前选中页面
        private System.Windows.Controls.Page curTradePage;
        private System.Windows.Controls.Page goodsinfoPage;

        //封闭页面切换历史
        private string lastTradePageId = "";
        //当前页面切换历史
        private string curTradePageId = "";

        /// <summary>
        /// Background of an unselected menu button: black at alpha 0x40 of 0xFF. It is assigned in
        /// InitMenu and put back on the previously selected button whenever another one is clicked.
        /// </summary>
        private Brush btnBackgroundBrush = null;
        /// <summary>
        /// Background of the selected menu button, applied to the sender in each click handler.
        /// </summary>
        private Brush menuBackgroundBrush = null;
        private Brush btnBackgroundMouseOverBrush = null;

        /// <summary>
        /// Currently highlighted menu button. InitMenu seeds it with a detached HsButton so the
        /// first click can reset its background without a null check.
        /// </summary>
        private HsButton lastMenuItem = null;

        /// <summary>
        /// Maps a menu key to a page instance. It is filled only in InitMenu and read by every page
        /// switch and by the export button. Each page is a single shared instance, so switching
        /// back shows the same object with whatever state it holds.
        /// </summary>
        private Dictionary<string, System.Windows.Controls.Page> dicMenuPage;

        bool isMax = false;

        /// <summary>
        /// Set by Lock and cleared only when the lock dialog returns false. UnLockTrade checks it
        /// before asking ctrlLock to unlock.
        /// </summary>
        bool isLocked = false;

        /// <summary>
        /// Lock dialog, created in InitMenu. Lock, the header toggle and the Loaded handler all use
        /// it, so none of them may run before InitMenu has finished.
        /// </summary>
        CtrlTradeLock ctrlLock;

        #region 资金信息缓存
        /// <summary>
        /// 可用冻结余额（包含浮动盈亏）
        /// </summary>
        private decimal canUseBalance = 0;
        /// <summary>
        /// 可提取金额（包含浮动盈亏）
        /// </summary>
        private decimal transferableBalance = 0;
        /// <summary>
        /// 总浮动盈亏
        /// </summary>
        private decimal marketValueChange = 0;
        #endregion

        #region 防止重复刷新标识
        /// <summary>
        /// True while RefreshFundInfo runs. A request that arrives meanwhile only sets
        /// isFundRefreshPending.
        /// </summary>
        private bool isFundRefreshInProgress = false;
        /// <summary>
        /// Set when a refresh is requested while another is in progress. Several such requests
        /// collapse into a single re-run from the finally block.
        /// </summary>
        private bool isFundRefreshPending = false;
        #endregion

        #region 事件订阅跟踪
        /// <summary>
        /// View model whose FundInfoUpdated event this control is attached to, or null. It is kept
        /// so the handler can be detached before switching to another instance.
        /// </summary>
        private BuySellViewModel subscribedFundVm = null;
        #endregion

        /// <summary>
        /// Order matters here. InitializeComponent creates the named elements, then InitMenu builds
        /// the pages and throws if the trade page is missing; only after that are the scroll viewer
        /// and the fund figures set up.
        /// </summary>
        public ContinuousMain()
        {
            InitializeComponent();

            InitMenu();

            // If no child named svMenu is found and null comes back, the subscription on the next
            // line throws.
            scrollMenu = WpfHelper.FindChild<ScrollViewer>(this, "svMenu");
            scrollMenu.ScrollChanged += MenuScrollChange;

            // First fund refresh. When a view model is returned, this also attaches to its update
            // event.
            RefreshInfo();
            // Re-attaches to whichever view model the refresh picked; if there is none, it does
            // nothing.
            SubscribeBalanceRefreshEvent();//订阅资金刷新事件
        }

        /// <summary>
        /// 锁定交易界面
        /// </summary>
        public void Lock(string msg)
        {
            // The flag is set before the modal dialog opens, so a call to UnLockTrade made while
            // the dialog is up reaches ctrlLock.UnLock.
            isLocked = true;
            ctrlLock.FirstPage = "Lock";
            ctrlLock.SecondPage = msg;
            // ShowDialog returns a nullable bool. Only an explicit false clears the flag; true or
            // null leave the screen marked as locked.
            if (ctrlLock.ShowDialog() == false)
            {
                UnLock();
            }
        }



        private void UnLock()
        {
            isLocked = false;
        }

        public void UnLockTrade()
        {
            // isLocked is not cleared here; that happens only in Lock, after ShowDialog returns
            // false.
            if (isLocked)
            {
                ctrlLock.UnLock();
            }
        }


        /// <summary>
        /// Returns null both before dicMenuPage exists and when the key has no page. Callers put
        /// the result straight into the frame.
        /// </summary>
        private System.Windows.Controls.Page GetCurTradePage(string menuId)
        {
            System.Windows.Controls.Page page = null;
            if (dicMenuPage != null)
            {
                dicMenuPage.TryGetValue(menuId, out page);
            }
            return page;

        }

        #region 菜单生成
        private void InitMenu()
        {
            #region  菜单生成
            // Collects each plug-in's raw menu string in load order. PluginMenu.Entries splits
            // them later, and this order decides which page keeps a duplicated key.
            List<string> listPath = new List<string>();

            #region 1 生成平仓管理
            Type myType;
            MethodInfo info;
            string MYAssemblyFile;
            Assembly _assembly;
            object o;

            // Plug-in names here are relative paths handed to LoadFrom, whereas the page
            // assemblies below are prefixed with the application base directory.
            MYAssemblyFile = "Privirio.SpotSale.Pickup.dll";
            _assembly = Assembly.LoadFrom(MYAssemblyFile);
            myType = _assembly.GetType("Privirio.SpotSale.Pickup.PPage");
            info = myType.GetMethod("GetMenuString");
            // CreateInstance needs a public parameterless constructor on PPage. If GetType or
            // GetMethod returns null, the following Invoke line throws, so each of these plug-ins
            // must load for construction to succeed.
            o = _assembly.CreateInstance("Privirio.SpotSale.Pickup.PPage");
            // GetMenuString is invoked on a created instance with no arguments. Each plug-in must
            // expose it on its PPage type and return "file|type[|key]" entries, separated by ';'.
            string menuString = (string)info.Invoke(o, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.Static, null, null, null);

            listPath.Add(menuString);
            #endregion

            #region 3 生成竞买管理                        
            // Same reflection steps as above for the next plug-in. menuString is reused, and each
            // result is appended in turn.
            MYAssemblyFile = "Privirio.Continuous.RushToBuy.dll";
            _assembly = Assembly.LoadFrom(MYAssemblyFile);
            myType = _assembly.GetType("Privirio.Continuous.RushToBuy.PPage");
            info = myType.GetMethod("GetMenuString");
            o = _assembly.CreateInstance("Privirio.Continuous.RushToBuy.PPage");
            menuString = (string)info.Invoke(o, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.Static, null, null, null);
            listPath.Add(menuString);
            #endregion

            #region 4 挂牌配售申购、指定配售申购
            MYAssemblyFile = "Privirio.Continuous.DealerApply.dll";
            _assembly = Assembly.LoadFrom(MYAssemblyFile);
            myType = _assembly.GetType("Privirio.Continuous.DealerApply.PPage");
            info = myType.GetMethod("GetMenuString");
            o = _assembly.CreateInstance("Privirio.Continuous.DealerApply.PPage");
            menuString = (string)info.Invoke(o, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.Static, null, null, null);

            listPath.Add(menuString);
            #endregion

            #region 5 生成撤单管理
            MYAssemblyFile = "Privirio.Continuous.Revoke.dll";

            _assembly = Assembly.LoadFrom(MYAssemblyFile);
            myType = _assembly.GetType("Privirio.Continuous.Revoke.PPage");
            info = myType.GetMethod("GetMenuString");

            o = _assembly.CreateInstance("Privirio.Continuous.Revoke.PPage");

            menuString = (string)info.Invoke(o, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.Static, null, null, null);

            listPath.Add(menuString);
            #endregion

            #region 6 生成连续竞价查询管理
            //动态执行连续竞价插件中的菜单构造函数
            MYAssemblyFile = "Privirio.Continuous.Query.dll";
            _assembly = Assembly.LoadFrom(MYAssemblyFile);
            myType = _assembly.GetType("Privirio.Continuous.Query.PPage");
            info = myType.GetMethod("GetMenuString");
            o = _assembly.CreateInstance("Privirio.Continuous.Query.PPage");
            menuString = (string)info.Invoke(o, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.Static, null, null, null);
            listPath.Add(menuString);
            #endregion
            #endregion

            #region 7 确认页面标题，折叠效果
            // Recreated on each InitMenu pass, so the page table reflects only the entries read in
            // this pass.
            dicMenuPage = new Dictionary<string, Page>();

            // On each resize, every button inside a header item's ItemsSource is set to wrap its
            // text. Both foreach loops cast their elements, so menu items must be
            // HeaderedItemsControl and their sources must hold only HsButton.
            menu.SizeChanged += delegate
            {
                if(menu.Items.Count > 0){
                    foreach (HeaderedItemsControl item in menu.Items)
                    {
                        if (item.ItemsSource != null)
                        {
                            foreach (HsButton btn in item.ItemsSource)
                            {
                                // 设置Wrapping属性为Wrap  
                                btn.TextWrapping = System.Windows.TextWrapping.Wrap;
                            }
                        }
                       
                    }
                }
            };   
            // Fields [0] and [1] of each entry are read by index, so an entry with no '|' throws
            // IndexOutOfRangeException here.
            foreach (string path in PluginMenu.Entries(listPath))
            {               

                // The share-quote page is the one entry whose file field is ignored. Its DLL name
                // comes from the client resource setting PLUGIN_SHAREQUOTE_FILE instead.
                string strMenus;
                //报价交易放在公共组件当中
                if (path.Split('|')[1].Equals("Privirio.ThirdParty.ShareQuote.PgShareQuote"))
                {
                    strMenus = COM.Layout.LayoutOperation.ClientResource.UsePluginDll("PLUGIN_SHAREQUOTE_FILE");
                }
                else
                {
                    strMenus = path.Split('|')[0];
                }

                // Loaded from the application base directory, independent of the current working
                // directory.
                Assembly assembly = Assembly.LoadFrom(System.AppDomain.CurrentDomain.BaseDirectory + strMenus);
                Type types = assembly.GetType(path.Split('|')[1]);
                // If the type name is not found, CreateInstance returns null, and the cast below
                // lets that through as a null page. An instance that is not a Page throws
                // InvalidCastException.
                object o1 = assembly.CreateInstance(path.Split('|')[1]);

                // The dictionary key is the entry's third field (the menu key), else the second
                // dot-separated segment of the page type name ("A.REVOKE.PgX" gives "REVOKE").
                // A later entry with the same key wins.
                dicMenuPage[PluginMenu.Key(path)] = (Page)o1;

                o1 = null;

                assembly = null;
            }

            #endregion
            // The trade page must be in the table. Without it, construction fails here, before any
            // global event is subscribed or ctrlLock is created.
            curTradePage = GetCurTradePage(CONSTANT.MENU_TRADE_NAME);
            if (curTradePage == null)
            {
                throw new Exception("拼盘交易：连续交易菜单加载失败");
            }

            #region 加载计划交易菜单，左右适应大小折叠
            // The placeholder button is never in the visual tree; it only gives the first click a
            // previous item to reset.
            if (lastMenuItem == null)
            {
                lastMenuItem = new HsButton();

                btnBackgroundBrush = new SolidColorBrush(Color.FromArgb(0X40, 0X00, 0X00, 0X00));
                btnBackgroundMouseOverBrush = new SolidColorBrush(Color.FromArgb(0X40, 0XFF, 0XFF, 0XFF));
                menuBackgroundBrush = new SolidColorBrush(Color.FromArgb(0XFF, 0XD4, 0XF1, 0XFF));

                lastMenuItem.Background = btnBackgroundBrush;

            }
            this.btnRevoke.Click += new RoutedEventHandler(Btn_Menu_Click);
            this.btnAsset.Click += new RoutedEventHandler(Btn_Menu_Click);
            this.btnOrder.Click += new RoutedEventHandler(Btn_Menu_Click);//现货申购
            this.btnDeal.Click += new RoutedEventHandler(Btn_Menu_Click);
            this.btnProductInfo.Click += new RoutedEventHandler(Btn_Menu_Click);
            this.btnSummaryDeal.Click += new RoutedEventHandler(Btn_Menu_Click);
            this.btnDetailChange.Click += new RoutedEventHandler(Btn_Menu_Click);

            // Window-style buttons: the header toggle, the minimize request and the full data
            // refresh.
            this.btnMaxOrRecover.Click += btnMaxOrRecover_Click;
            this.btnMinimize.Click += btnMinimize_Click;
            this.btnRefresh.Click += btnRefresh_Click;
            #endregion

            #region 订阅全局事件
            // Replaces the trade page's content with a new BuySellRootItem. The indexer cannot
            // miss, because the constructor already threw when this key had no page, and this
            // class does not change the table afterwards.
            MainEvent.InvokeRefreshTradeMenu += new MainEvent.delegateVoidVoid(delegate
            {
                System.Windows.Controls.Page trade_page = dicMenuPage[CONSTANT.MENU_TRADE_NAME];
                if (trade_page != null)
                {
                    trade_page.Content = new PRIVIRIO.Controls.View.BuySellRootItem();
                }

            });

            // A global refresh re-reads the fund figures through RefreshInfo, passing through the
            // same in-progress guard as every other request.
            MainEvent.InvokeRefresh += delegate
            {
                this.RefreshInfo();
            };


            // Created only after the menu check; the lines below already use it.
            ctrlLock = new CtrlTradeLock();

            #endregion

            // Runs only now because every handler it can call reads dicMenuPage, which is complete
            // at this point.
            this.openDefaultMenu();
            SizeChanged += new SizeChangedEventHandler(UserControl_SizeChanged);

            // The lock dialog's keyboard image is hidden when GetIPOClient returns "true" in any
            // letter case, and shown for any other value.
            this.ctrlLock.imgIPOKeyBoard.Visibility =
                string.Equals(COM.Layout.LayoutOperation.ConfigOperation.GetIPOClient(),
                "true", StringComparison.InvariantCultureIgnoreCase) ? Visibility.Collapsed : Visibility.Visible;

            // The worker thread is started here and stopped in UserControl_Unloaded, both gated by
            // the same CONSTANT flag.
            if (CONSTANT.isNeedWorkerThread)
            {
                WorkerThread.Instance.Start(CONSTANT.workerThreadInterval);
            }
        }
        #endregion

        private void Btn_Menu_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 显示或隐藏页头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMaxOrRecover_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between two states. From MaxOrRecoverVisual, the header is shown and the
            // state becomes Max. From any other value, including the initial default of sizeState,
            // the header is collapsed and the state becomes MaxOrRecoverVisual.
            if (TrendState.MaxOrRecoverVisual == this.sizeState)
            {
                this.ctrlLock.ShowOnHeader(Visibility.Visible);
                this.sizeState = TrendState.Max;
            }
            else
            {
                this.ctrlLock.ShowOnHeader(Visibility.Collapsed);
                this.sizeState = TrendState.MaxOrRecoverVisual;
            }

        }

        /// <summary>
        /// 由当前类发出的事件
        /// </summary>
        /// <param name="obj"></param>
        public void SizeChange(bool obj)
        {
        }

        //最小化
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Only raises MainEvent.InvokeMinimize; the control itself does not change size here.
            MainEvent.InvokeMinimize();
        }

        //刷新
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Raises the general data refresh first, then the continuous-trading refresh.
            MainEvent.InvokeMainDataRefresh();
            MainEvent.InvokeContinuousRefresh();
        }

        public void doHotKey(System.Windows.Input.Key key)
        {
            switch (key)
            {
                default:
                    break;
            }
        }

        //加载时默认选中页面
        public void openDefaultMenu()
        {
            // A null or empty configured key falls back to the buy page. The handlers receive null
            // arguments, so no button highlight changes.
            if (APPCONTROL.CLIENTINFO.KEY_MENU_TO_OPEN == null || APPCONTROL.CLIENTINFO.KEY_MENU_TO_OPEN == "")
            {
                this.btnBuy_Click(null, null);
            }
            else
            {
                this.openMenuByKey(APPCONTROL.CLIENTINFO.KEY_MENU_TO_OPEN);
            }
        }

        /// <summary>
        /// 指定对应菜单按钮打开
        /// </summary>
        /// <param name="menuId"></param>
        public void openMenuByKey(string menuId)
        {
            // Keys outside the listed constants fall to default and open nothing.
            switch (menuId)
            {
                case CONSTANT.MENU_KEY_BUY:
                    this.btnBuy_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_SELL:
                    this.btnSell_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_REVOKE:
                    this.btnRevoke_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_ASSET:
                    this.btnAsset_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_ORDER:
                    this.btnOrder_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_DEAL:
                    this.btnDeal_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_PRODUCTINFO:
                    this.btnProductInfo_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_SUMMARYDEAL:
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_DETAILCHNAGE:
                    this.btnDetailChange_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_REVOKEBUY:
                    this.btnRevokeBuy_Click(null, null);
                    break;
                case CONSTANT.MENU_KEY_REVOKESELECT:
                    this.btnRevokeSelect_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        //设置菜单的背景色
        private void setMenuBackground()
        {
            // Resets the eleven menu buttons listed. The buttons of the buy and sell handlers are
            // not in this list, so their highlight is cleared only through lastMenuItem.
            this.btnRevoke.ResetBackground();
            this.btnAsset.ResetBackground();
            this.btnOrder.ResetBackground();//现货申购
            this.btnDeal.ResetBackground();
            this.btnProductInfo.ResetBackground();
            this.btnSummaryDeal.ResetBackground();
            this.btnDetailChange.ResetBackground();
            this.btnRevokeBuy.ResetBackground();
            this.btnRevokeSell.ResetBackground();
            this.btnRevokeAll.ResetBackground();
            this.btnRevokeSelect.ResetBackground();
        }

        //买入
        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            // The highlight changes only when e is non-null; programmatic calls pass null. When e
            // is set, sender must be an HsButton, otherwise the as-cast yields null and setting
            // Background throws.
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;
                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            // Buy and sell show a fresh order page each time and do not update the page history
            // used by RefreshCur.
            this.frmContinuousPage.Content = new PgBuy("1");
        }

        //卖出
        private void btnSell_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;
                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            frmContinuousPage.Content = new Privirio.Continuous.Sell.PgSell();
        }

        //撤单
        private void btnRevoke_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;
                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            // Shifts the history: the old current key becomes the previous one. RefreshCur reads
            // this pair.
            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_REVOKE;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);

            // Once the revoke page is in the frame, a data refresh is raised.
            MainEvent.InvokeDataRefresh();
        }

        //资产管理
        private void btnAsset_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_ASSET;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);
        }

        //交易持仓
        private void btnHold_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }


            // RefreshCur and the export button see the history value "HOLD", while the page itself
            // is looked up under CONSTANT.MENU_KEY_HOLD.
            lastTradePageId = curTradePageId;
            curTradePageId = "HOLD";
            frmContinuousPage.Content = GetCurTradePage(CONSTANT.MENU_KEY_HOLD);
        }

        //现货申购
        private void btnOrder_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_ORDER;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);
        }

        //当日流水
        private void btnDeal_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_DEAL;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);
        }

        //商品信息
        private void btnProductInfo_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_PRODUCTINFO;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);
        }

        //金额汇总
        private void btnSummaryDeal_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_SUMMARYDEAL;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);
        }

        //成交明细
        private void btnDetailChange_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;

                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_DETAILCHNAGE;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);

            //如果加载时未加载成交明细则在点击时再次加载
            if (Mintrade != null)
            {
                Mintrade();
            }
            else
            {
                GetCurTradePage(curTradePageId);
            }
        }

        private void ResetButtonBackground(string menuId)
        {
        }

        /// <summary>
        /// Exports through the dictionary page that matches curTradePageId. After a buy or sell
        /// click, that is still the last menu page opened, because those handlers leave the history
        /// alone.
        /// </summary>
        private void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Page page;
            dicMenuPage.TryGetValue(curTradePageId, out page);

            if (page is IExport2File)
            {
                IExport2File exporter = page as IExport2File;

                string path = exporter.GetFilePath();
                // An empty path from the exporter ends the export with a message and no file work.
                if (string.IsNullOrEmpty(path))
                {
                    HsIconMessageBox.Show(COM.Layout.LayoutOperation.ResourceOperation.GetString("MSG_EXPORTFILE_NOPATH"),
                 "好", "", "", TORREBEX.WPF.Controls.HsIconMessageBox.Bolt.GetInformation());

                    return;
                }
                else
                {
                    bool isOk = true;
                    // The backup path is the target path plus CONSTANT.BAK_FILE_EXT. Data is
                    // written there first and then converted into the target path.
                    string bakPath = path + CONSTANT.BAK_FILE_EXT; //COM\Bak目录下
                    // GeneralWorker.ExcuteWork receives the export work and a second delegate for
                    // the failure path, which reports the error and writes a fallback file.
                    GeneralWorker.ExcuteWork(delegate
                    {
                        // When the backup file already exists, neither the empty write nor the
                        // header row is repeated, and GetDataByExport writes into the existing
                        // file.
                        if (!File.Exists(bakPath))
                        {
                            // 若文件不存在先创建并写入空字符串,用于初始化文件
                            FileOperation.WriteToFile(String.Empty, bakPath); //准备一个导出文件的容器，可清空
                            FileOperation.WriteToFile(exporter.GetTitle(), bakPath); //文件容器中写入表格列名
                        }

                        // Rows are written with the current client date-time string, and the file
                        // is then recorded as the latest backup.
                        exporter.GetDataByExport(COM.Layout.LayoutOperation.ClientResource.CurDateTimeString(), bakPath);
                        MSFolderManager.Instance.LatestBakFile = bakPath;
                        // The GBK backup is converted into UTF-8 at the target path. If conversion
                        // fails, a no-data message is written into the backup file; the target is
                        // opened either way.
                        if (!FileOperation.ConvertGBKToUTF8(bakPath, path))
                        {
                            FileOperation.WriteToFile(COM.Layout.LayoutOperation.ResourceOperation.GetString(false, "MSG_EXPORTFILE_NOINFO"), bakPath);
                        }
                        FileOperation.File_Show(path);
                    }, delegate
                    {
                        HsIconMessageBox.Show(COM.Layout.LayoutOperation.ResourceOperation.GetString("MSG_EXPORTFILE_FAIL"),
                             "好", "", "", TORREBEX.WPF.Controls.HsIconMessageBox.Bolt.GetInformation());

                        // 若出现异常，则也为UTF8编码
                        FileOperation.DeleteFile(path);

                        // On failure, the target is deleted and the backup cleared. A new target
                        // is then written with the column title line plus the failure message and
                        // opened.
                        MSFolderManager.Instance.clearBakFile(bakPath);
                        FileOperation.WriteToFile(exporter.GetTitle() + System.Environment.NewLine
                            + COM.Layout.LayoutOperation.ResourceOperation.GetString("MSG_EXPORTFILE_FAIL"), path);
                        FileOperation.File_Show(path);
                    }, null, false);
                }
            }
            else
            {
                // Pages that do not implement IExport2File reach this message, and so does a null
                // lookup result.
                HsIconMessageBox.Show("不存在的导出页面, 无法导出",
                 "好", "", "", TORREBEX.WPF.Controls.HsIconMessageBox.Bolt.GetInformation());
            }
        }

        private void AsyncExprotExcel(IExport2File exporter, string path)
        {

        }

        private void Btn_Set_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps gridRoot at 90 percent of a 16:9 box; only the width is set. Example: at 1920x800,
        /// 1920/16*9 = 1080 &gt; 720, so width = 800/9*16*0.9 = 1280. At 1000x800, 562.5 &lt;= 720,
        /// so width = 1000*0.9 = 900.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //按照比例显示
            if (this.ActualWidth / 16 * 9 > this.ActualHeight * 0.9)
            {
                this.gridRoot.Width = this.ActualHeight / 9 * 16 * 0.9;

            }
            else
            {
                this.gridRoot.Width = this.ActualWidth * 0.9;
            }
        }

        /// <summary>
        /// 刷新当前交易菜单
        /// </summary>
        public void RefreshCur()
        {
            // The key is "previous|current"; for example, "REVOKE|ASSET" reopens the asset page.
            // Each handler shifts the history again, so afterwards the previous key is the old
            // current key and the current key is whatever the chosen handler sets. The handlers
            // get null arguments, so no highlight changes.
            string content = lastTradePageId + "|" + curTradePageId;
            switch (content)
            {
                case "BUY|REVOKE"://买入---------------->撤单
                    this.btnRevoke_Click(null, null);
                    break;
                case "BUY|ASSET"://买入---------------->资产管理
                    this.btnAsset_Click(null, null);
                    break;
                case "BUY|UNMATCH"://买入---------------->当日委托
                    this.btnOrder_Click(null, null);
                    break;
                case "BUY|FLOWWATER"://买入---------------->当日流水
                    this.btnDeal_Click(null, null);
                    break;
                case "BUY|NOTICE"://买入----------------->通知查询
                    this.btnProductInfo_Click(null, null);
                    break;
                case "BUY|PRODUCTINFO"://买入----------------->商品信息
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "BUY|OUTOFASSET"://买入--------------->超额申请情况
                    this.btnDetailChange_Click(null, null);
                    break;
                case "BUY|DETAILCHNAGE"://买入--------------->成交明细
                    this.btnRevoke_Click(null, null);
                    break;

                case "SELL|REVOKE":
                    this.btnRevoke_Click(null, null);
                    break;
                case "SELL|ASSET":
                    this.btnAsset_Click(null, null);
                    break;
                case "SELL|UNMATCH":
                    this.btnOrder_Click(null, null);
                    break;
                case "SELL|FLOWWATER":
                    this.btnDeal_Click(null, null);
                    break;
                case "SELL|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "SELL|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "SELL|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "SELL|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "REVOKE|ASSET":
                    this.btnAsset_Click(null, null);
                    break;
                case "REVOKE|UNMATCH":
                    this.btnOrder_Click(null, null);
                    break;
                case "REVOKE|FLOWWATER":
                    this.btnDeal_Click(null, null);
                    break;
                case "REVOKE|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "REVOKE|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "REVOKE|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "REVOKE|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "ASSET|UNMATCH":
                    this.btnOrder_Click(null, null);
                    break;
                case "ASSET|FLOWWATER":
                    this.btnDeal_Click(null, null);
                    break;
                case "ASSET|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "ASSET|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "ASSET|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "ASSET|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "UNMATCH|FLOWWATER":
                    this.btnDeal_Click(null, null);
                    break;
                case "UNMATCH|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "UNMATCH|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "UNMATCH|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "UNMATCH|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "MATCH|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "MATCH|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "MATCH|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "MATCH|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "FLOWWATER|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "FLOWWATER|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "FLOWWATER|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "FLOWWATER|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "NOTICE|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "NOTICE|OUTOFASSET":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "NOTICE|DETAILCHNAGE":

                    break;

                case "PRODUCTINFO|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "PRODUCTINFO|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;

                case "OUTOFASSET|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;
                // Unlisted pairs leave the frame untouched. That includes any pair whose halves
                // are equal and any pair with an empty previous key, such as "|ASSET".
                default:
                    break;
            }
        }
        /// <summary>
        /// 刷新已申购菜单
        /// </summary>
        public void RefreshMatch()
        {
            // Handles only pairs whose previous key is MATCH, with the same targets as the MATCH
            // cases in RefreshCur.
            string content = lastTradePageId + "|" + curTradePageId;
            switch (content)
            {
                case "MATCH|NOTICE":
                    this.btnProductInfo_Click(null, null);
                    break;
                case "MATCH|PRODUCTINFO":
                    this.btnSummaryDeal_Click(null, null);
                    break;
                case "MATCH|OUTOFASSET":
                    this.btnDetailChange_Click(null, null);
                    break;
                case "MATCH|DETAILCHNAGE":
                    this.btnRevoke_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        public void RestoreTradeFocus()
        {
        }

        #region 折叠放大按钮菜单滚动
        /// <summary>
        /// 初始化滑动菜单
        /// </summary>
        private void InitScorllMenu()
        {
            // Repeats the constructor's lookup and handler hook, and enables both scroll buttons.
            scrollMenu = WpfHelper.FindChild<ScrollViewer>(this, "svMenu");
            scrollMenu.ScrollChanged += MenuScrollChange;
            upScroll.IsEnabled = true;
            downScroll.IsEnabled = true;
        }


        /// <summary>
        /// 改变上下滚动按钮的可用标志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuScrollChange(object sender, ScrollChangedEventArgs e)
        {
            // Button state depends only on svMenu's offset, extent and viewport.
            double x = scrollMenu.VerticalOffset;//全部距顶部的偏移量
            double height = scrollMenu.ExtentHeight;//全部高度
            double clientheight = scrollMenu.ViewportHeight;//可视区的高度
            upScroll.IsEnabled = true;
            downScroll.IsEnabled = true;

            // Up is disabled within one unit of the top, so an offset of 0.5 already counts as the
            // top.
            if (x <= 1)//滚动条在最顶部
            {
                upScroll.IsEnabled = false;
            }
            else
            {
                upScroll.IsEnabled = true;
            }

            // Down is disabled when the offset's text equals the extent's text, or when offset
            // plus viewport equals extent exactly. Example: extent 500, viewport 200, offset 300
            // disables it, while offset 299.5 leaves it enabled.
            if (height.ToString().Equals(x.ToString()) || (x + clientheight) == height)//上滚动条到达底部
            {
                downScroll.IsEnabled = false;
            }
            else
            {
                downScroll.IsEnabled = true;
            }

        }
        #endregion

        #region 菜单上下滚动按钮
        private void Btn_UP_Click(object sender, RoutedEventArgs e)
        {
            double m = scrollMenu.VerticalOffset;//全部距顶部的偏移量
            // Moves 50 units per click. Any ScrollChanged that follows updates both buttons
            // through MenuScrollChange.
            scrollMenu.ScrollToVerticalOffset(m - 50);
        }

        private void Btn_Down_Click(object sender, RoutedEventArgs e)
        {
            double m = scrollMenu.VerticalOffset;//全部距顶部的偏移量
            scrollMenu.ScrollToVerticalOffset(m + 50);
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This handler assigns the callback, and UserControl_Unloaded clears it again, so the
            // lock control reaches MainEvent.InvokeUnLock only between the two.
            ctrlLock.ucIdentification.afterIdentification = delegate() { MainEvent.InvokeUnLock(); };
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ctrlLock.ucIdentification.afterIdentification = null;
            if (CONSTANT.isNeedWorkerThread)
            {
                WorkerThread.Instance.Stop();
            }
        }
        /// <summary>
        /// Fixed answers: the state is always Max, SetTradeState ignores its argument, and the
        /// plug-in id is 0.
        /// </summary>
        public TrendState GetTradeState()
        {
            return TrendState.Max;
        }
        public void SetTradeState(TrendState state)
        {
            return;
        }

        public int GetPluginID()
        {
            return 0;
        }

        /// <summary>
        /// The only information refreshed here is the fund figures.
        /// </summary>
        public void RefreshInfo()
        {
            RefreshFundInfo();
        }

        public void RefreshInfoPreserveAmount()
        {

        }





        /// <summary>
        /// 刷新撤单之后可用资金
        /// </summary>
        public void RefreshAfterRevoke()
        {
            // Same queueing as RefreshFundInfo's own guard: during a running refresh the request
            // is deferred, otherwise it runs at once.
            if (isFundRefreshInProgress)
            {
                isFundRefreshPending = true;
                return;
            }
            RefreshFundInfo();
        }

        #region 资金刷新方法重构

        /// <summary>
        /// 刷新资金信息（可用余额、可取金额、浮动盈亏）
        /// </summary>
        private void RefreshFundInfo()
        {
            // A call made while this one is still running, for example from an event raised during
            // it, is queued instead of nesting.
            if (isFundRefreshInProgress)
            {
                isFundRefreshPending = true;
                return;
            }

            isFundRefreshInProgress = true;

            try
            {
                // 从 ViewModel 获取资金信息
                BuySellViewModel fundVm = Privirio.Continuous.BLL.Controller.FundOperation.GetViewModel();

                // A null view model shows zeros and leaves the current subscription as it is.
                if (fundVm != null)
                {
                    // 更新缓存并界面置位
                    UpdateFundDisplay(
                        fundVm.DetailBalance,
                        fundVm.TransferableMoney,
                        fundVm.DisPrice
                    );

                    // Switching to a different instance first detaches from the old one, which
                    // also clears subscribedFundVm, and then attaches to the new one. Each attach
                    // removes the handler first, so at most one copy stays attached.
                    if (subscribedFundVm != fundVm)
                    {
                        UnsubscribeBalanceRefreshEvent();
                        subscribedFundVm = fundVm;
                        // 订阅资金
                        fundVm.FundInfoUpdated -= OnVmFundInfoUpdated;
                        fundVm.FundInfoUpdated += OnVmFundInfoUpdated;
                    }
                    // Runs on every successful refresh; the remove-then-add pair keeps the handler
                    // from stacking up duplicates.
                    SubscribeBalanceRefreshEvent();
                }
                else
                {
                    // 无数据时显示默认值
                    UpdateFundDisplay(0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                // 异常处理，显示默认值
                UpdateFundDisplay(0, 0, 0);
                // Any failure while reading the view model shows zeros and writes a trace line;
                // the subscription is left unchanged.
                Trace.WriteLine($"[ContinuousMain] 刷新资金失败：{ex.Message}");
            }
            finally
            {
                // The flag is cleared before the re-run so the queued call is not itself deferred;
                // requests made during that re-run queue one more pass. Example: three requests
                // during one pass produce exactly one extra pass.
                isFundRefreshInProgress = false;
                if (isFundRefreshPending)
                {
                    isFundRefreshPending = false;
                    RefreshFundInfo();//方法结束处,若有排队中的刷新请求，立即刷新
                }
            }
        }

        /// <summary>
        /// 订阅资金更新事件
        /// </summary>
        private void SubscribeBalanceRefreshEvent()
        {
            if (subscribedFundVm != null)
            {
                // Removing before adding makes repeated calls leave a single handler attached.
                subscribedFundVm.FundInfoUpdated -= OnVmFundInfoUpdated;
                subscribedFundVm.FundInfoUpdated += OnVmFundInfoUpdated;
            }
        }

        /// <summary>
        /// 取消订阅资金更新事件
        /// </summary>
        private void UnsubscribeBalanceRefreshEvent()
        {
            // Clears the reference as well, so a following RefreshFundInfo with the same view
            // model treats it as new and re-attaches.
            if (subscribedFundVm != null)
            {
                subscribedFundVm.FundInfoUpdated -= OnVmFundInfoUpdated;
                subscribedFundVm = null;
            }
        }

        /// <summary>
        /// VM 资金更新事件处理
        /// </summary>
        private void OnVmFundInfoUpdated(object sender, FundInfoUpdateEventArgs e)
        {
            // 智能合并
            decimal finalBalance = e.NewBalance > 0 ? e.NewBalance : canUseBalance;
            // Zero or missing values keep the cached ones. The balance takes the new value only if
            // it is above 0; transferable takes the new value if it is nonzero or the cached
            // balance is 0; change takes any nonzero value. Example: cache (1000, 800, 50) with
            // event (0, 0, -20) gives (1000, 800, -20). With a cached balance of 0, the same event
            // gives transferable 0.
            decimal finalTransferable = (e.NewTransferable != 0 || canUseBalance == 0) ? e.NewTransferable : transferableBalance;
            decimal finalChange = e.NewMarketValueChange != 0 ? e.NewMarketValueChange : marketValueChange;

            // 刷新界面与缓存
            UpdateFundDisplay(finalBalance, finalTransferable, finalChange);
        }

        /// <summary>
        /// 更新资金缓存与界面
        /// </summary>
        private void UpdateFundDisplay(decimal canUse, decimal transferable, decimal change)
        {
            // 1. 更新缓存
            canUseBalance = canUse;
            // Cache and display are written together only here, so OnVmFundInfoUpdated merges
            // against the figures currently on screen.
            transferableBalance = transferable;
            marketValueChange = change;

            // 2. 界面赋值
            this.txtCanUseBalance.Text = canUse.ToString("#,##0.00");
            // "#,##0.00" groups thousands and fixes two decimals using the current culture's
            // separators; for example, 1234567.8 shows as 1,234,567.80 and 0 as 0.00.
            this.txtTransferableBalance.Text = transferable.ToString("#,##0.00");
            this.txtMarketValueChange.Text = change.ToString("#,##0.00");
        }

        /// <summary>
        /// 根据数值返回画刷颜色
        /// </summary>
        private Brush GetFundBrush(decimal value)
        {            
            // Picks one of three fixed colours for positive, negative and zero values, and
            // allocates a new brush on every call.
            return value > 0 ? new SolidColorBrush(Color.FromRgb(0xE5, 0x3E, 0x3A)) :(value < 0 ? new SolidColorBrush(Color.FromRgb(0x1F, 0xC3, 0x92)) : new SolidColorBrush(Color.FromRgb(0xA6, 0xC3, 0xE6))) ;
        }

        #endregion
        /// <summary>
        /// 页头图标锁定与解锁
        /// </summary>
        /// <param name="type"></param>
        public void RefrshLockInfo(int type)
        {
        }

        private void dgBtnTrans_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (e != null)
            {
                // Only clicks whose routed source is an HsButton are handled.
                if (e.Source is HsButton)
                {
                    HsButton btn = e.Source as HsButton;

                    //座席切换页面、菜单后台转交易 处理
                    object objpg = XamlTreeOperation.GetObjByAlias(COM.Layout.LayoutOperation.ClientResource.GetResourceValue(""), "客户端");
                    // The looked-up object is unboxed to int, so a non-int result throws. The
                    // value 3 opens the ASSETMANAGEMENT trade frame; other values do nothing.
                    if (objpg != null)
                    {
                        switch (((int)objpg).ToString())
                        {
                            case "3":
                                MainEvent.InvokeTradeFrameOpen("ASSETMANAGEMENT");
                                break;
                            default:
                                break;
                        }
                    }

                    // The button's opacity is set back to fully opaque whether or not a frame was
                    // opened.
                    btn.Opacity = 1.0;
                }
            }
        }

        private void btnMatchSoundConfig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // 理财的小音箱点击
            MatchSoundConfig msc = new MatchSoundConfig();
            // Modal dialog owned by the main window; the call blocks until it closes.
            msc.Owner = MainWindow.GetInstance();
            msc.ShowDialog();
        }

        //撤买单
        private void btnRevokeBuy_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;
                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            // Works like the revoke handler, but without the data refresh; instead, the new key is
            // announced through InvokeRevokeTypeChange.
            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_REVOKEBUY;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);

            MainEvent.InvokeRevokeTypeChange(curTradePageId);
        }

        //撤指配单
        private void btnRevokeSelect_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                this.setMenuBackground();
                this.lastMenuItem.Background = this.btnBackgroundBrush;
                (sender as HsButton).Background = this.menuBackgroundBrush;
                this.lastMenuItem = sender as HsButton;
            }

            lastTradePageId = curTradePageId;
            curTradePageId = CONSTANT.MENU_KEY_REVOKESELECT;
            frmContinuousPage.Content = GetCurTradePage(curTradePageId);

            // Same announcement as the revoke-buy handler, carrying the select key.
            MainEvent.InvokeRevokeTypeChange(curTradePageId);
        }
    }
}
