/*
 * Code-behind for a compact quote panel whose DataContext is LiteQuotaPanelViewModel.Instance. A
 * stock change updates the title at once and restarts a 500 ms one-shot timer. When the timer
 * fires, the visible chart and the view model's panel data are refreshed on the UI dispatcher, so
 * a burst of changes leads to a single reload. Stock changes come from Loaded, from
 * UpdateLiteQuotaData, or from Database.OnQuoteStockChangeEvent once RegistEvent has attached to
 * it; CancelEvent detaches again. The mouse wheel steps Database.QuoteStock through AllStockList.
 * Buttons resize the top info and five-level rows, and double-clicking a trade publishes it to the
 * fenbi view.
 */
using COM.Interface;
using COM.Layout;
using COM.Model;
using DB.Database;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Interaction logic for UCLiteQuotaPanel.xaml
    /// </summary>
    public partial class UCLiteQuotaPanel : UserControl
    {
        /// <summary>
        /// Interval in whole seconds for _sortTimer, which quotepanel_Loaded builds.
        /// </summary>
        private const int sortInterval = 8;

        private DateTime buytimeflag;
        private DateTime selltimeflag;

        public event Action<decimal> EveQuickEntrust;
        public event Action<decimal> EveQuickSellEntrust;

        private LiteQuotaPanelViewModel QuotaLiteVM = null;
        private DispatcherTimer _sortTimer = null;

        private bool shrink = true;

        public View.ChartTimeCtrl timeChart = null;
        public View.StockChartCtrl stockChart = null;

        /// <summary>
        ///点击自选按钮库存
        /// </summary>
        private Action<Stock> OptionalAct;
        /// <summary>
        /// One-shot debounce timer. System.Timers.Timer raises Elapsed on a thread-pool thread,
        /// which is why TimerElapsed goes through the dispatcher.
        /// </summary>
        private System.Timers.Timer timer;

        private bool isShowDeatails = false;

        public UCLiteQuotaPanel()
        {
            InitializeComponent();
            QuotaLiteVM = LiteQuotaPanelViewModel.Instance;
            this.DataContext = QuotaLiteVM;
            // Same margin that btnShowFive_Click sets when the five-level area is shown, which
            // matches that area's initial visible state.
            btnShowFive.ContentMargin = new Thickness(0, -8, 0, 0);
            // Removing before adding keeps exactly one subscription on these delegate fields,
            // which btnInfo_Click and btnOption_Click invoke.
            quotaInfoTop.InfoClick -= InfoClick;
            quotaInfoTop.InfoClick += InfoClick;
            quotaInfoTop.OptionClick -= OptionClick;
            quotaInfoTop.OptionClick += OptionClick;

            timer = new System.Timers.Timer();
            timer.Enabled = false;
            // With AutoReset off, each Start produces exactly one Elapsed, 500 ms later.
            timer.AutoReset = false;
            timer.Interval = 500;
            timer.Elapsed += TimerElapsed;
        }

        public void QuoteStockChange(Stock selectStock)
        {
            QuotaLiteVM.UpdateQuoteTitle(selectStock);
            // Stop followed by Start restarts the countdown. For example, three changes 100 ms
            // apart cause one refresh, 500 ms after the last change.
            timer.Stop();
            timer.Start();
        }

        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only the visible chart is reloaded. It uses Database.QuoteStock as read when the
                // timer fires, not the stock passed to QuoteStockChange, so the latest selection
                // wins.
                if (this.thrend.timeChart.Visibility == Visibility.Visible)
                {
                    // The time chart drops its current stock subscription before it loads the
                    // current quote stock.
                    this.thrend.timeChart.UnSubScribeStock();
                    this.thrend.timeChart.UpdateStockChart(Database.QuoteStock);
                    this.thrend.resetCheck(this.thrend.curButton);
                }
                else if (this.thrend.stockChart.Visibility == Visibility.Visible)
                {
                    this.thrend.updataStockChart(this.thrend.curPeroid, Database.QuoteStock);
                    this.thrend.resetCheck(this.thrend.curButton);
                }
                this.QuotaLiteVM.UpdateQuotepanel();
            })
            );
        }

        #region  Event Call Back

        /// <summary>
        /// 添加自选股
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionClick(object sender, RoutedEventArgs e)
        {
            // The view model handles the button first. OptionalAct is null until RegistEvent
            // supplies a callback.
            QuotaLiteVM.ClickOptionalBT();
            //行情
            if (OptionalAct != null)
            {
                OptionalAct(Database.QuoteStock);
            }
        }

        /// <summary>
        /// 信息按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InfoClick(object sender, RoutedEventArgs e)
        {
            // The layout switches to the quotation detail panel only when a quote stock exists;
            // the panel and plugin ids are both set on the current layout.
            if (DB.Database.Database.QuoteStock != null)
            {
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.QuotationDetail);
                LayoutOperation.CurLayout.CurPluginId = 1003;
            }
        }
        #endregion

        /// <summary>
        /// 根据传入的Stock为面板填入数据
        /// </summary>
        /// <param name="stock"></param>
        public void UpdateLiteQuotaData(Stock stock)
        {
            QuoteStockChange(stock);
        }


        private void quotepanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The sort timer is created and wired here but not started in this method.
            _sortTimer = new DispatcherTimer();
            _sortTimer.Interval = new TimeSpan(0, 0, sortInterval);
            _sortTimer.Tick += SortTimerEvent;

            // The initial load goes through the same title update and debounce path as later stock
            // changes.
            UpdateLiteQuotaData(Database.QuoteStock);
        }

        public void SortTimerEvent(object sender, EventArgs e)
        {
        }


        private void lb_IndexSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            HsListBox lb = sender as HsListBox;
            string selectedIndex = lb.SelectedItem != null ? lb.SelectedItem.ToString() : null;
        }

        private void quotepanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handled so inner lists do not scroll. A positive delta (wheel up) moves to the
            // previous stock; anything else moves to the next.
            e.Handled = true;
            if (e.Delta > 0)
            {
                ChangeAnalyseStock(true);
            }
            else
            {
                ChangeAnalyseStock(false);
            }
        }
        /// <summary>
        /// 鼠标滚轮切换行情股票
        /// </summary>
        /// <param name="isUpward"></param>
        private void ChangeAnalyseStock(bool isUpward)
        {
            // A QuoteStock that is not in AllStockList leaves the selection unchanged.
            if (!Database.AllStockList.Contains(Database.QuoteStock))
            {
                return;
            }

            int index = Database.AllStockList.IndexOf(Database.QuoteStock);
            if (isUpward)
            {
                index--;
            }
            else
            {
                index++;
            }
            // Stepping wraps at both ends. With 5 stocks, moving up from index 0 gives -1, which
            // becomes 4; moving down from index 4 gives 5, which becomes 0.
            if (index < 0)
            {
                index = Database.AllStockList.Count - 1;
            }

            if (index >= Database.AllStockList.Count)
            {
                index = 0;
            }

            Stock stock = Database.AllStockList[index];
            // Only QuoteStock is assigned here; this method makes no refresh call on the panel.
            Database.QuoteStock = stock;
        }


        private void fenbiGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetCurCount();
        }

        private void SetCurCount()
        {
            double height = this.fenbiRowDef.ActualHeight;
            // Each row takes 16 px, so a height of 170 gives floor(10.625) = 10 rows.
            int curCount = Convert.ToInt32(System.Math.Floor(height / 16));
            // A reload is requested only for a new non-zero count. Zero is still stored, so the
            // next non-zero height always triggers a reload.
            if (curCount != QuotaLiteVM.longTickCount && curCount != 0)
            {
                QuotaLiteVM.SetTransactionsByCount(curCount);
            }
            QuotaLiteVM.longTickCount = curCount;
        }

        #region 成交数据双击
        /// <summary>
        /// 成交明细行双击进入分笔成交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_fenBiList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the left button counts. The layout switches to the fenbi panel even when no
            // TransactionInfo is selected; publishing happens only when one is.
            if (e.ChangedButton == MouseButton.Left)
            {
                LayoutOperation.CurLayout.CurPanelId = Convert.ToInt32(LayoutOperation.PANELTYPE.QuotationFenBi);
                HsListBox list = sender as HsListBox;
                TransactionInfo info = list.SelectedItem as TransactionInfo;
                if (info != null)
                {
                    UcfContext.EventAggregator.Publish(info,false, "FenBiInterface");
                }
            }
        }
        #endregion




        #region 注册行情数据变化事件

        /// <summary>
        /// 此方法用于为页面注册回调，获取当前自选股数据
        /// </summary>
        /// <param name="callback"></param>
        public void RegistEvent(Action<Stock> callback)
        {
            // Removing before adding means repeated calls leave a single subscription on the
            // static event. Each call replaces the callback.
            Database.OnQuoteStockChangeEvent -= UpdataLiteQuota;
            Database.OnQuoteStockChangeEvent += UpdataLiteQuota;
            OptionalAct = callback;
        }

        /// <summary>
        /// 此方法用于页面关闭时取消事件监听
        /// </summary>
        public void CancelEvent()
        {
            // Only the static event is detached; OptionalAct keeps the last callback.
            Database.OnQuoteStockChangeEvent -= UpdataLiteQuota;
        }

        /// <summary>
        /// 当前面板关注的股票改变时,更新行情
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="arg2"></param>
        private void UpdataLiteQuota(Stock stock, EventArgs arg2)
        {
            UpdateLiteQuotaData(stock);
        }
        #endregion

        private void HsButton_Click(object sender, RoutedEventArgs e)
        {
            if (!isShowDeatails)
            {
                // Toggles the top info row between 190 and 145. The arrow glyph and its margin
                // follow the state: -8 for ︽ and -2 for ︾.
                infoTop.Height = new GridLength(190);
                isShowDeatails = true;
                showTopDetails.Content = "︽";
                showTopDetails.ContentMargin = new Thickness(0, -8, 0, 0);
            }
            else
            {
                infoTop.Height = new GridLength(145);
                isShowDeatails = false;
                showTopDetails.Content = "︾";
                showTopDetails.ContentMargin = new Thickness(0, -2, 0, 0);
            }
        }

        private void btnShowFive_Click(object sender, RoutedEventArgs e)
        {
            if (fiveQuota.Visibility == Visibility.Visible)
            {
                // The row is collapsed to 0 together with the control. Reopening always restores
                // 140, whatever the earlier height was.
                fiveRowDef.Height = new GridLength(0);
                fiveQuota.Visibility = Visibility.Collapsed;
                btnShowFive.Content = "︾";
                btnShowFive.ContentMargin = new Thickness(0, -2, 0, 0);
            }
            else
            {
                fiveRowDef.Height = new GridLength(140);
                fiveQuota.Visibility = Visibility.Visible;
                btnShowFive.Content = "︽";
                btnShowFive.ContentMargin = new Thickness(0, -8, 0, 0);
            }
        }
    }
}
