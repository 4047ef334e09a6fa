/*
 * Runs the buy page of the continuous trading panel, which takes an order, lists holdings and
 * handles revokes from the query tabs. The constructor builds the controls and saves the button
 * brushes that RestoreTradeFocus later puts back. The holdings grid is mirrored by a summary grid:
 * its widths and vertical scroll are copied across whenever the holdings grid loads, resizes,
 * changes a column width or scrolls. Double-clicking a holding copies its code and price into the
 * order fields. Switching query tabs starts the matching query through QueryHolder. Amount buttons
 * fill the amount with a share of the quantity shown in tblkReportableQuantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Privirio.Continuous.T2;

using PRIVIRIO.Controls;
using PRIVIRIO.Controls.Dialog;
using PRIVIRIO.Controls.Dialog.Model;
using PRIVIRIO.Controls.Model;
using PRIVIRIO.Controls.View;

using Privirio.Continuous.Query;

using Privirio.Continuous.T2.Trade;

using Privirio.Continuous.VMBase;

using COM;
using COM.Model;
using COM.T2;
using COM.Interface;
using COM.XmlOperate;

using TORREBEX.WPF.Controls;

namespace Privirio.Continuous.Buy
{
    /// <summary>
    /// Interaction logic for PgBuy.xaml
    /// </summary>
    public partial class PgBuy : Page
    {
        #region 交易界面初始化
        /// <summary>
        /// Background of btnAmountAll as it was before ChangeThemeForElement ran in
        /// UpdateTradeSetting.
        /// </summary>
        private Brush btnAllBackgruoudBrush;
        /// <summary>
        /// Background of btnEntrust before theming; RestoreTradeFocus puts it back.
        /// </summary>
        private Brush btnEntrustBackgruoudBrush;
        /// <summary>
        /// Stock now being traded; the holding double-click and both refresh methods do nothing
        /// when it is null.
        /// </summary>
        private Stock curStock;
        private List<COM.Model.EntrustInfoModel> entrustList;
        /// <summary>
        /// Named controls exist only after InitializeComponent, so it must run before Init,
        /// UpdateTradeSetting and the check of rbtnbuy.
        /// </summary>
        public PgBuy(string direction)
        {
            InitializeComponent();
            Init();

            DataContext = this;

            UpdateTradeSetting();

            rbtnbuy.IsChecked = true;
        }

        /// <summary>
        /// Found in Page_Loaded by searching ancestors for a control named "btnTrans"; it stays
        /// null if none is found, so every use is null-checked.
        /// </summary>
        private HsButton btnTrans;
        private bool isGetLast;
        private HsDataGrid sumGridDataGrid;
        /// <summary>
        /// The brushes are read before ChangeThemeForElement runs, so the stored values are the
        /// ones in place before that call.
        /// </summary>
        private void UpdateTradeSetting()
        {
            // 增加大众风格设置
            btnAllBackgruoudBrush = btnAmountAll.Background;
            btnEntrustBackgruoudBrush = btnEntrust.Background;
            HsControlsUpdater.ChangeThemeForElement(btnEntrust, btnEntrust, btnAmountAll);
        }

        /// <summary>
        /// Sumgrid的Loaded事件中，计算列宽，并同步，然后绑定其宽度改变事件
        /// </summary>
        private void sumGrid_Loaded(object sender, RoutedEventArgs e) {
            // CreateDatagrid attaches this handler to dgvContinousHold.Loaded, so widths are first
            // copied once the holdings grid has laid out its columns and ActualWidth is known.
            SyncDataGridWidth();
            dgvContinousHold.ColumnWidthChanged += DgvContinousHold_ColumnWidthChanged;
        }

        /// <summary>
        /// 滚动同步 - 当一个ScrollViewer滚动时，同步另一个的位置
        /// </summary>
        private void SetupScrollViewerSync()
        {
            // 同步主页面滚动条到Sum滚动条
            mainScrollViewer.ScrollChanged += MainScrollViewer_ScrollChanged;
            
            // 同步Sum滚动条到主页面滚动条
            sumScrollViewer.ScrollChanged += SumScrollViewer_ScrollChanged;
        }

        /// <summary>
        /// dgvContinousHold 列宽改变事件 - 当用户拖拽改变列宽时，自动同步sumGrid的列宽
        /// </summary>
        private void DgvContinousHold_ColumnWidthChanged(object sender, EventArgs e) {
            SyncDataGridWidth();
        }

        /// <summary>
        /// 同步DataGrid宽度和列宽 - 先设置宽度，然后同步列宽
        /// </summary>
        private void SyncDataGridWidth()
        {
            // Any exception is swallowed, so a failed sync leaves the summary grid as it was
            // instead of breaking the event that called it.
            try
            {
                // 每次都重新计算和设置sumGrid宽度
                double totalWidth = 0;
                // The total is the sum of ActualWidth over all columns, e.g. 120 + 80 + 100 gives
                // a summary grid 300 wide.
                foreach (var col in dgvContinousHold.Columns)
                {
                    totalWidth += col.ActualWidth;
                }
                
                // 强制设置sumGrid宽度（无论宽度是否相同）
                sumGridDataGrid.Width = totalWidth;
                
                // 列宽同步
                SyncColumnWidths();
            }
            catch { }
        }

        /// <summary>
        /// 同步两个DataGrid的列宽
        /// </summary>
        private void SyncColumnWidths()
        {
            // Columns are paired by index, so this only gives matching widths when both grids hold
            // the same columns in the same order.
            try
            {
                // 确保两个DataGrid的列数相同
                if(dgvContinousHold.Columns.Count != sumGridDataGrid.Columns.Count) 
                {
                    // On a count mismatch no column is changed at all, not even the columns the
                    // two grids could share.
                    return; // 防止索引越界异常
                }

                // 逐列同步宽度
                for(int i = 0;i < dgvContinousHold.Columns.Count; i++) {
                    var holdColumn = dgvContinousHold.Columns[i];
                    var sumColumn = sumGridDataGrid.Columns[i];

                    // 计算目标宽度 - 使用更灵活的策略
                    double targetWidth = holdColumn.ActualWidth;
                    
                    // 如果ActualWidth为0（列被隐藏或未计算），使用Width属性
                    if(targetWidth <= 0) {
                        // IsAbsolute is true only for pixel widths, so star, auto and
                        // size-to-cells widths all fall into this fallback branch.
                        if(!holdColumn.Width.IsAbsolute) {
                            // 如果Width是Star，使用MinWidth或默认值
                            targetWidth = holdColumn.MinWidth > 0 ? holdColumn.MinWidth : 80;
                        } else {
                            targetWidth = holdColumn.Width.Value;
                        }
                    }
                    
                    // 最小宽度保护
                    double minWidth = holdColumn.MinWidth > 0 ? holdColumn.MinWidth : 50;
                    // Example: a hidden star column with MinWidth 0 gets 80; a hidden 30-pixel
                    // column with MinWidth 0 is raised to 50.
                    targetWidth = Math.Max(targetWidth, minWidth);

                    // 设置 sumGrid 列宽 - 强制设置，不检查当前宽度
                    sumColumn.Width = new DataGridLength(targetWidth);
                    // MinWidth and MaxWidth are copied as-is, so the summary column keeps the same
                    // limits when it is resized later.
                    sumColumn.MinWidth = holdColumn.MinWidth;
                    sumColumn.MaxWidth = holdColumn.MaxWidth;
                }

                // 设置单元格padding和font
                try
                {
                    // 确保sumGridDataGrid的单元格padding与主DataGrid一致
                    sumGridDataGrid.CellStyle = new Style
                    {
                        TargetType = typeof(DataGridCell),
                        Setters = {
                            new Setter(Control.PaddingProperty, new Thickness(2, 1, 2, 1)),
                            new Setter(Control.FontSizeProperty, 12.0)
                        }
                    };
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// dgvContinousHold 大小改变事件 - 当DataGrid高度或宽度改变时，重新计算并同步列宽
        /// </summary>
        private void DgvContinousHold_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SyncDataGridWidth();
        }

        /// <summary>
        /// 双向同步：主页面滚动条 - 滚动时同步sumGrid滚动条
        /// </summary>
        private void MainScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only vertical movement is mirrored, and the sum viewer takes the same absolute
            // offset. When the other viewer echoes the change back, this viewer is already at that
            // offset, so the exchange stops after one round.
            if (e.VerticalChange != 0)
            {
                // 主页面垂直滚动时，同步sum的垂直滚动条
                sumScrollViewer.ScrollToVerticalOffset(e.VerticalOffset);
            }
        }

        /// <summary>
        /// 双向同步：Sum滚动条 - 滚动时同步主页面滚动条
        /// </summary>
        private void SumScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Mirror of MainScrollViewer_ScrollChanged; horizontal scrolling is not copied in
            // either direction.
            if (e.VerticalChange != 0)
            {
                // Sum滚动条垂直滚动时，同步主页面的垂直滚动条
                mainScrollViewer.ScrollToVerticalOffset(e.VerticalOffset);
            }
        }
        #endregion
        #region 使用界面管理器更新UI
        /// <summary>
        /// 界面切换器初始化
        /// </summary>
        public void initLayout()
        {//初始化界面
            
            // Display settings are loaded first; ChangeTableBoxGrid below is chosen from
            // DisplaySetting.
            InitDisplaySetting();//初始化变量设置
            initPanelColor();
            UpdateTradeUI("sw_entrust_resize_able", TradeSetting.Instance.Get(TradeSetting.ENABLED_ENTRUST_RESIZE));

            //如果买卖界面上悬浮条的位置处于上方时，要调整多档显示栏的位置
            if (!DisplaySetting.Instance.Get(DispKey.CB_BUY_PANEL_BOTTOM))
                ChangeTableBoxGrid();
        }

        public void UpdateTradeUI(string pramId, bool? value)
        {
            switch (pramId)
            {
                case "sw_entrust_resize_able":
                    break;
            }
        }

        private void initPanelColor()
        {
        }

        #endregion
        #region 交易查询统计表格
        /// <summary>
        /// Wires the holdings grid: width sync on Loaded, two-way scrolling, column reordering,
        /// then the column sync across all tabs. SetGridEnableAfter runs last, after every grid
        /// exists.
        /// </summary>
        private void CreateDatagrid()
        {
            // 列宽同步 - 绑定事件
            dgvContinousHold.Loaded += sumGrid_Loaded;

            // 双向滚动同步 - 两个Scroll分别绑定事件
            SetupScrollViewerSync();

            RegisterColumnReorderedEvents();

            SyncColumnForAllTab();
            QueryHolder.SetGridEnableAfter(); // 之前已经创建了所有的DataGird，方便对每一个DataGird进行操作（比如列宽度调整等）
        }

        private void RegisterColumnReorderedEvents()
        {
            dgvContinousHold.ColumnReordered += DataGrid_ColumnReordered;
        }

        private void DataGrid_ColumnReordered(object sender, EventArgs e)
        {
            // RegisterColumnReorderedEvents subscribes dgvContinousHold, so the sender's columns
            // are that grid's. Each header is renamed by column Name, and then the new order is
            // saved.
            if (sender is MyDataGrid)
            {
                foreach (MyGrid.Column col in ((MyDataGrid)sender).Columns)//重命名表头为简表
                {
                    string headerText = col.headerText;
                    dgvContinousHold?.RenameHeaderText(col.Name, headerText);
                }
                dgvContinousHold?.mgh.SaveSequence();
            }
        }

        private void InitDisplaySetting()
        {
        }
        #endregion
        #region 查询界面
        /// <summary>
        /// 交易查询下单双击表格事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvContinousRevoke_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Revokes the selected row of whichever tab is showing, not only this grid's row.
            RevokeSelectedEntrust();
        }

        private void dgvContinousOrder_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RevokeSelectedEntrust();

        }

        /// <summary>
        /// 撤单操作
        /// </summary>
        public void RevokeSelectedEntrust()
        {
            // 所在页签表格的选中委托, 经撤单查询所用的 T2Service 撤单
            System.Data.DataRowView entrust = (tbCtrQuery.SelectedContent as DataGrid)?.SelectedItem as System.Data.DataRowView;
            // Nothing happens when the showing tab's content is not a DataGrid or no row is
            // selected.
            if (entrust == null)
            {
                return;
            }
            string result;
            // The entrust number is read from the row's "entrust_no" column; result holds the text
            // shown to the user whether or not the revoke succeeded.
            bool ok = T2Service.RevokeEntrust(Account, entrust["entrust_no"].ToString(), false, out result);
            MessageBox.Show(result, ok ? "撤单成功" : "撤单失败", MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Error);
            // After a successful revoke, holdings and funds are refreshed, and the revoke list and
            // entrust list are queried again so the revoked order disappears.
            if (ok)
            {
                RefreshInfo();
                QueryHolder.GetQueryRevoke(1);
                QueryHolder.GetQueryAsk();
            }
        }

        /// <summary>
        /// 切换标签页时刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCtrQuery_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectionChanged bubbles up from selectors inside the tabs, such as grids and combo
            // boxes; only the tab control's own changes are handled here.
            if (e.OriginalSource != sender) {
                return;
            }

            Console.WriteLine($"Selected TabItem: {(e.AddedItems.Count > 0 ? (e.AddedItems[0] as TabItem)?.Name : "None")}");

            // 获取 TabControl 的容器对象
            TabControl tc = sender as TabControl;
            if (tc == null) {
                Console.WriteLine("Error: tbCtrQuery is not a TabControl.");
                return;
            }

            // The flag is set for every tab; the fund tab clears it again before asking for the
            // balance.
            QueryHolder.Instance.QueryPanelOpened = true;

            // 获取当前选中的 TabItem
            TabItem selectedTab = tc.SelectedItem as TabItem;
            if (selectedTab == null) {
                Console.WriteLine("Error: No valid TabItem selected.");
                return;
            }

            switch (selectedTab.Name) {
                case "tbHold":
                    break;
                case "tbRevoke":
                    QueryHolder.GetQueryRevoke(1);
                    // On the revoke tab, auto repeat needs both CB_AUTO_REPEAT and
                    // CB_AUTO_REPEAT_WHEN_REVOKE; on the entrust tab CB_AUTO_REPEAT alone is
                    // enough.
                    if (DisplaySetting.Instance.Get(DispKey.CB_AUTO_REPEAT) && DisplaySetting.Instance.Get(DispKey.CB_AUTO_REPEAT_WHEN_REVOKE)) {
                        EventSender.Send(EventNames.AutoRepeat);
                    }
                    break;
                case "tbEntrust":
                    QueryHolder.GetQueryAsk();
                    if (DisplaySetting.Instance.Get(DispKey.CB_AUTO_REPEAT)) {
                        EventSender.Send(EventNames.AutoRepeat);
                    }
                    break;
                case "tbDeal":
                    QueryHolder.GetQueryDeal();
                    break;
                case "tbFund":
                    QueryHolder.Instance.QueryPanelOpened = false;
                    // 调用获取资产信息的状态机状态
                    TradeApiFSM.GetAccountBalance();
                    break;
                default:
                    Console.WriteLine("No matching case found for the selected tab.");
                    break;
            }
        }

        #endregion
        #region T2交易接口
        /// <summary>
        /// 委托按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            // The static flag is true only while TimeEntrustQuote runs, so code that reads
            // BkBtnTimeControl.isClicked during that call sees a button press.
            PRIVIRIO.Controls.BkBtnTimeControl.isClicked = true;
            TimeEntrustQuote();
            PRIVIRIO.Controls.BkBtnTimeControl.isClicked = false;
        }

        private void rbtnBuy_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rbtnSell_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 选择做市方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnMaker_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ShowSwapFeeWnd()
        {
            // The window opens only when a code is selected, StockListSearch resolves it to a
            // stock and GetSelectedStock returns an item. Show does not block, so the page stays
            // usable while the window is open.
            if (cmbStockCode.SelectedIndex >= 0
              && StockListSearch.GetStock(cmbStockCode.GetItemStringValue(cmbStockCode.SelectedIndex)) != null)
            {
                PRIVIRIO.Controls.Dialog.Model.TransItemModel lastItem = GetSelectedStock();

                if(lastItem != null)
                {
                    new SwapFeeWnd(lastItem).Show();
                }
            }
        }
       
        private void rbtnTransfer_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rbtnSwap_Checked(object sender, RoutedEventArgs e)
        {
            this.ShowSwapFeeWnd();    
        }

        /// <summary>
        /// 交易下拉框缓存处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlEntrust_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Home are marked handled only when KeyConfig.OpenAndFocusOn accepts them.
            // This preview handler runs before the focused child sees the key, so the child never
            // gets it.
            if(KeyConfig.OpenAndFocusOn(e, System.Windows.Input.Key.Delete))
            {
                e.Handled = true;            
            }
            else if(KeyConfig.OpenAndFocusOn(e, System.Windows.Input.Key.Home))
            {
                e.Handled = true;   
            }
        }

        #region 数量全仓拆单
        private void btnAmountAll_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btnAmount2OfAll_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btnAmount3OfAll_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btnAmount4OfAll_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btnAmount5OfAll_Click(object sender, RoutedEventArgs e)
        {
            // The same sender is passed on, so the fraction comes from this button's own Tag.
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount5OfAll_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Turns the five amount buttons and the entrust button back on, and gives the entrust
        /// button the background saved in UpdateTradeSetting.
        /// </summary>
        public void RestoreTradeFocus()
        {
            btnAmountAll.IsEnabled = true;
            btnAmount2OfAll.IsEnabled = true;
            btnAmount3OfAll.IsEnabled = true;
            btnAmount4OfAll.IsEnabled = true;
            btnAmount5OfAll.IsEnabled = true;
            btnEntrust.IsEnabled = true;
            btnEntrust.Background = btnEntrustBackgruoudBrush;
        }
        #endregion

        /// <summary>
        /// 委托按钮GotFocus事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEntrust_GotFocus(object sender, RoutedEventArgs e){
        }
        #endregion

        #region 界面控件修改事件
        private void cmbStockCode_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter) {
                // Enter applies the code as if focus had left the box; null arguments are passed,
                // so the handler must not read them.
                cmbStockCode_LostFocus(null, null);
            }
        }

        private void chkFollow_Click(object sender, RoutedEventArgs e)
        {
            TransferFacade.OnRelPositionChanged();
        }

        /// <summary>
        /// IsChecked is nullable, so both unchecked and indeterminate take the else branch. A
        /// checked transfer mark locks the account box and enables btnTrans.
        /// </summary>
        private void chkTransMark_Click(object sender, RoutedEventArgs e) {
            if (chkTransMark.IsChecked == true) {
                cmbAccount.IsEnabled = false;
                if (btnTrans != null) btnTrans.IsEnabled = true;
            }
            else {
                cmbAccount.IsEnabled = true;
                if (btnTrans != null) btnTrans.IsEnabled = false;
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e) {
            // Resets the cursor before the stock list is rebuilt.
            SetCursor_Default();
            ResetStockList();
        }

        private void dgvContinousHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            // Only a selected row that is a HoldModel is used; other items in the grid are
            // ignored.
            if (dataGrid.SelectedIndex >= 0 && dataGrid.SelectedItem is Privirio.Continuous.Query.HoldModel selectedHold)
            {
                // 根据现价计算价格
                double priceNum = Math.Round(double.TryParse(selectedHold.XJ, out double parsedPrice) ? parsedPrice : 0, 2);
                // A missing, unreadable, zero or negative XJ leaves priceNum at 0, and then the
                // price box is not changed below.
                if (priceNum <= 0 || double.IsNaN(priceNum) || double.IsInfinity(priceNum))
                {
                    priceNum = 0;
                }
                // Example: XJ "12.34" rounds to 12.34 and becomes 1234 after scaling by 100.
                priceNum = Math.Round(priceNum*100, 2);

                // The holding becomes the code box's data context before the curStock check, so it
                // is set even when the method returns early.
                cmbStockCode.DataContext = selectedHold;
                if(curStock == null)
                {
                    return;
                }
                // 判断是否已选中转托管
                bool isTransferMark = DisplaySetting.Instance.Get(DispKey.CB_BUY_TRANSFER_MARK);
                // Dispatcher.Invoke runs the selection synchronously; the price is written only
                // after the code combo has changed.
                Dispatcher.Invoke(
                    new Action(() => {
                        // In transfer mode, a stock is looked up by the holding's ZQDM among
                        // stocks of curStock's market. A match selects that stock's "StockIndex"
                        // in the lock combo; no match clears the selection and the account
                        // context.
                        if(isTransferMark && chkTransMark.IsChecked == true) {
                            // 转托管市场只需要匹配市场
                            List<Stock> stockInMarketList = TransferSearchAlg.searchStockByMarket(curStock.Market);
                            var item = StockListSearch.ExactSearchStock(stockInMarketList, selectedHold.ZQDM); // 使用持仓的代码信息，及EM开头的
                            if(item != null) {
                                DataModelUtil<PRIVIRIO.Controls.Dialog.Model.TransItemModel> stockMarketProxy = (DataModelUtil<PRIVIRIO.Controls.Dialog.Model.TransItemModel>)(item.dataModelUtilProxy);
                                cmbLockStockCode.SelectedIndex = (int)stockMarketProxy.GetTagData("StockIndex");
                            }
                            else {
                                cmbLockStockCode.SelectedIndex = -1;
                                cmbAccount.DataContext = null;
                            }
                        }
                        else {
                            // 非转托管切换
                            List<Stock> ls = StockListSearch.GetBuyResultByMarket(curStock.Market, dataGrid.SelectedIndex + 1);
                            // Otherwise GetBuyResultByMarket is called with the row's one-based
                            // position, and the first stock it returns selects the code combo.
                            if(ls.Count != 0) {
                                cmbStockCode.SelectedIndex = (int)((DataModelUtil<PRIVIRIO.Controls.Dialog.Model.TransItemModel>)ls[0].dataModelUtilProxy).GetTagData("StockIndex");
                            }
                            else {
                                cmbStockCode.SelectedIndex = -1;
                            }
                        }

                        if(priceNum > 0) {
                            numUPDPrice.Value = (decimal)priceNum;
                        }
                    })
                );
            }
        }

        private void cmbStockCode_LockChanged(object sender, RoutedEventArgs e)
        {

        }

        private void numUPDPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
        }

        private void btnAmountAll_Click(object sender, RoutedEventArgs e){
            // The share is Tag / 100 in decimal, e.g. Tag 50 with 1000 available sets 500.
            // Unreadable text or a zero quantity leaves the amount as it was, but focus still
            // moves to the amount box.
            HsButton button = (HsButton)sender;
            // 数量为可用数量乘按钮 Tag 的百分比, 如可用 300 按 1/3 (Tag 33) 为 99
            decimal enable;
            if (decimal.TryParse(tblkReportableQuantity.Text, out enable) && enable > 0)
            {
                numUPDAmount.Value = enable * (Convert.ToInt32(button.Tag) / 100.0M);
            }
            numUPDAmount.Focus();
        }

        private void SetReportableQuantityOne(int type)
        {
        }

        private void btnAmount2OfAll_Click(object sender, RoutedEventArgs e){
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount3OfAll_Click(object sender, RoutedEventArgs e){
            btnAmountAll_Click(sender, e);
        }

        private void btnAmount4OfAll_Click(object sender, RoutedEventArgs e){
            btnAmountAll_Click(sender, e);
        }

        /// <summary>
        /// 显示键盘向导
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
        }

        private bool IsLetterOrNum(Key key)
        {
            return false;
        }

        private void numUPDPrice_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Tab)
            {
                // Tab commits the price through PriceNumChanged only when the box is not editing.
                if (!numUPDPrice.IsEditing)
                {
                    PriceNumChanged();
                }
            }
        }
        private void cmbStockCode_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Each handler is removed before it is added, so loading the page again does not
            // subscribe Trans_Click or tbCtrQuery_SelectionChanged twice.
            btnTrans = FindAncestor(this, "btnTrans") as HsButton;
            if(btnTrans != null) {
                btnTrans.Click -= Trans_Click;
                btnTrans.Click += Trans_Click;
            }          

            // 快捷方式
            BkBtnTimeControl.PanelType = "buy";
            // PanelType is set to "buy" before the shortcuts are registered.
            InitShortCuts(this);

            // 焦点外框框色
            DependencyPropertyDescriptor
                .FromProperty(Control.ForegroundProperty, typeof(Control))
                .AddValueChanged(numUPDPrice, delegate (object o, EventArgs a) {
                    // Each change to numUPDPrice's Foreground reruns initPanelColor.
                    initPanelColor();
                });

            tbCtrQuery.SelectionChanged -= tbCtrQuery_SelectionChanged;
            tbCtrQuery.SelectionChanged += tbCtrQuery_SelectionChanged;
        }

        public void RefreshInfo() {
            RefreshHoldAndFunds();
        }

        public void RefreshInfoPreserveAmount()
        {
            // Same lookup as RefreshMatch, but the order fields are not cleared, so the typed
            // price and amount remain.
            String account = cmbAccount.GetItemStringValue(cmbAccount.SelectedIndex);
            if (account != null && curStock != null)
            {
                // The balance request is sent first; after it, the available quantity is read from
                // the holdings already in the grid.
                TradeApiFSM.GetAccountBalance();

                string holdAmount = "";

                HoldModel selectedHold = null;
                foreach (HoldModel model in dgvContinousHold.Items)
                {
                    // The loop does not stop at the first match, so with several rows for one code
                    // the last one wins.
                    if (model.StockCode == curStock.Code)
                    {
                        selectedHold = model;
                    }
                }
                if (selectedHold != null)
                {
                    holdAmount = selectedHold.KYYE;
                }

                // A stock with no holding row shows "0" as the reportable quantity.
                if (holdAmount == "")
                {
                    holdAmount = "0";
                }

                tblkReportableQuantity.Text = holdAmount;
            }
        }

        public void RefreshMatch()
        {
            // Clears price, amount, lock amount, the code boxes, both shown figures and both combo
            // item lists before recomputing the available quantity.
            commonMethod.MultiClear(numUPDPrice,numUPDAmount,numLockAmount);
            commonMethod.MultiClear(cmbLockStockCode.Text,cmbStockCode.Text, tblkExpandableFund.Text, tblkReportableQuantity.Text);
            cmbLockStockCode.ClearItems();cmbStockCode.ClearItems();

            //获取选中账户的可委托余额
            String account = cmbAccount.GetItemStringValue(cmbAccount.SelectedIndex);
            if (account != null&&curStock!=null)
            {
                TradeApiFSM.GetAccountBalance();

                string holdAmount = "";

                HoldModel selectedHold = null;
                foreach (HoldModel model in dgvContinousHold.Items)
                {
                    if (model.StockCode == curStock.Code)
                    {
                        selectedHold = model;
                    }
                }
                if (selectedHold != null)
                {
                    holdAmount = selectedHold.KYYE;
                }

                if(holdAmount == "")
                {
                    holdAmount = "0";
                }

                tblkReportableQuantity.Text = holdAmount;
            } 
        }

        private void cmb_deliveryplace_SelectionChanged(object sender, EventArgs e)
        {
        }

        private void fcmbStockCode_LockChanged(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 界面添加控件监听
        private void txtTransMark_Click(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Lets a click on the label toggle the transfer mark; an indeterminate box takes the
            // else branch and becomes unchecked. The account box and btnTrans are set as in
            // chkTransMark_Click.
            if (chkTransMark.IsChecked == false) {
                chkTransMark.IsChecked = true;
                cmbAccount.IsEnabled = false;
                if (btnTrans != null) btnTrans.IsEnabled = true;
            }
            else {
                chkTransMark.IsChecked = false;
                cmbAccount.IsEnabled = true;
                if (btnTrans != null) btnTrans.IsEnabled = false;
            }
        }

        private void Trans_Click(object sender, RoutedEventArgs e) {
        }

        public void dgBtnTrans_Click(object sender, RoutedEventArgs e) {
        }
        #endregion

        #region 界面添加锁定优化列表 （把原来的几个列表提出来做一个新列表）

        public void ShowLockOptimizePanel()
        {
            // The lock panel grows from 0 to 170 in 0.3 s while the entrust panel stays visible,
            // and is collapsed only when the animation ends.
            PnlLockHold.Visibility = Visibility.Visible;

            // 利用面板动画效果展示锁定优化面板
            var anim = new DoubleAnimation(0, 170, new Duration(TimeSpan.FromSeconds(0.3)));
            anim.Completed += (s, e) => { pnlEntrust.Visibility = Visibility.Collapsed;};
            PnlLockHold.BeginAnimation(HeightProperty, anim);
        }

        public void ShowEntrustPanel()
        {
            // Height is set to 0 before the panel is shown so it does not appear at full size
            // before the animation starts.
            pnlEntrust.Height = 0;
            pnlEntrust.Visibility = Visibility.Visible;

            // 利用面板动画效果展示委托面板
            var anim = new DoubleAnimation(0, 303.0, new Duration(TimeSpan.FromSeconds(0.3)));
            // On completion the lock panel is collapsed, and its Height is set back to the 170
            // that ShowLockOptimizePanel animates to.
            anim.Completed += (s, e) => { PnlLockHold.Visibility = Visibility.Collapsed; PnlLockHold.Height = 170; }; // 动画结束后，彻底切换并恢复高度
            pnlEntrust.BeginAnimation(HeightProperty, anim);
        }

        private void btnLockReset_Click(object sender, RoutedEventArgs e)
        {
            cmbLockStockCode.Clear();
            // Clearing ClockModel's Item along with the combo resets the lock selection held by
            // that shared instance.
            ClockModel.Instance.Item = "";
        }

        private void btnLockSubmit_Click(object sender, RoutedEventArgs e) {
            TransferSubmit();
        }
        #endregion
    }
}
