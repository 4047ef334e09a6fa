/*
 * Shows a trading screen whose menu, button strip and shortcut handlers each pick a menu id.
 * GetNextPage turns that id into a Page: some ids build a new page on every call, some return
 * pages held by the spot-sale view model, and some return the page already shown. FramePage and
 * SetCurrent place the page in frmSpotSaleContent and make its view model current on both this
 * control and the main view model. SetMainVm must supply the main view model before Loaded runs,
 * because Loaded reads it to build the lock overlay, the button array, the shortcut texts, the
 * scroll arrows and an account-change handler that asks for a menu refresh. Lock and UnLockTrade
 * add or remove the lock overlay and detach or reattach events on a buy view model. The remaining
 * handlers export page data on a pool thread, resize the control through caller-supplied actions,
 * and build an account list for multi-account login.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Media;
using COM.Layout;
using COM.Model;
using DB.Database;
using PRIVIRIO.Controls.ViewModel;
using Privirio.SpotSale.CtrlContent;
using TORREBEX.WPF.Controls;
using IntPtr = System.IntPtr;
using COM.Interface;

namespace PRIVIRIO.Controls.View
{
    public partial class TradeMain : UserControl, COM.Model.ITradePartFunc
    {
        LayoutOperation.TrendState sizeState = LayoutOperation.TrendState.Normal;
        ScrollViewer scrollMenu;                //菜单页滚动窗体
        CtrlTradeLock ctrlLock;                 //锁定控制页
        bool isLocked = false;                  //是否被锁定
        HsButton[] btns;                        //按钮组区域按钮
        /// <summary>
        /// Called by Btn_MaxOrReturn_Click without a null check, so it must be assigned before that
        /// button can be clicked.
        /// </summary>
        public Action Mintrade;
        /// <summary>
        /// Called by Btn_Min_Click without a null check, so it must be assigned before that button
        /// can be clicked.
        /// </summary>
        public Action MaxTrade;
        /// <summary>
        /// Menu id of the page now framed. FramePage compares it to skip reloading the same page,
        /// and RefreshCurrentCtrl passes it to RefreshMenuItemSource.
        /// </summary>
        int currentId = 0;                      //上行操作区当前页面类型
        /// <summary>
        /// Starts true and is flipped by Btn_MaxOrReturn_Click. ColorBtn reads it to pick which
        /// brushes to restore, and RefreshFive reads it as a gate.
        /// </summary>
        bool isMax = true;                      //判断是否为最大化状态
        TradeMainViewModelBase vmTradeMain;
        /// <summary>
        /// Set to true by SetMainVm and RefreshCurrentCtrl, and set back to false whenever
        /// SetCurrent switches pages.
        /// </summary>
        bool isVmChange = false;                //判断是否属性改变导致更新界面
        /// <summary>
        /// SetCurrent keeps this and curPageVm in step. GetNextPage returns it for Deal, Order and
        /// CFO, and the export, refresh and RefreshCur paths all act on it.
        /// </summary>
        Page curPage = null;                    //当前界面
        ITradeFunc curPageVm = null;            //当前界面对应的vm
        /// <summary>
        /// Menu button last located by ColorMenu. When another button is chosen, its brushes are
        /// written back from brushBackground and brushForeground.
        /// </summary>
        ButtonBase preBtn = null;               //被选中上行按钮
        SolidColorBrush brushBackground = null; //按钮背景颜色
        SolidColorBrush brushForeground = null; //按钮选中框线颜色
        HsButton preFuncBtn = null;               //被选中功能按钮
        SolidColorBrush funcBtnBackground = null;         //功能按钮背景颜色
        SolidColorBrush funcBtnForeground = null;        //功能按钮选中框线颜色
        /// <summary>
        /// Invoked only when set. Btn_GetMore_Click passes it the combined account string it
        /// builds.
        /// </summary>
        public ManyAccountLoginDelegate ManyAccountLogin;   //多账户登录
        /// <summary>
        /// Invoked only when set. Both the combo selection change and the text click pass it the
        /// selected item as LoginInfo, or null when the item is some other type.
        /// </summary>
        public ManyAccountLoginBtnDelegate ManyAccountLoginBtn;

        /// <summary>
        /// Only builds the XAML tree. SetMainVm must still be called before Loaded, because Loaded
        /// dereferences vmTradeMain.
        /// </summary>
        public TradeMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// May be called before or after Loaded. The lock control exists only after Loaded, so the
        /// null test decides whether the lock view model is handed over here or later in Loaded.
        /// </summary>
        public void SetMainVm(TradeMainViewModelBase vm)
        {
            this.vmTradeMain = vm;
            //设置锁定功能(默认是解锁的)
            if (ctrlLock != null)
                ctrlLock.SetVm(vm.LockVm);
            isVmChange = true;
            // The combo and LoadMenu's menu both bind to the same cmbItemSource collection.
            this.cmbAccounts.ItemsSource = vm.cmbItemSource;
        }
        #region 刷新帐号信息;
        /// <summary>
        /// Selects the current account's info object in the combo. Any path that reaches it needs
        /// vmTradeMain to be set.
        /// </summary>
        void refreshAccountInfo()
        {
            cmbAccounts.SelectedItem = vmTradeMain.curAccount.info;
        }
        #endregion
        #region 界面大小修改

        /// <summary>
        /// 资金和操作区变大缩小
        /// </summary>
        /// <param name="obj"></param>
        private void SizeChange(bool obj)
        {
            
        }
        #endregion
        #region 菜单按钮区
        /// <summary>
        /// 功能按钮
        /// 功能区按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Menu_Click(object sender, RoutedEventArgs e)
        {
            // The menu button's Tag must hold the numeric menu id. A non-Button sender or a
            // non-numeric Tag throws here.
            int id = Convert.ToInt32((sender as Button).Tag.ToString());
            FramePage(id);
        }
        //强制时执行此方法
        public void RefreshCurrentCtrl()
        {
            // The account-change handler in Loaded calls this method, so account switches and the
            // listed property changes rebuild the menu for the same id.
            this.isVmChange = true;     //刷新当前结点的FramePage控件;
            this.vmTradeMain.RefreshMenuItemSource(this.currentId);
        }
        //获取当前菜单项
        private Page GetNextPage(int id)
        {
            // Deal, Order and CFO return curPage, so choosing them keeps whatever page is framed,
            // and a null page makes FramePage show its error box. Every case that casts
            // vmTradeMain to SpotSaleViewModel requires the main view model to be of that type.
            // Any id without a case returns null.
            switch (id)
            {
                case (int)MenuName.Deal:
                    return curPage;
                case (int)MenuName.Order:
                    return curPage;
                case (int)MenuName.Account:
                    // Account, Cancel, Exchange, Hold, Rank, Refuse, Reverse, Reg and Bank build a
                    // new page object on every call, while Save, Countersign, Risk, Pbsl and
                    // support reuse pages held on the view model.
                    return new PageAccount((vmTradeMain as ViewModel.SpotSaleViewModel).curT2Account);
                case (int)MenuName.Cancel:
                    return new PageCancel(vmTradeMain.curAccount);
                case (int)MenuName.CFO:
                    return curPage;
                case (int)MenuName.Exchange:
                    return new PageExchage(vmTradeMain as SpotSaleViewModel);
                case (int)MenuName.Hold:
                    return new PageHold(vmTradeMain.curAccount);
                case (int)MenuName.Question:
                    // SelectedValuePath is set to AccountID in Loaded, so this passes the selected
                    // account id. Convert.ToString turns a null selection into an empty string.
                    return (vmTradeMain as SpotSaleViewModel).GetPageQuestion(Convert.ToString(this.cmbAccounts.SelectedValue));
                case (int)MenuName.Rank:
                    return new PageRank((vmTradeMain as SpotSaleViewModel).curT2Account);
                case (int)MenuName.Refuse:
                    return (new PageRefuse((vmTradeMain as SpotSaleViewModel).pageOrder));
                case (int)MenuName.Reverse:
                    return (new PageOvertman((vmTradeMain as SpotSaleViewModel).pageOrder));
                case (int)MenuName.Reg:
                    // The registration page is built fresh and given the question-bank view model
                    // before it is returned.
                    var reg = new PageReg();
                    SpotSaleViewModel tmp = (this.vmTradeMain as SpotSaleViewModel);
                    reg.SetPageVm(tmp.vmQuestionBank);
                    return reg;
                case (int)MenuName.Save:
                    return (vmTradeMain as SpotSaleViewModel).pageData;
                case (int)MenuName.Inherit:
                    return (vmTradeMain as SpotSaleViewModel).GetInherit(Convert.ToString(this.cmbAccounts.SelectedValue));
                case (int)MenuName.Countersign:
                    return (vmTradeMain as SpotSaleViewModel).pageCountersign;
                case (int)MenuName.Risk:
                    return (vmTradeMain as SpotSaleViewModel).pageRisk;
                case (int)MenuName.Pbsl:
                    return (vmTradeMain as SpotSaleViewModel).pagePubSale;
                case (int)MenuName.support:
                    return (vmTradeMain as SpotSaleViewModel).pageHelp;
                case (int)MenuName.Bank:
                    return new PageBank(vmTradeMain as SpotSaleViewModel);
                default:
                    return null;
            }
        }
        //界面框架不发送
        public void FramePage(int id)
        {
            // Shared entry point for menu clicks, the action buttons and ClickbtnFrame.
            Page p = GetNextPage(id);
            if (p == null)
            {
                MessageBox.Show(string.Format("ID为{0}菜单未设置Page界面", id.ToString()), "错误提示");
                return;
            }
            // Reloads only when the id changed, the page's view model differs from the current
            // one, or no view model is current. For example, clicking Deal again while Deal is
            // shown returns the same curPage with the same view model, so only ColorMenu runs.
            if (this.currentId != id || this.vmTradeMain.curPageVm != (p as IPage).GetPageViewModel() || this.vmTradeMain.curPageVm == null)
            {
                //获取当前菜单项的界面窗体，然后加入到这里的界面框架中进行展示;
                if (p is IPage)
                {
                    // The view model becomes current and gets its TradeMain back-reference before
                    // SetCurrent, which loads the page and sets both again.
                    this.vmTradeMain.curPageVm = (p as IPage).GetPageViewModel();
                    this.vmTradeMain.curPageVm.TradeMain = this;
                }                
                this.currentId = id;                        //修改当前页面的id;
                SetCurrent(p);
            }
            // The first menu container is treated as a nested ItemsControl, and the menu id is
            // used directly as the index of a button inside it.
            ColorMenu(0, id);
        }

        //界面框架发送界面信息
        private void FramePage(int id, string info)
        {
            // Same flow as the public overload, plus an optional instrument code. Unlike that
            // overload, it frames the page through LoadTradePage rather than SetCurrent, so the
            // curPage and curPageVm fields keep their old values.
            Page page = GetNextPage(id);
            if (page == null)
            {
                MessageBox.Show(string.Format("ID为{0}菜单未设置Page界面", id.ToString()), "错误提示");
                return;
            }
            if (this.currentId != id || this.vmTradeMain.curPageVm != (page as IPage).GetPageViewModel() || this.vmTradeMain.curPageVm == null)
            {
                // Any info that is not exactly six characters, such as "" or a five-character
                // value, takes the plain switch without a preset code.
                if (String.IsNullOrEmpty(info) || info.Length != 6)
                {
                    if (page is IPage)
                    {
                        this.vmTradeMain.curPageVm = (page as IPage).GetPageViewModel();
                        this.vmTradeMain.curPageVm.TradeMain = this;
                    }
                    this.currentId = id;
                }
                else
                {
                    // With a six-character code, only an order page is preset. Any other page type
                    // returns without switching or recoloring.
                    if (page is SpotSalePageOrder)
                    {
                        SpotSalePageOrder so = page as SpotSalePageOrder;
                        (so.DataContext as SpotSalePageViewModelOrder).CurrentCode = info;
                        // CurrentCodeInfo is read only after CurrentCode has been assigned. The
                        // direction comes from its BuyOrSale value through ShortNameMap, the
                        // holder type is the first entry whose CodeType matches, and the stock
                        // holder comes from the code's first character.
                        int buyOrSell = (so.DataContext as SpotSalePageViewModelOrder).CurrentCodeInfo.BuyOrSale;
                        (so.DataContext as SpotSalePageViewModelOrder).Direction = ShortNameMap.ShortNameMap.MapType(buyOrSell, 0);
                        (so.DataContext as SpotSalePageViewModelOrder).CurPageHolderTypeVM.SelectedHolderType = (so.DataContext as SpotSalePageViewModelOrder).BelongHolderType.FirstOrDefault<WrapHolderType>(delegate(WrapHolderType x) { return x.CodeType == (so.DataContext as SpotSalePageViewModelOrder).CurrentCodeInfo.HolderType; });
                        ((so.DataContext as SpotSalePageViewModelOrder).CurPageHolderTypeVM as SpotSalePageViewModelUserHolder).StockHolder = SpotSaleCodeTable.GetHolderFromType(info.Substring(0, 1));
                        (so.DataContext as SpotSalePageViewModelOrder).DisplayPrice = SpotSaleCodeTable.GetInfo(info).Type == 2 ? 
                            SpotSaleCodeTable.currentCode["Price1"] : SpotSaleCodeTable.currentCode["Price3"];
                        (so.DataContext as SpotSalePageViewModelOrder).InPrice = (so.DataContext as SpotSalePageViewModelOrder).DisplayPrice;
                        (so.DataContext as SpotSalePageViewModelOrder).FlushData();
                        // The order page's DataContext becomes the current view model and gets
                        // this control as its TradeMain.
                        this.vmTradeMain.curPageVm = (so.DataContext) as ITradeFunc;
                        this.vmTradeMain.curPageVm.TradeMain = this;
                        this.currentId = id;
                    }
                    else
                    {
                        return;
                    }
                }
                LoadTradePage(page);
            }
            ColorMenu(0, id);
        }
        /// <summary>
        /// 解决快捷键的情况
        /// </summary>
        /// <param name="key"></param>
        //外部修改，聚焦界面的情况
        public void ExeShortKey(Key key)
        {
            if (this.vmTradeMain.curPageVm == null)
                return;
        }

        /// <summary>
        /// 菜单页变色
        /// 根据菜单的id对应按钮排序，确定按钮的位置
        /// </summary>
        /// <param name="index"></param>
        private void ColorMenu(int index, int tag)
        {
            // Quits quietly when the container has not been generated yet or tag is out of range.
            // For example, with 5 inner items, a tag of 5 returns here.
            ItemsControl ic = this.menu.ItemContainerGenerator.ContainerFromIndex(index) as ItemsControl;
            if (ic == null || ic.Items.Count <= tag)
            {
                return;
            }
            ContentPresenter cp = ic.ItemContainerGenerator.ContainerFromIndex(tag) as ContentPresenter;
            if (cp == null)
            {
                return;
            }
            // Finds the element named btn inside the item's data template.
            HsButton btn = cp.ContentTemplate.FindName("btn", cp) as HsButton;
            // Writes the stored brushes back to the previously remembered button, then remembers
            // the new one.
            if (preBtn != null)
            {
                preBtn.Background = brushBackground;
                preBtn.Foreground = brushForeground;
            }
            preBtn = btn;
        }
        #endregion
        #region 主体部分，根据行情属性，对主交易界面进行刷新
        /// <summary>
        /// 切换当前界面
        /// </summary>
        /// <param name="page"></param>
        private void SetCurrent(Page page)
        {
            // A buy view model that is being replaced first gets RemoveEvent, so its handlers are
            // detached before the new page loads.
            if (curPageVm != null && (curPageVm is SpotSaleViewModelUserBuy))
                (curPageVm as SpotSaleViewModelUserBuy).RemoveEvent();
            this.isVmChange = false;
            curPage = page;
            // SetCurrent(null) clears curPage and curPageVm without loading anything, which
            // RefreshCur relies on.
            curPageVm = page == null ? null : (page as IPage).GetPageViewModel();
            // When the page has no view model, the frame content and vmTradeMain.curPageVm are
            // left unchanged.
            if (curPageVm != null)//页面不等于空
            {
                LoadTradePage(page);
                if (this.vmTradeMain != null)
                    this.vmTradeMain.curPageVm = curPageVm;
            }
        }

        /// <summary>
        /// Puts the page into the frame first, then runs its view model's OnLoad and sets its
        /// TradeMain back-reference.
        /// </summary>
        private void LoadTradePage(Page page)
        {
            this.frmSpotSaleContent.Content = page;
            if (page is IPage)
                LoadTradePage((page as IPage).GetPageViewModel());
        }
        private void LoadTradePage(ITradeFunc pageVm)
        {
            if (pageVm != null)
            {
                pageVm.OnLoad();
                pageVm.TradeMain = this;
            }
        } 
        /// <summary>
        /// Mirrors LoadTradePage by calling OnUnload on the page's view model, and skips pages or
        /// view models that are null.
        /// </summary>
        private void UnLoadTradePage(Page page)
        {
            if (page is IPage)
                UnLoadTradePage((page as IPage).GetPageViewModel());
        }
        private void UnLoadTradePage(ITradeFunc pageVm)
        {
            if (pageVm != null)
                pageVm.OnUnload();
        }
        /// <summary>
        /// 上下行颜色
        /// </summary>
        /// <param name="tag"></param>
        private void ColorBtn(string tag)
        {
            // First throws InvalidOperationException when no button's Tag matches, and btns exists
            // only after Loaded. Tags are compared as strings.
            var col = btns.First<HsButton>(x => { return x.Tag.ToString() == tag; });
            // Both branches give the chosen button the swapped pair of brushForeground as
            // background and brushBackground as foreground. They differ only in what the previous
            // button gets back: the function-button brushes when maximized and the menu brushes
            // otherwise. Choosing the already selected button returns early in both branches.
            if (isMax)
            {
                if (col == preFuncBtn)
                    return;
                if (preFuncBtn != null)
                {
                    preFuncBtn.Background = funcBtnBackground;
                    preFuncBtn.Foreground = funcBtnForeground;
                }
                preFuncBtn = col;
                preFuncBtn.Background = brushForeground;
                preFuncBtn.Foreground = brushBackground;
            }
            else
            {
                if (col == preFuncBtn)
                    return;
                if (preFuncBtn != null)
                {
                    preFuncBtn.Background = brushBackground;
                    preFuncBtn.Foreground = brushForeground;
                }
                preFuncBtn = col;
                preFuncBtn.Background = brushForeground;
                preFuncBtn.Foreground = brushBackground;
            }
        }
        #endregion
        /// <summary>
        /// 缩小，放大按钮被点击
        /// 放大，缩小界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_MaxOrReturn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the state, relabels the sender for the new state, and calls Mintrade
            // whichever state results. The sender must be an HsButton.
            this.isMax = !this.isMax;
            HsButton bt = sender as HsButton;
            if (isMax == true)
            {
                bt.Content = "缩小(79)";
            }
            else
            {
                bt.Content = "放大(9)";
            }
            Mintrade();
        }
        /// <summary>
        /// 卸载UC
        /// </summary>
        public void UnloadUC()
        {
        }
        /// <summary>
        /// 加载UC
        /// </summary>
        public void LoadUC()
        {
        }

        /// <summary>
        /// 隐藏界面菜单按钮按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Min_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the panel's layout space, unlike Collapsed. MaxTrade is then called
            // with no null check.
            this.dpFunc.Visibility = System.Windows.Visibility.Hidden;
            MaxTrade();
        }
        /// <summary>
        /// 参数设置界面（管理员权限）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Set_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal settings dialog owned by the host window. Shortcut texts are reloaded
            // only when the dialog returns true; false or null leaves them unchanged.
            SpotSaleSettingWindow ssw = new SpotSaleSettingWindow();
            ssw.Owner = Window.GetWindow(this);
            bool? result = ssw.ShowDialog();
            if (result == true)
            {
                UpdateKey();
            }
        }

        #region 更新功能快捷键
        /// <summary>
        /// Re-frames the same page. The null step detaches a buy view model's events and clears the
        /// fields, and the second step puts the page back and runs OnLoad again.
        /// </summary>
        public void RefreshCur()
        {
            if (this.curPage != null)
            {
                Page p = curPage;
                SetCurrent(null);
                SetCurrent(p);
            }
        }
        /// <summary>
        /// 更改快捷按钮
        /// </summary>
        private void UpdateKey()
        {
            // Each of the six configured shortcut strings fills a pair of slots, with the modifier
            // at the even index and the key at the odd one. For example, "BuyKey" fills slots 6
            // and 7.
            Key[] keys = new Key[12];

            keys[0] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["TradeCodeShortKey"] as string);
            keys[1] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["TradeCodeShortKey"] as string);
            keys[2] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["TradeCodeShortKey2"] as string);
            keys[3] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["TradeCodeShortKey2"] as string);
            keys[4] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["ColseKey"] as string);
            keys[5] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["ColseKey"] as string);
            keys[6] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["BuyKey"] as string);
            keys[7] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["BuyKey"] as string);
            keys[8] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["SaleKey"] as string);
            keys[9] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["SaleKey"] as string);
            keys[10] = ShortKeyConvertType.GetModifier(SpotSaleCodeTable.funcAttr["OrderKey"] as string);
            keys[11] = ShortKeyConvertType.KeyFromString(SpotSaleCodeTable.funcAttr["OrderKey"] as string);

            // Slots 4 to 11 are formatted as "modifier + key" display texts on SpotSaleEntrust for
            // cancel, buy, sale and order.
            Privirio.SpotSale.T2.SpotSaleEntrust.CancelKey = ShortKeyConvertType.ModifierKeysExchange2(keys[4]) + " + " + ShortKeyConvertType.ModifierKeysExchange1(keys[5]);
            Privirio.SpotSale.T2.SpotSaleEntrust.BuyKey = ShortKeyConvertType.ModifierKeysExchange2(keys[6]) + " + " + ShortKeyConvertType.ModifierKeysExchange1(keys[7]);
            Privirio.SpotSale.T2.SpotSaleEntrust.SaleKey = ShortKeyConvertType.ModifierKeysExchange2(keys[8]) + " + " + ShortKeyConvertType.ModifierKeysExchange1(keys[9]);
            Privirio.SpotSale.T2.SpotSaleEntrust.OrderKey = ShortKeyConvertType.ModifierKeysExchange2(keys[10]) + " + " + ShortKeyConvertType.ModifierKeysExchange1(keys[11]);
        }

        #endregion
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Export_Click(object sender, RoutedEventArgs e)
        {
            //导出Excel错误;
            if (!(this.curPage is IExport2File))
                return;
            //释放出来;
            IExport2File exporter = this.curPage as IExport2File;
            //导出页面中无数据项;
            if (exporter.DataTable.Count <= 0)
            {
                // Export needs the current page to implement IExport2File and to have at least one
                // data row.
                MessageBox.Show("当前页面无数据导出！", "提示");
                return;
            }
            //弹出保存文件框，选择路径;
            string path = ExportExcel.ChooseFold();
            // An empty or null path from the folder chooser stops the export after a message.
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("请选择正确的导出路径！", "提示");
                return;
            }
            // Opens the wait dialog, and its delegate starts the export. AsyncExprotExcel later
            // closes that dialog.
            Gui.DesktopClass.IWin.OpenWait(this.GetMainWindow(), "提示", "数据导出中.....", 30, delegate()
            {
                AsyncExprotExcel(exporter, path);
            });
        }

        /// <summary>
        /// 异步导出数据到Excel
        /// </summary>
        /// <param name="exporter"></param>
        /// <param name="path"></param>
        private void AsyncExprotExcel(IExport2File exporter, String path)
        {
            // Runs ExportData on a pool thread so the UI thread is not blocked while the file is
            // written.
            ThreadPool.QueueUserWorkItem(delegate(object obj)
            {
                string result = FileExportByXMLAndXSLT.ExportData(exporter, path) ? "数据导出成功" : "数据导出失败";

                // WPF windows can be touched only on their dispatcher thread, so closing the wait
                // dialog and showing the result both go through Invoke.
                this.Dispatcher.Invoke((Action)delegate
                {
                    Gui.DesktopClass.IWin.CloseWait();
                    Gui.DesktopClass.IWin.OpenAlert(this.GetMainWindow(), "提示", result);
                });
            });
        }
        #region 按钮组功能区
        /// <summary>
        /// Public route for callers outside this control to frame a page by menu id.
        /// </summary>
        public void ClickbtnFrame(int id)
        {
            FramePage(id);
        }
        /// <summary>
        /// 买入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_BuyHang_Click(object sender, RoutedEventArgs e)
        {
            // Buy, sell, deal and both direct-trade buttons all frame the Deal id. No direction is
            // passed from these handlers.
            FramePage((int)MenuName.Deal);
        }
        /// <summary>
        /// 卖出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_SellHang_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Deal);
        }
        /// <summary>
        /// 转入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_BuyPick_Click(object sender, RoutedEventArgs e)
        {
            // Both transfer buttons frame the same Exchange id.
            FramePage((int)MenuName.Exchange);
        }
        /// <summary>
        /// 转出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_SellPick_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Exchange);
        }
        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Cancel);
        }
        /// <summary>
        /// 持仓
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Hold_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Hold);
        }
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Order_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Order);
        }
        /// <summary>
        /// 成交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Deal_Click(object sender, RoutedEventArgs e)
        {
            FramePage((int)MenuName.Deal);
        }
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Also reached by F5 through UserControl_PreviewKeyDown.
            if (curPageVm != null)
                (curPageVm as ITradeFunc).Refresh();
        }
        /// <summary>
        /// When maximized, with the current page name not containing "PageDeal" and the code
        /// editable, this stores a new id without framing any page. The next FramePage compares
        /// against that stored id.
        /// </summary>
        public void RefreshFive()
        {
            FuncAttrVM src = SpotSaleCodeTable.funcAttr;
            if (isMax && src.CurrentPage.PageName.IndexOf("PageDeal") < 0 && src.ExCodeCanEditable)
            {
                currentId = 8;
            }
        }
        #endregion
        /// <summary>
        /// 加载用户菜单（可以根据配置文件实现动态菜单的生成）
        /// </summary>
        public void LoadMenu()
        {
            // Binds the menu to the same collection as the account combo, so vmTradeMain must
            // already be set.
            this.menu.ItemsSource = vmTradeMain.cmbItemSource;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The lock control is created only here, so Lock and UnLockTrade need Loaded to have
            // run first; a view model set earlier is handed to it here. Loaded itself reads
            // vmTradeMain.curAccount, so a view model must already be present.
            ctrlLock = new CtrlTradeLock();
            // The overlay gets a back-reference to this control.
            ctrlLock.TradeMain = this;
            ctrlLock.Text = "行情锁定";
            ctrlLock.Margin = new Thickness(5);
            ctrlLock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            if (this.vmTradeMain != null)
                ctrlLock.SetVm(this.vmTradeMain.LockVm);
            // ColorBtn searches this array by Tag, so buttons that are not listed here cannot be
            // highlighted.
            btns = new HsButton[] { btnBuyHang, btnSellHang, btnBuyPick, btnSellPick, btnCancel, btnHold, btnOrder, btnDeal, btnDBuy, btnDSell, btnMaxOrReturn, btnRefresh, btnSet, btnExort};
            // This static session check answers false while the screen is locked and true
            // otherwise.
            SpotSaleViewModelBase.SessionEvent += new Func<bool>(delegate() {
                if (isLocked == true) return false;
                else return true;
            });
            //加载快捷按钮
            UpdateKey();
            // Must run after the template has been applied, which has happened by the time Loaded
            // fires, because it walks up from upScroll to the ScrollViewer.
            InitScorllMenu();
            // Makes SelectedValue return the AccountID, which the handler below and GetNextPage
            // rely on.
            this.cmbAccounts.SelectedValuePath = "AccountID";
            // When the changed account differs from the combo's selection, the combo follows it
            // and the menu is rebuilt. For the same account, only the listed property names
            // trigger a rebuild; an empty name, which by convention means all properties changed,
            // also counts. Any other name only reselects the account info.
            this.vmTradeMain.curAccount.PropertyChanged += delegate(object sender1, PropertyChangedEventArgs e1)
            {
                if ((sender1 as IT2Account).AccountID != Convert.ToString(this.cmbAccounts.SelectedValue))
                {
                    this.cmbAccounts.SelectedValue = (sender1 as IT2Account).AccountID;
                    this.cmbAccounts.SelectedValuePath = "AccountID";
                    refreshAccountInfo();
                    this.RefreshCurrentCtrl();
                }
                else
                {
                    refreshAccountInfo();
                    switch (e1.PropertyName)
                    {
                        case "":
                        case "Asset":
                        case "AssetBalance":
                        case "PermissionType":
                        case "SH_PermissionType":
                        case "SZ_PermissionType":
                        case "TradeDate":
                        case "ReportNote":
                        case "IsRestrictedBuying":
                        case "IsManageInvestors":
                            RefreshCurrentCtrl();
                            break;
                    }
                }
            };
        }
        #region 行情锁定
        private void UnLock()
        {
            // Width 14 is the value UnLockTrade tests to tell that the overlay has already been
            // removed.
            isLocked = false;
            ctrlLock.Width = 14;
            gridRoot.Children.Remove(ctrlLock);
            // Assumes the frame holds a Page. A buy view model gets its events back when the lock
            // ends.
            if (((Page)this.frmSpotSaleContent.Content).DataContext is SpotSaleViewModelUserBuy)
                (((Page)this.frmSpotSaleContent.Content).DataContext as SpotSaleViewModelUserBuy).AddEvent();
        }
        public void Lock(string msg)
        {
            isLocked = true;
            // The overlay is sized to two thirds of the menu width; for example, a 300-wide menu
            // gives an overlay 200 wide.
            ctrlLock.Width = menu.ActualWidth / 3 * 2;
            // The Contains test keeps repeated Lock calls from inserting the overlay twice. Index
            // 1 places it after the grid's first child.
            if (!gridRoot.Children.Contains(ctrlLock))
                gridRoot.Children.Insert(1, ctrlLock);
            // An empty message is replaced with the default lock text.
            if (msg == "")
                ctrlLock.Text = "锁定期，请稍后";
            else
                ctrlLock.Text = msg;
            // The buy view model's events are detached while locked, the reverse of UnLock.
            if (((Page)this.frmSpotSaleContent.Content).DataContext is SpotSaleViewModelUserBuy)
                (((Page)this.frmSpotSaleContent.Content).DataContext as SpotSaleViewModelUserBuy).RemoveEvent();
        }
        public void UnLockTrade()
        {
            // UnLock runs only when Lock has set a width other than 14. The default text is
            // restored in both cases.
            if (ctrlLock.Width != 14)
                UnLock();
            ctrlLock.Text = "行情锁定";
        }
        #endregion
        #region 滚动菜单
        //滚动菜单初始化
        private void InitScorllMenu()
        {
            // upScroll sits inside the ScrollViewer's template, so the viewer is the templated
            // parent of upScroll's ContentPresenter. A different parent type throws here.
            scrollMenu = (upScroll.Parent as ContentPresenter).TemplatedParent as ScrollViewer;
            scrollMenu.ScrollChanged += new ScrollChangedEventHandler(MenuScrollChange);
        }

        private void MenuScrollChange(object sender, ScrollChangedEventArgs e)
        {
            // The up arrow shows whenever the offset is above zero.
            if (scrollMenu.VerticalOffset > 0)
            {
                upScroll.Visibility = Visibility.Visible;
            }
            else
            {
                upScroll.Visibility = Visibility.Hidden;
                if (scrollMenu.VerticalOffset == 0)
                {
                    downScroll.Visibility = Visibility.Visible;
                }
            }
            // The down arrow hides at the bottom or when the content is shorter than the viewport.
            // For example, with an extent of 500, a height of 200 and an offset of 300, the sum is
            // 500, so the down arrow hides and the up arrow shows.
            if (scrollMenu.VerticalOffset + scrollMenu.ActualHeight == scrollMenu.ExtentHeight)
            {
                downScroll.Visibility = Visibility.Hidden;
            }
            else
            {
                downScroll.Visibility = Visibility.Visible;
                if (scrollMenu.ExtentHeight < scrollMenu.ActualHeight)
                    downScroll.Visibility = Visibility.Hidden;
            }
        }

        private void Btn_UP_Click(object sender, RoutedEventArgs e)
        {
            // Scrolls in steps of 60 units, and ScrollViewer clamps targets that fall outside the
            // scrollable range.
            scrollMenu.ScrollToVerticalOffset(scrollMenu.VerticalOffset - 60);
        }

        private void Btn_Down_Click(object sender, RoutedEventArgs e)
        {
            scrollMenu.ScrollToVerticalOffset(scrollMenu.VerticalOffset + 60);
        }
        #endregion

        /// <summary>
        /// Always reports Maximize, whatever isMax or sizeState hold.
        /// </summary>
        public LayoutOperation.TrendState GetTradeState()
        {
            return LayoutOperation.TrendState.Maximize;
        }
        public void SetTradeState(LayoutOperation.TrendState state)
        {
        }
        public int GetPluginID()
        {
            return 0;
        }

        private void Btn_GetMore_Click(object sender, RoutedEventArgs e)
        {
            string accts = "";
            bool isOk;
            // The reply must contain '@' after its first character and end with '|'. For example,
            // "A|x@y|" gives item1 "A" and the items "x" and "y".
            string result = CommonOperator.GetMatchAccountList(vmTradeMain.curAccount.Accout, out isOk);
            if (isOk == true && result.IndexOf('@') > 0 && result.LastIndexOf('|') == result.Length - 1)
            {
                string item1 = result.Split('|')[0];
                string[] items2 = result.Split('|')[1].Split('@');
                foreach (string item2 in items2)
                {
                    string accountId = SpotSaleCodeTable.GetAccountID(item2);
                    string res = CommonOperator.GetAccountByID(accountId, out isOk);
                    // An account whose lookup fails or has no '|' is skipped, and otherwise the
                    // part after the first '|' is kept.
                    if (isOk == false || res.IndexOf('|') < 0)
                        continue;
                    res = res.Split('|')[1];
                    if (res.IndexOf('@') > 1)
                        continue;
                    accts += ";" + res;
                }
                // The kept parts are joined with ';' and the leading ';' is dropped. For example,
                // parts r1 and r2 give "A@r1;r2", and no kept parts give "A@".
                accts = item1 + "@" + (accts.Length > 0 ? accts.Substring(1) : "");
                if(ManyAccountLogin != null)
                    ManyAccountLogin(accts);
            }
        }

        private void cmbAccounts_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (ManyAccountLoginBtn != null)
            {
                ManyAccountLoginBtn(this.cmbAccounts.SelectedItem as LoginInfo);
            }
        }

        private void txtAccounts_Click(object sender, RoutedEventArgs e)
        {
            if (ManyAccountLoginBtn != null)
            {
                ManyAccountLoginBtn(this.cmbAccounts.SelectedItem as LoginInfo);
            }
        }

        private void btnDBuy_Click(object sender, RoutedEventArgs e)
        {
            // The view model may veto the switch; this button passes 1 and the sell button passes
            // 2.
            if (vmTradeMain.CanSwitchDirect(1) == false) return;
            FramePage((int)MenuName.Deal);
        }

        private void btnDSell_Click(object sender, RoutedEventArgs e)
        {
            if (vmTradeMain.CanSwitchDirect(2) == false) return;
            FramePage((int)MenuName.Deal);
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels, so F5 is caught before child controls see it. Handled is not
            // set, so children still receive the key.
            if (e.Key == Key.F5)
            {
                Btn_Refresh_Click(sender, e);
            }
        }

        public void RefreshInfo()
        {
            this.vmTradeMain.RefreshInfo();
        }

        public void RefrshLockInfo(int type)
        {
            this.vmTradeMain.RefrshLockInfo(type);
        }
    }
}
