/*
 * Splits one order into several orders that go out one at a time on a timer. SubmitTrade checks
 * the input and copies account, code, price, price step and per-order amount into the Submitted
 * fields. It sends the first order at once and starts the timer; each tick sends the next order.
 * When all are sent, the last tick waits on every send task and then shows a completion notice.
 * SyncRoot guards CurrentOrder across ticks and StopEntrust, and -1 marks that no batch is
 * running. Holdings, asset refresh and export go to the view model from
 * AssetAndHoldViewModel.GetHoldVm.
 */
using System;
using System.Timers;
using System.Windows;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System.Threading.Tasks;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Dialog.View;
using XwRdDQOfivDPMUowB6;

namespace SplitEntrust
{
    /// <summary>
    /// 拆单委托
    /// </summary>
    internal class SplitEntrustViewModel : EntrustPanelBase, ITradeFunc, IExport2File, ITradeViewModelSet, IStopSend, IUpdataWithAction, IUpdataUC
    {
        /// <summary>
        /// 同步对象
        /// </summary>
        protected object SyncRoot;

        /// <summary>
        /// 提交的委托总数量
        /// </summary>
        protected int SubmittedAmount;

        /// <summary>
        /// 拆分的委托笔数
        /// </summary>
        protected int OrderCount;

        /// <summary>
        /// 已发送的委托任务
        /// </summary>
        protected Task[] SendTasks;

        /// <summary>
        /// 当前发送的委托序号，初始为-1
        /// </summary>
        protected int CurrentOrder;

        /// <summary>
        /// 提交的账户
        /// </summary>
        protected string SubmittedAccount;

        /// <summary>
        /// 提交的代码
        /// </summary>
        protected string SubmittedStockCode;

        /// <summary>
        /// 每笔委托数量
        /// </summary>
        protected int AmountPerOrder;

        /// <summary>
        /// 提交的价格
        /// </summary>
        protected decimal SubmittedPrice;

        /// <summary>
        /// 提交的价格步长
        /// </summary>
        protected decimal SubmittedPriceStep;

        /// <summary>
        /// Set through SetIsLatest and forced back to true by LoadPage.
        /// </summary>
        private bool isLatest;

        /// <summary>
        /// 发送委托的定时器
        /// </summary>
        private Timer sendTimer;

        protected bool IsSending;

        private AssetAndHoldViewModel holderAndAssetVm;//持仓和资金信息 
        private string stockName;
        private int splitAmount;
        /// <summary>
        /// Timer interval in milliseconds, starting at PrivirioConfig.BatchTimeSpan; it is read
        /// only when the timer starts, so changing it during a batch has no effect until the next
        /// one.
        /// </summary>
        private int sendInterval;
        private decimal orderPriceStep;
        private bool enableBtn;
        private RelayCommand cmdStopEntrust;
        private RelayCommand cmdClearInput;

        public SplitEntrustViewModel(bool isTranslate) : base(isTranslate)
        {
            SyncRoot = new object();
            CurrentOrder = -1;
            isLatest = true;
            // Starting at 1 means a submit without editing the split sends a single order.
            splitAmount = 1;
            sendInterval = PrivirioConfig.BatchTimeSpan;
            enableBtn = true;
            holderAndAssetVm = AssetAndHoldViewModel.GetHoldVm();
        }

        public void SetStockName(string value)
        {
            stockName = value;
        }

        public string GetStockName()
        {
            return stockName;
        }

        /// <summary>
        /// 持仓和资金信息
        /// </summary>
        public AssetAndHoldViewModel GetHoldViewModel()
        {
            return holderAndAssetVm;
        }

        /// <summary>
        /// 拆分笔数
        /// </summary>
        public int SplitAmount
        {
            get { return splitAmount; }
            set
            {
                // Equal values return early, so no PropertyChanged is raised for them.
                if (splitAmount == value)
                {
                    return;
                }
                splitAmount = value;
                base.OnPropertyChanged("SplitAmount");
            }
        }

        /// <summary>
        /// 发送间隔
        /// </summary>
        public int SendInterval
        {
            get { return sendInterval; }
            set
            {
                if (sendInterval == value)
                {
                    return;
                }
                sendInterval = value;
                base.OnPropertyChanged("SendInterval");
            }
        }

        /// <summary>
        /// 委托价格步长
        /// </summary>
        public decimal OrderPriceStep
        {
            get { return orderPriceStep; }
            set
            {
                if (orderPriceStep == value)
                {
                    return;
                }
                orderPriceStep = value;
                base.OnPropertyChanged("OrderPriceStep");
            }
        }

        /// <summary>
        /// 按钮是否可用
        /// </summary>
        public bool EnableBtn
        {
            get { return enableBtn; }
            set
            {
                if (enableBtn == value)
                {
                    return;
                }
                enableBtn = value;
                base.OnPropertyChanged("EnableBtn");
            }
        }

        /// <summary>
        /// 停止委托
        /// </summary>
        public RelayCommand CmdStopEntrust
        {
            get
            {
                if (cmdStopEntrust == null)
                {
                    cmdStopEntrust = new RelayCommand(new Action(StopEntrust));
                }
                return cmdStopEntrust;
            }
        }

        /// <summary>
        /// 清空输入
        /// </summary>
        public RelayCommand CmdClearInput
        {
            get
            {
                if (cmdClearInput == null)
                {
                    cmdClearInput = new RelayCommand(new Action(ClearInput));
                }
                return cmdClearInput;
            }
        }

        private void StopEntrust()
        {
            // Under SyncRoot the timer stops and CurrentOrder goes back to -1, so a tick already
            // waiting on the lock finds no batch and returns; sent tasks are not awaited and no
            // completion notice appears.
            lock (SyncRoot)
            {
                StopSendTimer();
                CurrentOrder = -1;
            }
            // These run outside the lock; SetBusy(false) re-enables the buttons through EnableBtn.
            ClearData();
            SetBusy(false);
        }

        private void ClearInput()
        {
            // When IsFollow is set, LoadPage fills the price from the last price, so clearing
            // leaves the price as it is.
            if (!IsFollow)
            {
                base.Price = 0m;
            }
            base.Amount = 0;
            // SubmitTrade later treats a SplitAmount of 0 as one order.
            SplitAmount = 0;
            SendInterval = PrivirioConfig.BatchTimeSpan;
            OrderPriceStep = 0.00m;
        }

        /// <summary>
        /// 启动发送定时器
        /// </summary>
        protected void StartSendTimer()
        {
            // A single timer is created with its Elapsed handler attached; later batches reuse it
            // and set Interval from sendInterval each time.
            if (sendTimer == null)
            {
                sendTimer = new Timer();
                sendTimer.Elapsed += new ElapsedEventHandler(OnSendTimerElapsed);
            }
            sendTimer.Interval = sendInterval;
            sendTimer.Start();
        }

        /// <summary>
        /// 停止发送定时器
        /// </summary>
        protected void StopSendTimer()
        {
            // Returns quietly if no batch has ever created the timer.
            if (sendTimer == null)
            {
                return;
            }
            sendTimer.Stop();
        }

        /// <summary>
        /// Runs on a thread-pool thread each interval. Example with SplitAmount 3 and SendInterval
        /// 500: order 0 goes out in SubmitTrade at 0 ms, and the ticks at 500 and 1000 ms send
        /// orders 1 and 2. The tick at 1500 ms finds CurrentOrder 2 = OrderCount - 1, so it stops
        /// the timer and waits on all three tasks.
        /// </summary>
        private void OnSendTimerElapsed(object sender, ElapsedEventArgs e)
        {
            lock (SyncRoot)
            {
                // -1 means StopEntrust or the final tick has ended the batch, so late ticks do
                // nothing.
                if (CurrentOrder < 0)
                {
                    return;
                }
                if (CurrentOrder < OrderCount - 1)
                {
                    CurrentOrder++;
                    SendTasks[CurrentOrder] = SingleTradeCore.SendMultyEntrust(this);
                    return;
                }
                StopSendTimer();
                CurrentOrder = -1;
                // ContinueWhenAll runs OnSendCompleted once every send task has finished, without
                // blocking the timer thread.
                Task.Factory.ContinueWhenAll(SendTasks, new Action<Task[]>(OnSendCompleted));
            }
        }

        public void SetIsLatest(bool latest)
        {
            isLatest = latest;
        }

        /// <summary>
        /// 根据持仓设置代码和价格
        /// </summary>
        public void SetFromHold(object item)
        {
            if (item == null)
            {
                return;
            }
            // Items that are not HoldModel are ignored; a holding supplies its code and last
            // price.
            HoldModel hold = item as HoldModel;
            if (hold != null)
            {
                base.StockCode = hold.ProdCode;
                base.Price = hold.LastPrice;
            }
        }

        public void Update()
        {
            // If no quote stock is selected, the code becomes null.
            base.StockCode = Database.QuoteStock?.ProdCode;
        }

        public Action GetAction()
        {
            return new Action(OnUpdateAction);
        }

        public void Stop()
        {
            StopEntrust();
        }

        public override void SetBusy(bool busy)
        {
            // Busy state and button state are opposite: EnableBtn is false while a batch is
            // sending.
            EnableBtn = !busy;
        }

        protected override void SubmitTrade(object parameter)
        {
            // Input passes when the amount is valid or EnableAmount is set; if CheckMultyEntrust
            // then rejects the order, nothing more happens here, and if the input fails an
            // input-error message is shown.
            if (IsAmountValid() || EnableAmount)
            {
                if (SingleTradeCore.CheckMultyEntrust(this, this, this))
                {
                    SubmittedAccount = base.SelectAccount.TradeAccount;
                    // A split of 0 or less becomes one order. Integer division drops the
                    // remainder: Amount 1000 split 3 gives AmountPerOrder 333, while
                    // SubmittedAmount keeps 1000.
                    OrderCount = splitAmount > 0 ? splitAmount : 1;
                    AmountPerOrder = base.Amount / OrderCount;
                    SubmittedAmount = base.Amount;
                    SubmittedPrice = base.Price;
                    SubmittedPriceStep = OrderPriceStep;
                    SubmittedStockCode = base.StockCode;
                    SetBusy(true);
                    SendTasks = new Task[OrderCount];
                    // CurrentOrder is expected to be -1 here, the value the constructor,
                    // StopEntrust and the final tick leave it at, so this increment picks slot 0.
                    CurrentOrder++;
                    SendTasks[CurrentOrder] = SingleTradeCore.SendMultyEntrust(this);
                    // The first order has already gone out; the timer sends the rest, one per
                    // interval.
                    StartSendTimer();
                    return;
                }
            }
            else
            {
                string errorInfo = IniOperate.GetDisplaySetting("Message", "CheckInput");
                HsMessageBox.Show(Application.Current.MainWindow, errorInfo, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 检查是否满足导出操作
        /// </summary>
        /// <returns>是否满足数据类型</returns>
        public bool CanExport()
        {
            return holderAndAssetVm.CanExport();
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="fileName">导出默认路径</param>
        /// <param name="outPath">导出文件路径</param>
        /// <returns>导出成功或者失败</returns>
        public bool Export2Excel(string fileName,out string outPath)
        {
            return holderAndAssetVm.Export2Excel(fileName, out outPath);
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            if (SelectAccount != null)
            {
                // Account data is reloaded only when an account is selected; holdings and assets
                // are refreshed either way.
                SetAccout(SelectAccount.TradeAccount, StockCode);              
            }
            //重新持仓和资金
            holderAndAssetVm.RefreshHold("可约库持仓数据.json");
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        public void LoadPage()
        {
            if (!isLatest)
            {
                isLatest = true;
            }
            // lastPx is read before subscribing, so in follow mode the price starts from the
            // current last price.
            lastPx = HQForTradeHelper.Instance.GetLastPx();
            // With IsLinkHq, Database.QuoteStock goes straight to MsgHandle; otherwise
            // currentStock is registered with the quote helper.
            if (TradeSettings.IsLinkHq)
            {
                MsgHandle(Database.QuoteStock, null);
            }
            else
            {
                HQForTradeHelper.Instance.SetCurrentStock(currentStock, true);
            }
            if (IsFollow)
            {
                base.Price = lastPx;
            }
            HQForTradeHelper helper = HQForTradeHelper.Instance;
            // Each LoadPage adds both handlers. UnLoadPage removes them with equal delegates (same
            // target and method), so the two calls should stay paired to avoid handling events
            // twice.
            helper.ReciveCurStock += new HQForTradeHelper.OnRecivedHq(OnReciveCurStock);
            Database.OnQuoteStockChangeEvent += new Action<Stock, EventArgs>(MsgHandle);
            Refresh();
        }

        /// <summary>
        /// 卸载页面
        /// </summary>
        public void UnLoadPage()
        {
            Database.OnQuoteStockChangeEvent -= new Action<Stock, EventArgs>(MsgHandle);
            HQForTradeHelper helper = HQForTradeHelper.Instance;
            helper.ReciveCurStock -= new HQForTradeHelper.OnRecivedHq(OnReciveCurStock);
        }

        private void OnSendCompleted(Task[] tasks)
        {
            string message = IniOperate.GetDisplaySetting("Message", "SendFinished");
            // The continuation runs off the UI thread, so the notice is shown through the
            // dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                new SysNotice { NTitle = message, NContent = message }.Show();
            }));
            // ClearData and SetBusy(false) run directly on the continuation's thread after the
            // notice is queued.
            ClearData();
            SetBusy(false);
        }

        private void OnUpdateAction()
        {
            Update();
        }
    }
}
