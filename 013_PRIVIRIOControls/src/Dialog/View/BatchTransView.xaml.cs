/*
 * Shows a dialog for placing one buy or sell order per client account as a single batch. The
 * constructor builds a BatchTransViewModel from a holding list and binds it as DataContext; each
 * grid row is a TransItemModel whose State flag marks it for submission. Toolbar buttons tick rows
 * in bulk or fill quantities. The entrust button checks every ticked row, asks for confirmation,
 * then sends the orders on a background thread, refreshes all trade models, may list rows sharing
 * a code and price, starts polling and closes the window.
 */
using COM.Layout;
using COM.Model;
using COM.T2;
using PRIVIRIO.Controls.Dialog.Model;
using PRIVIRIO.Controls.Dialog.Presenter;
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.Tools;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// BatchTransView.xaml 的交互逻辑
    /// </summary>
    public partial class TransBuy : HsWindow
    {
        #region Field

        /// <summary>
        /// View model shared by the bindings and every handler; set once in the constructor.
        /// </summary>
        private BatchTransViewModel vm;

        #endregion Field

        #region Constructor

        public TransBuy(List<TransItemModel> holdList)
        {
            // The DataContext is assigned before InitializeComponent so the XAML bindings resolve
            // against the view model as soon as they are created.
            this.DataContext = vm = new BatchTransViewModel(holdList);
            InitializeComponent();
        }

        #endregion Constructor

        #region Event

        #region 全选

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // SelIndex 1 ticks every row and any other index unticks them all, including rows that
            // are neither buy nor sell.
            bool value = (this.btnSelectAll.SelIndex == 1);
            foreach (var item in vm.TransItemList)
            {
                item.State = value;
            }
        }

        #endregion 全选

        #region 选买

        private void btnSelectBuy_Click(object sender, RoutedEventArgs e)
        {
            // Here SelIndex 0 means tick, unlike the select-all button where 1 means tick; only
            // rows with BuyState are touched, and the rest keep their current State.
            bool value = (this.btnSelectBuy.SelIndex == 0);
            foreach (var item in vm.TransItemList)
            {
                if (item.BuyState)
                {
                    item.State = value;
                }
            }
        }

        #endregion 选买

        #region 选卖

        private void btnSelectSell_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the buy button for rows with SellState: SelIndex 0 ticks them, any other
            // index unticks them.
            bool value = (this.btnSelectSell.SelIndex == 0);
            foreach (var item in vm.TransItemList)
            {
                if (item.SellState)
                {
                    item.State = value;
                }
            }
        }

        #endregion 选卖

        private void btnAmountAll_Click(object sender, RoutedEventArgs e)
        {
            // Reads rows through the grid's ItemsSource rather than the view model, so it depends
            // on the grid being bound to an ObservableCollection of TransItemModel.
            foreach (TransItemModel item in this.dgTransItems.ItemsSource as ObservableCollection<TransItemModel>)
            {
                // A zero OnSale is filled from Curr; otherwise, if Curr is zero, the order
                // quantity Oa takes the OnSale value. A row with both values non-zero is left
                // unchanged, and a row with both at zero stays at zero.
                if (item.OnSale == 0)
                {
                    item.OnSale = item.Curr;
                }
                else if (item.Curr == 0)
                {
                    item.Oa = item.OnSale;
                }
            }
        }

        private void dgTransItems_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = e.OriginalSource as DataGridCell;
            if (cell != null)
            {
                // Display indexes 13, 14 and 15 are the editor columns; a click there swaps the
                // editor control in the cell for its current value, a decimal, an integer or a
                // selected index.
                switch (cell.Column.DisplayIndex)
                {
                    case 13:
                        cell.Content = (cell.Content as DecimalUpDown).Value;
                        break;

                    case 14:
                        cell.Content = (cell.Content as IntegerUpDown).Value;
                        break;

                    case 15:
                        cell.Content = (cell.Content as ComboBox).SelectedIndex;
                        break;
                }
            }
        }

        #region 委托

        /// <summary>
        /// 批量交易委托
        /// </summary>
        private void btnEntrust_Click(object sender, RoutedEventArgs e)
        {
            // Only ticked rows are checked and sent; the list is fixed here, so later ticks in the
            // grid do not add rows to this batch.
            List<TransItemModel> checkItems = vm.TransItemList.Where(x => x.State).ToList();
            if (checkItems.Count < 1)
            {
                MsgBox.Show("请先点击左侧的CheckBox选中要交易的委托！");
                return;
            }

            // Every ticked row must pass all checks before anything is sent; the first failing row
            // shows its message and the whole batch is dropped.
            foreach (TransItemModel item in checkItems)
            {
                if ((null == item.ClientAccountModel || item.ClientAccountModel.AccountShareHoldersPresenter == null))
                {
                    MsgBox.Show("从持仓中读取的可卖数目不正确，请联系IT人员");
                    return;
                }

                if (item.FirstFund == 0.00M)
                {
                    MsgBox.Show(String.Format("{0}的可用资金为0", item.ClientAccountModel.AccountModel.Title));
                    return;
                }
                if (item.Price == 0)
                {
                    MsgBox.Show("请检查交易价格是否为零");
                    return;
                }
                if (item.Oa == 0)
                {
                    MsgBox.Show("请检查买入股数是否为零");
                    return;
                }
                //判断资金
                if (item.BuyState == true)
                {
                    // Buy rows need AvailableFunds of at least FirstFund × Oa × Price + LastFund.
                    // For example, FirstFund 1, Oa 100, Price 10 and LastFund 5 need 1005, so 1004
                    // fails. Sell rows skip this check.
                    if (item.AvailableFunds < item.FirstFund * item.Oa * item.Price + item.LastFund)
                    {
                        MsgBox.Show(String.Format("账户[{0}]资金不足", item.ClientAccountModel.AccountModel.Title));
                        return;
                    }
                }
            }

            // Cancel stops here, before the lock dialog appears or any order is sent.
            if (MessageBoxResult.Cancel ==
                MsgBox.Show(String.Format("买入{0}只股票，确定是否进行批量操作？", checkItems.Count), "确认", MessageBoxButton.OKCancel))
            {
                return;
            }

            this.InitLockGridDialogAsy(null, "批量交易委托中请稍后");
            // Runs on a background thread: sends the orders one by one, collects failures, and
            // queues the refresh and result prompts on the dispatcher.
            Action ac = delegate()
            {
                PopInformationList errorMsgList = new PopInformationList();
                foreach (TransItemModel transItem in checkItems)
                {
                    // A row unticked after the list was taken is skipped, since State is read
                    // again for each row.
                    if (transItem.State == false)
                    {
                        continue;
                    }
                    ResContract res;
                    // Buy rows pass the direction from Logic.SelectedMSEntrust.BsId; all other
                    // rows are sent with "S". A failed call is logged with its account title, and
                    // the loop carries on with the next row.
                    if (transItem.BuyState == true)
                    {
                        //委托交易
                        res = transItem.ClientAccountModel.EquityTradePresenter.BatchOperationAsync(transItem.Oa, transItem.Price, transItem.SelectedGDInfo, Logic.SelectedMSEntrust.BsId);
                        if (res.Success == false)
                        {
                            errorMsgList.Add(res.Msg, MessageBoxImage.Error, transItem.ClientAccountModel.AccountModel.Title);
                        }
                    }
                    else
                    {
                        //委托卖出
                        res = transItem.ClientAccountModel.EquityTradePresenter.BatchOperationAsync(transItem.Oa, transItem.Price, transItem.SelectedGDInfo, "S");
                        if (res.Success == false)
                        {
                            errorMsgList.Add(res.Msg, MessageBoxImage.Error, transItem.ClientAccountModel.AccountModel.Title);
                        }
                    }
                }
                DataCenter.Instance.currTC.PosBlockPresenter.QueryOrderFundAsync(true);
                // Starts at 1 and is overwritten below with queryDelayTime in milliseconds; it is
                // captured by the queued delegates.
                int delayTime = 1;
                //查最新交易信息
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(
                    delegate()
                    {
                        // This delegate runs on the dispatcher, so this sleep and the later one
                        // block that thread while they wait.
                        System.Threading.Thread.Sleep(1000);
                        this.InvokeOnFrontground(delegate()
                        {
                            foreach (TradeModel tm in DataCenter.Instance.tcList)
                            {
                                if (tm != null)
                                {
                                    tm.PosBlockPresenter.QueryOrderFundAsync(true);
                                    tm.QueryEntrust(Session.CurrType);
                                    tm.QueryTaasAsync(null, "BUYORSELL");
                                    tm.PosBlockPresenter.TransationContent.RefreshBlockData();
                                }
                            }
                        });
                        this.InvokeOnFrontground(delegate()
                        {
                            // For example, a queryDelayTime of 3 gives 3000 ms, which later
                            // becomes a 2000 ms sleep before polling starts.
                            delayTime = DataCenter.Instance.queryDelayTime * 1000;
                        }, DispatcherPriority.Background, null);

                        this.Dispatcher.BeginInvoke(new Action(
                            delegate()
                            {
                                // Groups ticked rows by code and price and keeps only pairs shared
                                // by two or more accounts, sorted by code; each pair becomes one
                                // line of the prompt below.
                                var splitResult = from t in checkItems
                                                  group t.ClientAccountModel by new { EC = t.ExCode, OR = t.Price }
                                                      into g
                                                      where g.Count() > 1
                                                      orderby g.Key.EC ascending
                                                      select g.Key;

                                if (splitResult == null || splitResult.Count() == 0)
                                {
                                    // With no shared pairs, the collected errors are shown
                                    // directly, and only if there are any.
                                    if (errorMsgList.Count() > 0)
                                    {
                                        MsgBox.Show(errorMsgList, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                                    }
                                }
                                else
                                {
                                    string strMsg = "是否拆份用户账户" + "\r\n";
                                    foreach (var r in splitResult)
                                    {
                                        strMsg += "委托代码：" + r.EC + " 价格：" + r.OR + "\r\n";
                                    }

                                    // The collected errors are shown only after OK; choosing
                                    // Cancel in this prompt means they are never displayed.
                                    if (MessageBoxResult.OK == MsgBox.Show(strMsg, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK))
                                    {
                                        if (errorMsgList.Count() > 0)
                                        {
                                            MsgBox.Show(errorMsgList, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, false);
                                        }
                                    }
                                }
                            }));
                        // The 1000 ms already slept counts toward the delay: 3000 leaves 2000, and
                        // a delayTime still at 1 gives max(-999, 0) = 0.
                        System.Threading.Thread.Sleep(Math.Max(delayTime - 1000, 0));
                        DataCenter.Instance.PollingCurrTrade(delayTime);
                    })
                );

                // Keeps the background action alive one second longer before the completion
                // callback closes the lock dialog and the window.
                System.Threading.Thread.Sleep(1000);
            };
            // When the background action finishes, the completion delegate closes the lock dialog,
            // refreshes the switched trade account if one exists, and closes this window.
            this.InBackgroundThread(true, ac, delegate()
            {
                this.CloseLockGridDialog();
                if (DoubleCurrencyHelper.SwitchTradeAccount != null)
                {
                    DoubleCurrencyHelper.SwitchTradeAccount.RefreshTrading();
                }
                this.Close();
            });
        }

        #endregion 委托

        #endregion Event

        #region Function

        /// <summary>
        /// 初始化Item
        /// </summary>
        private void InitializeItems()
        {
            foreach (var item in vm.TransItemList)
            {
                InitializeItem(item);
            }
        }

        /// <summary>
        /// 初始化Item
        /// </summary>
        private void InitializeItem(TransItemModel item)
        {
            // Clears all order input on the row and unticks it; Mm is set to null rather than to a
            // default.
            item.IsUserReadOnly = false;
            item.State = false;
            item.ExCode = String.Empty;
            item.Price = 0.000M;
            item.Mm = null;
            item.Oa = 0;
            item.Curr = 0;
            item.OnSale = 0;
            item.BuyState = false;
            item.SellState = false;
            item.SelectedIndex = 0;

            // Fund values are refreshed only when both the account model and its presenter exist;
            // otherwise the row keeps its earlier FirstFund, LastFund and AvailableFunds.
            if (item.ClientAccountModel != null)
            {
                AccountShareHoldersPresenter tasp = item.ClientAccountModel.AccountShareHoldersPresenter;
                if (tasp != null)
                {
                    item.FirstFund = tasp.FirstFund;
                    item.LastFund = tasp.LastFund;
                    item.AvailableFunds = tasp.AvailableFile;
                }
            }
        }

        private decimal GetLastPriceByStock(Stock stock)
        {
            // A null stock gives a price of 0, the same value returned when the lookup finds
            // nothing.
            if (null == stock)
            {
                return 0;
            }
            // The query takes a one-row table holding the stock code and a StockNum of "1".
            DataTable dataBLock = new DataTable();
            dataBLock.Columns.Add("SecuCode", System.Type.GetType("System.String"));
            dataBLock.Columns.Add("StockNum", System.Type.GetType("System.String"));

            DataRow dr = dataBLock.NewRow();
            dr["SecuCode"] = stock.StockCode;
            dr["StockNum"] = "1";
            dataBLock.Rows.Add(dr);

            Action<long, string> tnacDelegate = null;
            // Uses the shared TNAC callback when one is registered; otherwise it passes a no-op,
            // so the call always gets a delegate.
            if (null != StockInformationDict.Instance.TNACDelegate)
            {
                tnacDelegate = StockInformationDict.Instance.TNACDelegate;
            }
            else
            {
                tnacDelegate = (x, y) =>
                {
                };
            }

            TnacInfo[] result = PRIVIRIO.Trade.Dll.TnacModuleDAO.GetTNACInformation(dataBLock, Session.CurrType, tnacDelegate);

            // Only the first result and its first price entry are read; anything else returns 0.
            if (null != result && result.Length > 0 && result[0] != null)
            {
                return (decimal)result[0].PriceArr[0].LastPrice;
            }
            return 0;
        }

        /// <summary>
        /// 通过股票赋值
        /// </summary>
        private void SetGoodsInfo(TransItemModel item, string code)
        {
            // ExCode and the shared DoubleCurrencyHelper.QueryExCode are set even when the code
            // matches no stock.
            item.ExCode = code;
            DoubleCurrencyHelper.QueryExCode = code;
            Stock stock = StockInformationDict.FindStockByExCode(Session.CurrType, code);
            if (stock != null)
            {
                // An unknown code leaves the earlier StockName on the row, while Price falls back
                // to 0 through GetLastPriceByStock.
                item.StockName = stock.StockName;
            }
            item.Price = GetLastPriceByStock(stock);
        }

        #endregion Function
    }

    public class BatchTransViewModel : ViewModelBase
    {
        #region Field

        private ObservableCollection<TransItemModel> _transItemList;
        private List<TradeAccountModel> _tradeAccountList;

        #endregion Field

        #region Constructor

        public BatchTransViewModel(List<TransItemModel> holdList)
        {
            // Each holding becomes a new row carrying only its ClientAccountModel, so every other
            // field starts at the TransItemModel defaults, and the caller's list is never changed.
            TransItemList = new ObservableCollection<TransItemModel>(holdList.Select(x => new TransItemModel(x.ClientAccountModel)).ToList());
            // Only signed trade accounts whose currency matches the session's current currency are
            // offered.
            TradeAccountList = DataCenter.Instance.SignTradeAccount.Where(x => x.CurrencyCode == Session.CurrType).ToList();
        }

        #endregion Constructor

        #region Property

        public ObservableCollection<TransItemModel> TransItemList
        {
            get { return this._transItemList; }
            set
            {
                this._transItemList = value;
                // Raising the change lets a grid bound to this property rebind when the whole
                // collection is replaced.
                OnPropertyChanged("TransItemList");
            }
        }

        public List<TradeAccountModel> TradeAccountList
        {
            get { return this._tradeAccountList; }
            set
            {
                this._tradeAccountList = value;
                OnPropertyChanged("TradeAccountList");
            }
        }

        #endregion Property
    }
}
