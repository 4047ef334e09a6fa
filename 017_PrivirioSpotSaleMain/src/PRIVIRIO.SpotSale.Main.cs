/*
 * Hosts a spot-trading panel made of a column of menu buttons, a frame that shows one page at a
 * time, a row of action buttons, and lock and unlock handling. Menu clicks, F-key shortcuts and
 * page-id events all reach ClickbtnFrame. It creates each page container once in dicMenu through
 * FramePage and GetNextPage, calls SetCurrent to show the page, and calls ColorMenu to highlight
 * its button and choose the action buttons. SetCurrent loads the new page's ITradeFunc and unloads
 * the previous one, and curPage, curPageVm and currentId record what is shown for every other
 * method. Lock unloads the current page and shows the lock control, and UnLockTrade reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using COM.Layout;
using COM.Interface;
using TORREBEX.WPF.Core;
using COM.XmlOperate;
using System.Windows;
using COM.Model;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using PRIVIRIO.Controls.ViewModel;
using TORREBEX.WPF.Controls;
using PRIVIRIO.Controls.View;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Privirio.SpotSale.Main
{
    public partial class SpotSaleMain : UserControl, ITradePartFunc, ITradePlugin
    {
        #region 声明
        /// <summary>
        /// Pages whose ITradeFunc was unloaded: UnLoadTradePage adds curPage and LoadTradePage
        /// removes it, whichever page the view model passed in belongs to.
        /// </summary>
        List<Page> lstStop = new List<Page>();
        /// <summary>
        /// 当前界面是否已经被锁定
        /// </summary>
        bool isLocked = false;
        //菜单按钮
        HsButton[] btns;

        //解锁控件
        CtrlTradeLock ctrlLock;

        //当前界面滚动状态
        ScrollViewer scrollMenu = null;

        /// <summary>
        /// Size state handed in and out through SetTradeState and GetTradeState; no other method
        /// here reads it.
        /// </summary>
        COM.Layout.LayoutOperation.TrendState sizeState = COM.Layout.LayoutOperation.TrendState.Common;

        HsButton preFuncBtn = null;

        SolidColorBrush funcBtnBackground = new SolidColorBrush(Color.FromArgb(25, 255, 255, 255));

        SolidColorBrush funcBtnForeground = new SolidColorBrush(Colors.White);

        /// <summary>
        /// Cleared by the first SetCurrent; until then UnLoadUc unloads without refreshing.
        /// </summary>
        bool isFirstTime = true;

        /// <summary>
        /// 当前的PAGE
        /// </summary>
        Page curPage = null;

        /// <summary>
        /// 与PAGE绑定的接口
        /// </summary>
        ITradeFunc curPageVm = null;

        /// <summary>
        /// 立即订货菜单
        /// </summary>
        Dictionary<int, Page> dicMenu = new Dictionary<int, Page>();

        /// <summary>
        /// Id of the page last made current; RefreshCurrentCtrl refreshes only while it equals the
        /// Tag of curPage.
        /// </summary>
        int currentId = -1;

        /// <summary>
        /// Minimise and maximise hooks for the host to replace; they start as empty lambdas, so the
        /// buttons do nothing until set.
        /// </summary>
        public Action Mintrade= () => { };

        public Action MaxTrade = () => { };

        bool isMax = false;

        /// <summary>
        /// Menu button highlighted last, with the brushes it had before ColorMenu gave it the
        /// selected look, so the next call can put them back.
        /// </summary>
        System.Windows.Controls.Primitives.ButtonBase preBtn = null;

        SolidColorBrush brushBackground = null;

        SolidColorBrush brushForeground = null;
        #endregion 声明
        #region constructor
        public SpotSaleMain()
        {
            InitializeComponent();
            ctrlLock = new CtrlTradeLock();
            this.ctrlLock.Account = BaseModel.Account.Trim();
            this.ctrlLock.RefreshBackGround();
            // A successful unlock only re-enables input here; page reloading is done in
            // UnLockTrade.
            this.ctrlLock.UnLockSucceed += () => UnLock();
            this.InitMenu();
            this.InitUserEvent();
            scrollMenu = menu.FindChild<ScrollViewer>("ScrollViewer"); ;
            this.FrameHome();
            this.InitScorllMenu();

            // Page requests by id from elsewhere arrive through this event.
            TradeDataContext.OnPageIDChanged += TradeDataContext_OnPageIDChanged;
        }
        #endregion constructor

        #region 用户方法
        private void InitMenu()
        {
            // Buttons are taken in logical order, so the entry at position i in the filtered
            // configuration list lands on btns[i].
            btns = LogicalTreeHelper.GetChildren(menu).OfType<HsButton>().ToArray();
            // Entries with key 0 or below are left out. btns needs at least as many buttons as
            // entries remain, because InitImage indexes it by position.
            var re = from m in TradeFunc.FuncConfigs
                     where m.Key >= 1
                     select m;
            InitImage(re.Select(p => p.Value).ToList());
        }
        private void InitUserEvent()
        {
            AppStatusInfos.OnLockTradeOut += RefrshLockInfo;

        }

        private void TradeDataContext_OnPageIDChanged(int id)
        {
            // Ids of 0 or below are ignored and any id above 100 becomes 1. For example, 150 opens
            // id 1, which has no container and so shows the home page, while 100 stays 100.
            if (id > 0)
                this.ClickbtnFrame(id > 100 ? id = 1 : id);
        }

        /// <summary>
        /// 初始化主页面
        /// </summary>
        private void FrameHome()
        {
            // Each page shown in the frame takes keyboard focus once navigation finishes.
            this.frmSpotSaleContent.Navigated += (s, e) => (e.Content as Page).Focus();
            Privirio.SpotSale.EntrustAll.Main home = new Privirio.SpotSale.EntrustAll.Main();
            // The container for id 0 is made with a title, then its whole content is replaced by
            // the home view, so that title is not shown.
            FramePage(0, "委托行情");
            this.dicMenu[0].Content = home;
            curPage = dicMenu[0];
            frmSpotSaleContent.Content = curPage;
            // This view model is what SetCurrent unloads when another page first replaces home.
            curPageVm = home.ViewModel;
            currentId = 0;
            this.LoadTradePage(home.ViewModel);
        }

        private void InitImage(IList<MenuInfo> menus)
        {
            for (int i = 0; i < menus.Count; i++)
            {
                var menuInfo = menus[i];
                var icon = new BitmapImage();
                icon.BeginInit();
                // Each button's icon is the selected-state image under the theme path.
                icon.UriSource = new Uri(ConstValues.THEME_PATH + menuInfo.ICONPATH_SELECTED);
                icon.EndInit();
                btns[i].Content = menuInfo.NAME;
                // The tag holds the menu id as text; Btn_Menu_Click parses it back to pick the
                // page.
                btns[i].Tag = menuInfo.ID.ToString();
                var menuId = menuInfo.ID;
                PrivirioImage image = new PrivirioImage()
                {
                    Margin = new Thickness(-2,3,-2,3),
                    Stretch = Stretch.Fill,
                    Width = 13,
                    Height = 13,
                    Source = icon
                };
                // Menu id 2 shows a larger 26 by 26 icon beside a caption, id 100 keeps its name
                // text, and every other id shows only the 13 by 13 icon.
                if (menuId == 2)
                {
                    StackPanel menu = new StackPanel();
                    image.Height = 26;
                    image.Width = 26;
                    TextBlock caption = new TextBlock()
                    {
                        Text = " 购物车",
                        VerticalAlignment= System.Windows.VerticalAlignment.Top,
                        Margin = new Thickness(-10, 3, 0, 0)
                    };
                    menu.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    menu.Children.Add(image);
                    menu.Children.Add(caption);
                    // The template is cleared so the stack panel itself is shown as the button
                    // content.
                    btns[i].ContentTemplate = null;
                    btns[i].Content = menu;
                }
                else if(menuId!=100)
                    btns[i].Content = image;
            }
        }
        #endregion 用户方法

        #region ITradePlugin 成员
        /// <summary>
        /// 激活快捷键
        /// </summary>
        /// <param name="key"></param>
        public void ExeShortKey(Key key)
        {
            // Shortcuts go by button position, not by menu id. F4 to F9 press buttons 0, 1, 3, 4,
            // 5 and 7, and the page opened is whatever id InitImage stored in that button's tag.
            switch (key)
            {
                case Key.F1:
                    Btn_Buy_Click(null, null);
                    break;
                case Key.F2:
                    Btn_Sell_Click(null, null);
                    break;
                case Key.F3:
                    Btn_Cancel_Click(null, null);
                    break;
                case Key.F4:
                    Btn_Menu_Click(btns[0], null);
                    break;
                case Key.F5:
                    Btn_Menu_Click(btns[1], null);
                    break;
                case Key.F6:
                    Btn_Menu_Click(btns[3], null);
                    break;
                case Key.F7:
                    Btn_Menu_Click(btns[4], null);
                    break;
                case Key.F8:
                    Btn_Menu_Click(btns[5], null);
                    break;
                case Key.F9:
                    Btn_Menu_Click(btns[7], null);
                    break;
            }
        }

        private void FocusCurPage(bool isBuyOrSell)
        {
            if (curPage != null)
            {
                // currentId is resynced from the page tag. Only the home page, id 0, takes focus;
                // on any other page the buy and sell keys do nothing.
                currentId = (int)curPage.Tag;
                if (currentId == 0)
                {
                    // Home content is used as IMergeTradeRegion to reach its buy and sell code
                    // boxes.
                    var ctrl = (curPage.Content as IMergeTradeRegion);

                    switch (isBuyOrSell)
                    {
                        case true:
                            // Focus moves to the control and then into its text box, so a code can
                            // be typed at once.
                            ctrl.CodeControlBuy.Focus();
                            ctrl.CodeControlBuy.FocusTextBox();
                            break;
                        case false:
                            ctrl.CodeControlSell.Focus();
                            ctrl.CodeControlSell.FocusTextBox();
                            break;
                    }
                }
            }
        }

        private void ColorMenu(int index, int tag)
        {

            // The previously selected button gets its own colours back. An index of -1 returns
            // after that, with ColorBtn skipped too: SetCurrent uses this to reset.
            if (preBtn != null && brushBackground != null)
            {
                preBtn.Background = brushBackground;
                preBtn.Foreground = brushForeground;
            }
            if (index < 0 || index >= btns.Length)
                return;
            preBtn = btns[index];

            Button curBtn = null;
            // Only buttons whose template holds an element named Border, of type Border, get the
            // selected look and the action-button change.
            if (btns[index].Template.FindName("Border", (FrameworkElement)btns[index]) is Border)
                curBtn = (Button)btns[index];
            if (null == curBtn)
                return;

            // Action buttons are chosen from the tag before the brushes are saved and replaced.
            ColorBtn(tag.ToString());
            //设置菜单选中样式
            brushBackground = (SolidColorBrush)curBtn.Background;
            brushForeground = (SolidColorBrush)curBtn.Foreground;
            //设置选中样式
            var res = new ResourceDictionary();
            // The selected look reuses the mouse-over brushes from the relative resource
            // dictionary, which is loaded anew on each call.
            res.Source = new Uri(string.Format("Resources/SpotSale_Brushes.xaml"), UriKind.Relative);
            curBtn.Background = (SolidColorBrush)res["Button.MouseOver.Background"];
            curBtn.Foreground = (SolidColorBrush)res["Button.MouseOver.Foreground"];
        }

        private void ColorBtn(string tag)
        {
            // Tags 0 and 1 show all seven action buttons, 2 and 4 hide order, deal and hold, and
            // 3, 5 and 6 leave only export. Any other tag, such as 7 or 8, hides all seven.
            switch (tag)
            {
                case "0":
                case "1":
                    btnOrder.Visibility = Visibility.Visible;
                    btnDeal.Visibility = Visibility.Visible;
                    btnHold.Visibility = Visibility.Visible;
                    btnBuy.Visibility = Visibility.Visible;
                    btnSell.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnExort.Visibility = Visibility.Visible;
                    break;
                case "2":
                case "4":
                    btnOrder.Visibility = Visibility.Hidden;
                    btnDeal.Visibility = Visibility.Hidden;
                    btnHold.Visibility = Visibility.Hidden;
                    btnBuy.Visibility = Visibility.Visible;
                    btnSell.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnExort.Visibility = Visibility.Visible;
                    break;
                case "3":
                case "5":
                    btnOrder.Visibility = Visibility.Hidden;
                    btnDeal.Visibility = Visibility.Hidden;
                    btnHold.Visibility = Visibility.Hidden;
                    btnBuy.Visibility = Visibility.Hidden;
                    btnSell.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnExort.Visibility = Visibility.Visible;
                    break;
                case "6":
                    btnOrder.Visibility = Visibility.Hidden;
                    btnDeal.Visibility = Visibility.Hidden;
                    btnHold.Visibility = Visibility.Hidden;
                    btnBuy.Visibility = Visibility.Hidden;
                    btnSell.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnExort.Visibility = Visibility.Visible;
                    break;
                default:
                    btnOrder.Visibility = Visibility.Hidden;
                    btnDeal.Visibility = Visibility.Hidden;
                    btnHold.Visibility = Visibility.Hidden;
                    btnBuy.Visibility = Visibility.Hidden;
                    btnSell.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnExort.Visibility = Visibility.Hidden;
                    break;
            }
        }
        private object GetNextPage(int id)
        {
            // Returns null for id 1 and for any id not listed. For 3 and 5 the view fills the
            // container itself through LoadByPage, which is why ClickbtnFrame does not set their
            // content.
            switch (id)
            {
                case 0:

                    return new EntrustAll.Main(); ;
                case 2:
                    return new OrderBook.Main();
                case 3:
                    // When reached from ClickbtnFrame the container already exists, so this call
                    // keeps the title set there.
                    FramePage(3, "报单详情");
                    var vw = new OrderBookDetail.OrderBookDetailSpot();
                    vw.LoadByPage(dicMenu[3]);
                    return vw;
                case 4:
                    return new FundPage.Main();
                case 5:
                    FramePage(5, "成交详情");
                    var vw5 = new ContractBookDetail.ContractBookDetailSpot();
                    vw5.LoadByPage(dicMenu[5]);
                    return vw5;
                case 6:
                    return new HistoryQuery.Main();
                case 7:
                    return new LightweightTranfer.Main();

                case 8:
                    return new DepositReport.Main();
                case 100:
                    return new LightWeightBond.DeliveryBond();
                default:
                    break;
            }
            return null;
        }

        public void SizeChange(bool obj)
        {
        }
        #endregion ITradePlugin 成员
        #region 各个按钮的响应方法
        /// <summary>
        /// 点击刷新按钮响应事件
        /// </summary>
        /// <param name="sender">事件发起人</param>
        /// <param name="e">传递信息</param>
        private void Btn_Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshCurrentCtrl();
        }
        /// <summary>
        /// 点击最小化按钮响应方法
        /// </summary>
        /// <param name="sender">事件发起人</param>
        /// <param name="e">传递信息</param>
        private void Btn_Min_Click(object sender, RoutedEventArgs e)
        {
            // The hook is checked because the host may set it to null.
            if (null != Mintrade)
                Mintrade();

        }

        /// <summary>
        /// 最大化/回退按钮响应方法
        /// </summary>
        /// <param name="sender">事件发起人</param>
        /// <param name="e">传递信息</param>
        private void Btn_MaxOrReturn_Click(object sender, RoutedEventArgs e)
        {
            if (null != MaxTrade)
                MaxTrade();
        }


        /// <summary>
        /// 菜单显示事件
        /// </summary>
        /// <param name="sender">事件发起人</param>
        /// <param name="e">传递信息</param>
        private void Btn_Menu_Click(object sender, RoutedEventArgs e)
        {
            Button curBtn = null;
            // Without a sender the first menu button is used.
            if (null != sender)
                curBtn = (Button)sender;
            else
                curBtn = btns[0];
            // The tag must parse as an integer, which holds for tags written by InitImage.
            int id = int.Parse(curBtn.Tag.ToString());
            ClickbtnFrame(id);
        }

        public void RefreshCurrentCtrl()
        {
            // Nothing is refreshed when no page is current or when currentId no longer matches the
            // shown page.
            if (curPage == null)
                return;
            if (currentId != (int)curPage.Tag)
                return;
            // The type tests run in this order and only the first match is refreshed, so content
            // matching several of them gets only the earlier refresh.
            var vm = curPage.Content;
            if (vm is IMergeTradeRegion)
            {
                var curVm = (vm as IMergeTradeRegion);
                // Merged trade pages refresh both code controls on page 0 and the order list on
                // page 2. On other ids this branch returns without refreshing.
                switch (currentId)
                {
                    case 0:
                        curVm.CodeControlBuy.RefreshAsync();
                        curVm.CodeControlSell.RefreshAsync();
                        break;
                    case 2:
                        (vm as MenuPage).DataRefresh();
                        break;
                }
                return;
            }
            if (vm is TradeDataOrderOrContract)
            {
                (vm as TradeDataOrderOrContract).RefreshCentalSource();
                return;
            }
            if (vm is ITradeFunc)
            {
                (vm as ITradeFunc).Refresh();
                return;
            }
            if (vm is QueryData)
            {
                (vm as QueryData).RefreshCentalSource();
                return;
            }
            if (vm is FromLightWeightTransferSend)
            {
                (vm as FromLightWeightTransferSend).DataRefresh();
                return;
            }
            if (vm is FundPage.Main)
            {
                (vm as FundPage.Main).DataRefresh();
                return;
            }
            if (vm is DepositReportDetail)
            {
                (vm as DepositReportDetail).DataRefresh();
                return;
            }
        }

        public void StopSendT2()
        {
        }
        #endregion 各个按钮的响应方法
        #region 与 ITradeParFunc 口交互的函数集合
        public void LoadUc()
        {
            // Reloads the ITradeFunc of the shown page, if it has one, after UnLoadUc.
            if (curPage != null)
                LoadTradePage(curPage);
        }

        public void UnLoadUc()
        {
            // Unloads the current page; once the first SetCurrent has run, the current control is
            // then also refreshed.
            UnLoadTradePage(curPage);
            if (!isFirstTime)
                RefreshCurrentCtrl();
        }
        private void LoadTradePage(Page page)
        {
            // Content that is not an ITradeFunc is skipped.
            LoadTradePage(page.Content as ITradeFunc);
        }
        private void LoadTradePage(ITradeFunc pageVm)
        {
            if (pageVm != null)
            {
                pageVm.LoadPage();
                // lstStop drops curPage, not the page passed in; in SetCurrent this runs before
                // curPage changes.
                lstStop.Remove(curPage);
            }
        }
        private void UnLoadTradePage(Page page)
        {
            UnLoadTradePage(page.Content as ITradeFunc);
        }
        private void UnLoadTradePage(ITradeFunc pageVm)
        {
            if (pageVm != null)
            {
                pageVm.UnLoadPage();
                lstStop.Add(curPage);
            }
        }
        #endregion 与 ITradeParFunc 口交互的函数集合

        #region 用户控制


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reloads the trade page when the control loads while still locked; otherwise it does
            // nothing.
            UnLockTrade();
        }

        private void InitScorllMenu()
        {
            // ApplyTemplate makes the template's ScrollViewer exist before it is looked up below.
            menu.ApplyTemplate();
            ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).ScrollChanged += new ScrollChangedEventHandler(MenuScrollChange);


        }

        private void MenuScrollChange(object sender, ScrollChangedEventArgs e)
        {
            // The down arrow dims to 0.5 when the menu is scrolled to the bottom, that is when
            // ExtentHeight equals ViewportHeight plus VerticalOffset; the up arrow dims when the
            // offset is 0.
            if (((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).ExtentHeight == ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).ViewportHeight + ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).VerticalOffset)
            {
                downScroll.Opacity = 0.5;
            }
            else
            {
                downScroll.Opacity = 1;
            }
            if (((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).VerticalOffset == 0)
            {
                upScroll.Opacity = 0.5;
            }
            else
            {
                upScroll.Opacity = 1;
            }
        }




        private void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            // The export source is picked by the full type name of the page content; a page of any
            // other type exports nothing.
            switch (curPage.Content.GetType().ToString())
            {
                case "Privirio.SpotSale.EntrustAll.Main":
                    var exporter1 = (curPage.Content as EntrustAll.Main)._entrustPage;
                    AsyncExprotExcel(exporter1, "_entrustPage");
                    break;
                case "Privirio.SpotSale.Main.HistoryQuery.Main":
                    int selectIndex = ((HistoryQuery.Main)(curPage.Content)).SelectIndex;

                    // SelectIndex 0 exports the order grid and any other index exports the content
                    // grid.
                    if (selectIndex == 0)
                    {
                        var exporter2 = ((HistoryQuery.Main)(curPage.Content)).order;
                        AsyncExprotExcel(exporter2, "历史委托查询");

                    }
                    else
                    {
                        var exporter2 = ((HistoryQuery.Main)(curPage.Content)).content;
                        AsyncExprotExcel(exporter2, "历史成交查询");

                    }
                    break;
                case "Privirio.SpotSale.Main.LightweightTranfer.Main":
                    int selectIndex1 = ((LightweightTranfer.Main)(curPage.Content)).SelectIndex;
                    // Same choice as on the history page: index 0 exports the order grid, any
                    // other index the content grid.
                    if (selectIndex1 == 0)
                    {
                        var exporter2 = ((LightweightTranfer.Main)(curPage.Content)).order;
                        AsyncExprotExcel(exporter2, "电子交割单");

                    }
                    else
                    {
                        var exporter2 = ((LightweightTranfer.Main)(curPage.Content)).content;
                        AsyncExprotExcel(exporter2, "流水明细");

                    }
                    break;
                default:
                    return;
            }
        }

        private void AsyncExprotExcel(IExport2File exporter, string path)
        {
            // A null exporter returns before any dialog is shown.
            if (exporter == null) return;
            System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
            saveFile.OverwritePrompt = true;
            saveFile.Filter = "Excel文档|*.xls";//文件类型
            // The name passed in is only the suggested file name; once the user confirms, path
            // becomes the chosen file.
            saveFile.FileName = path;
            if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                path = saveFile.FileName;
                // The export runs on a task, and its outcome is passed to DoDelegateAction to be
                // shown.
                Task.Factory.StartNew(() =>
                {
                    string result;
                    bool isOk = exporter.Export2Excel(path, out result);
                    Action act = () =>
                    {
                        switch (isOk)
                        {
                            // Success shows the saved path; failure shows the message from
                            // Export2Excel.
                            case true: ClientInfoManger.DialogShow(path); break;
                            case false: XtraMessageBox.Show(result); break;
                        }
                    };
                    this.DoDelegateAction(act);
                });

            }
        }

        #region 方法
        private void Btn_Set_Click(object sender, RoutedEventArgs e)
        {
            CtrlCommonSetting ucTradeSet = new CtrlCommonSetting();
            BankControlStyle bcs = new COM.Model.BankControlStyle();
            // The settings dialog starts with the bank type, sort order and style from the Trade
            // page type configuration.
            bcs.BakType = ClientInfoManger.CLIENTINFO.BANKTYPE;
            bcs.SortType = (BankSortType)ClientInfoManger.CLIENTINFO.POSITION;
            bcs.Style = TradeFunc.FindByPageType(enumPageTypes.Trade.ToString()).Style;
            ucTradeSet.SetBankItemsSource(TradeFunc.FindByPageType(enumPageTypes.Trade.ToString()), bcs);

            ucTradeSet.ShowDialog();
        }

        public void UpdataUI()
        {
            // All seven action buttons are shown and hold is then hidden again, so six remain
            // visible.
            btnOrder.Visibility = Visibility.Visible;
            btnDeal.Visibility = Visibility.Visible;
            btnHold.Visibility = Visibility.Visible;
            btnBuy.Visibility = Visibility.Visible;
            btnSell.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;
            btnExort.Visibility = Visibility.Visible;
            btnHold.Visibility = Visibility.Hidden;
            refreshAccountInfo();
        }
        /// <summary>
        /// 刷新资金账户
        /// </summary>
        private void refreshAccountInfo()
        {
            txtAccount.Content = BaseModel.Account.Trim();
            txtAccount.Foreground = MainStyleCollection.ID_INFO_BRUSH;
        }
        private void UpdateKey()
        {
        }

        #endregion 方法
        #region 快捷跳转按钮

        private void ClickbtnFrame(int id)
        {
            switch (id)
            {
                case 2:
                case 100:
                    // Ids 2 and 100 open only for accounts whose trimmed name starts with S; for
                    // any other account a message is shown and the current page stays.
                    if (!BaseModel.Account.Trim().StartsWith("S"))
                    {
                        XtraMessageBox.Show("抱歉！此品种暂时不开放，请选择其他品种！");
                        return;
                    }
                    break;
            }
            // isNew must be taken before FramePage below, which adds the container.
            var isNew = !dicMenu.ContainsKey(id);
            // Ids 0 and 1 and unlisted ids create no container here. Id 0 already has one from
            // FrameHome, and 1 or any unknown id reaches SetCurrent with null and shows home.
            switch (id)
            {
                case 2:
                case 3:
                    FramePage(id, "进货订单");
                    break;
                case 4:
                case 5:
                    FramePage(id, id == 4 ? "资金管理" : "提货详情");
                    break;
                case 6:
                    FramePage(id, "历史查询");
                    break;
                case 7:
                    FramePage(id, "电子交割单备案");
                    break;
                case 8:
                    FramePage(id, "流动性奖励报表");
                    break;
                case 100:
                    FramePage(id, "电子交割单");
                    break;
            }
            // A new container gets its content page (pages 3 and 5 load themselves below the title).
            if (isNew && dicMenu.ContainsKey(id))
            {
                var next = GetNextPage(id);
                if (id != 3 && id != 5)
                    dicMenu[id].Content = next;
            }

            if (id == 100 || id == 7)
            {
                // Ids 100 and 7 are also registered as business actions, cast directly to
                // BusinessID.
                ClientInfoManger.AddActions((BusinessID)id);
            }

            // For an id inside the button range the highlight tag comes from that button's tag,
            // otherwise from the id itself; for example, id 4 uses btns[4].Tag, while id 8 with
            // eight buttons uses 8.
            var changePage = id < btns.Length ? btns[id].Tag : id;
            SetCurrent(dicMenu.ContainsKey(id) ? dicMenu[id] : null);
            // Id 100 has no menu slot of its own (index 8 is past the eight buttons, so only the
            // previous highlight is reset). Every other id uses the button at the index equal to the id.
            ColorMenu((id == 100 ? 8 : id), int.Parse(changePage.ToString()));

        }

        #endregion 快捷跳转按钮

        #region 操作按钮

        private void Btn_Buy_Click(object sender, RoutedEventArgs e)
        {//买入
            FocusCurPage(true);
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {//撤单
            // Cancel ends on page 2. From any other page it first resets cancel actions and
            // recolours button 2, opens page 2 if it does not exist yet, then triggers cancel on that
            // page's content.
            int currentId = (int)curPage.Tag;
            // The local currentId shadows the field; on page 2 the merged region handles cancel
            // directly.
            if (currentId == 2)
            {
                var vm = (curPage.Content as IMergeTradeRegion);
                vm.BtnCanCelClicked(null, null);
            }
            else
            {
                ClientInfoManger.ClearModuleActions(BusinessID.CANCEL);
                ColorMenu(2, 2);
                if (!dicMenu.ContainsKey(2))
                    ClickbtnFrame(2);
                // An account that may not open page 2 has been told so, and nothing is cancelled.
                if (!dicMenu.ContainsKey(2))
                    return;
                (dicMenu[2].Content as IMergeTradeRegion).BtnCanCelClicked(null, null);
            }
            // Page 2 is made current again; when it is already shown its view model is not
            // unloaded, because curPageVm equals it.
            this.SetCurrent(dicMenu[2]);
        }

        private void Btn_Sell_Click(object sender, RoutedEventArgs e)
        {//卖出出
            FocusCurPage(false);
        }

        private void Btn_Hold_Click(object sender, RoutedEventArgs e)
        {//整体持仓
            ClickbtnFrame(4);
        }

        private void Btn_Order_Click(object sender, RoutedEventArgs e)
        {
            int currentId = (int)curPage.Tag;
            // Order on page 3 goes to page 2 and on page 5 goes to page 6; from any other page it
            // does nothing.
            switch (currentId)
            {
                case 3:
                    ClickbtnFrame(2);
                    break;
                case 5:
                    ClickbtnFrame(6);
                    break;
            }
        }

        private void Btn_Deal_Click(object sender, RoutedEventArgs e)
        {
            ClickbtnFrame(5);
        }

        private void UnLock()
        {
            this.IsEnabled = true;
        }

        public void UnLockTrade()
        {
            // Runs only while locked.
            if (!isLocked)
                return;
            SwitchContainer.IsCloseLoginUnLock = true;
            var sw = new SwitchContainer();
            sw.AddTradePage(EnumState.Locked);
            // When the current page switch does not close partial interfaces, ForcePlayBackTrade
            // decides which callback runs. isLocked is cleared only in the first callback, so
            // after the second one or the else branch the control is enabled but still marked
            // locked.
            if (!ComLayoutPageSwitch.GetInstance().GetCurPageSwitch().IsClosePartialInterface)
            {
                sw.ForcePlayBackTrade(EnumState.Common,
                    () =>
                    {
                        // The first callback logs out, clears the lock flag, restores the action
                        // buttons and account text, then reloads and refreshes the page.
                        ExchangeTradeClient.GetInstance().ExchOrFundLogout();
                        isLocked = false;
                        this.UpdataUI();
                        this.LoadUc();
                        this.RefreshCurrentCtrl();
                    }, () =>
                    {
                        sw.RevertTradePage(EnumState.Locked);
                        this.IsEnabled = true;
                        this.StopSendT2();
                    });
            }
            else
            {
                this.IsEnabled = true;
                this.StopSendT2();
            }
        }

        public void Lock(string msg)
        {
            // A second Lock while locked does nothing, so the lock control is pushed only once.
            if (isLocked)
                return;
            isLocked = true;
            // Input is disabled at once; the rest runs later through MessageOrder.
            this.IsEnabled = false;
            MessageOrder.GetInstance().PushByTask(() =>
            {
                Action a = () =>
                {
                    // The current page is unloaded and the lock control is navigated to through
                    // DoDelegateAction.
                    this.UnLoadUc();
                    ComLayoutPageSwitch.GetInstance().GetCurPageSwitch().AddNavigatePage<ILockUc>(ctrlLock);
                };
                this.DoDelegateAction(a);
                this.StopSendT2();
                // T2 closing is called on the SPOT connection when either the SPOT or the Futures
                // connection exists.
                if (ExchangeTradeClient.GetInstance().GetConnection(enumExchType.SPOT) != null || ExchangeTradeClient.GetInstance().GetConnection(enumExchType.Futures) != null)
                {
                    AppTrace.GetInstance().Debug("平仓T2");
                    ExchangeTradeClient.GetInstance().GetConnection(enumExchType.SPOT).ClosingT2();
                    AppTrace.GetInstance().Debug("平仓T2成功");
                }
                isLocked = true;
            });
        }

        public void RefreshCur()
        {
            ctrlLock.RefreshAccountPassword();
        }


        /*
         * 上箭头
         * */
        private void Btn_UP_Click(object sender, RoutedEventArgs e)
        {
            menu.Focus();
            // Scrolls up 35 units, or to the top when the offset is 20 or less. The offset is
            // truncated to int first, so 100 becomes 65 and 15 becomes 0.
            int index = ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).VerticalOffset > 20 ? (int)((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).VerticalOffset - 35 : 0;
            ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).ScrollToVerticalOffset(index);
        }


        private void Btn_Down_Click(object sender, RoutedEventArgs e)
        {
            menu.Focus();
            // Scrolls down 35 units per click.
            double index = ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).VerticalOffset + 35;
            ((ScrollViewer)menu.Template.FindName("ScrollViewer", menu)).ScrollToVerticalOffset(index);
        }
        #endregion 操作按钮
        #region 自定义界面跳转
        //用户界面大小状态调整
        public COM.Layout.LayoutOperation.TrendState GetTradeState()
        {
            return sizeState;
        }

        public void SetTradeState(COM.Layout.LayoutOperation.TrendState state)
        {
            sizeState = state;
        }

        /// <summary>
        /// 获取当前插件的id
        /// </summary>
        /// <returns></returns>
        public int GetPluginID()
        {
            // This plugin always reports id 0.
            return 0;
        }
        #endregion 自定义界面跳转

        public void RefrshLockInfo(int type)
        {
            // The lock-out type is ignored; the lock control's account password is refreshed.
            RefreshCur();
        }

        /// <summary>
        /// 按id创建界面容器
        /// </summary>
        /// <param name="id">目标界面id</param>
        private void FramePage(int id, string info)
        {
            // A container is created once per id, so later calls with the same id keep the first
            // title.
            if (!dicMenu.ContainsKey(id))
            {
                Page page = new Page();
                // The tag holds the id as a boxed int, which the (int)page.Tag casts in this class
                // depend on.
                page.Tag = id;
                page.Content = new Grid();
                DockPanel dockPanel = new DockPanel()
                {
                    LastChildFill = true,
                    Margin = new Thickness(0, 0, 0, 10),
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch
                };
                HsLabel txtTitle = new HsLabel()
                {
                    Content = info,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                };

                dockPanel.Children.Add(txtTitle);
                // After FramePage the page content is a Grid with the title in row 0; callers
                // either add content below it or replace the whole grid.
                Grid.SetRow(dockPanel, 0);
                ((Grid)page.Content).Children.Add(dockPanel);
                dicMenu.Add(id, page);
            }
        }

        private void SetCurrent(Page page)
        {
            // A null page, as ClickbtnFrame passes for an id without a container, falls back to
            // home.
            if (page == null)
                page = dicMenu[0];

            var bitmaps = ResClone.CloneStatic("HS_AReourceDictionarySpot.xaml");
            frmSpotSaleContent.Content = page;

            // With no menu buttons the frame switches, but no page is loaded or recorded.
            if (btns == null) return;
            // Every menu button is shown, then the switch below hides some per page. Home hides
            // buttons 2, 6 and 7 plus deal, order and export; id 8 hides those three buttons and
            // every action button but export; other ids hide export. When called from
            // ClickbtnFrame, ColorMenu runs afterwards and its ColorBtn call can set the action
            // buttons again.
            foreach (var item in btns)
            {
                item.Visibility = Visibility.Visible;
            }
            var pageVm = page.Content as ITradeFunc;


            switch ((int)page.Tag)
            {
                case 0:
                    btns[2].Visibility = Visibility.Hidden;
                    btns[6].Visibility = Visibility.Hidden;
                    btns[7].Visibility = Visibility.Hidden;
                    btnDeal.Visibility = Visibility.Hidden;
                    btnOrder.Visibility = Visibility.Hidden;
                    btnExort.Visibility = Visibility.Hidden;
                    break;
                case 8:
                    btnDeal.Visibility = Visibility.Hidden;
                    btnOrder.Visibility = Visibility.Hidden;
                    btnBuy.Visibility = Visibility.Hidden;
                    btnSell.Visibility = Visibility.Hidden;
                    btnHold.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btns[2].Visibility = Visibility.Hidden;
                    btns[6].Visibility = Visibility.Hidden;
                    btns[7].Visibility = Visibility.Hidden;
                    break;
                default:
                    btnExort.Visibility = Visibility.Hidden;
                    break;
            }
            if (page != null)
            {
                // The new page is loaded before the previous one is unloaded.
                this.LoadTradePage(pageVm);
                currentId = (int)page.Tag;
                if (curPage != null)
                {
                    //字体高亮显示，并修改当前状态
                    var tag = (int)curPage.Tag;
                    // curPage is still the previous page here, so ColorMenu with -1 only restores
                    // its highlighted button; when the previous page was 100 or 7 that reset is
                    // skipped.
                    if (tag != 100 && tag != 7)
                        ColorMenu(-1, tag);
                }
                //保存菜单隐藏控件内容至 隐藏菜单容器DataGridContainer（后进先出）
                // The page already shown stays loaded when it is chosen again.
                if (curPageVm != pageVm)
                    this.UnLoadTradePage(curPageVm);
                // From here curPage and curPageVm describe the shown page, which UnLoadUc, LoadUc
                // and RefreshCurrentCtrl act on.
                curPage = page;
                curPageVm = pageVm;
                if (isFirstTime)
                {
                    isFirstTime = false;
                }
            }
        }
    }
    #endregion
}
