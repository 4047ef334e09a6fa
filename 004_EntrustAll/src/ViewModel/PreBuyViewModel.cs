/*
 * Keeps a local list of pre-buy orders, loaded from the "Buy" entries of SpotSaleXmlHelper, and
 * submits them as buy entrusts. SubmitLocal validates the entry form and appends it as a new row.
 * The select commands tick, clear or invert rows, and the cancel command deletes selected or all
 * rows after confirmation. SubmitAll and SubmitSelectPre set isSubmitAll and selectCounter, which
 * SendEntrust and GetMsg read, then hand this view model to SingleTradeCore.SendSingleEntrust.
 * Rows that submit successfully get PreEntrustFlag set, and RefreshCurrent removes them from the
 * list on the UI dispatcher.
 */
using System;
using System.Linq;
using PRIVIRIO.Controls.ViewModel;
using COM.TradeCore;
using System.Collections.ObjectModel;
using TORREBEX.WPF.Core;
using PRIVIRIO.Controls.BizHelper;
using COM.Model.TradeModel;
using COM.XmlOperate;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.HangT2;
using System.Threading.Tasks;
using System.Windows;
using COM.Model;

namespace EntrustAll.ViewModel
{
    class PreBuyViewModel : HangBuyViewModel
    {
        /// <summary>
        /// Number of rows the next batch submission covers. GetMsg inserts it into the confirmation
        /// text.
        /// </summary>
        private int selectCounter = 0;
        /// <summary>
        /// Rows for the grid; each row carries its own account, code, amount, price and name-type
        /// flag.
        /// </summary>
        private ObservableCollection<HangPreBuyModel> lstPreBuy;
        private RelayCommand cmdSubmitLocal;
        /// <summary>
        /// 全选
        /// </summary>
        private UserCommand selectCmd;
        /// <summary>
        /// 删除
        /// </summary>
        private UserCommand cancelCmd;
        private RelayCommand<object> submitPreCmd;
        /// <summary>
        /// true 代表提交的是全部行
        /// </summary>
        private bool isSubmitAll = true;
        /// <summary>
        /// Bound through VisBusy; SetBusy switches it between Visible and Collapsed.
        /// </summary>
        private Visibility visBusy = Visibility.Collapsed;
        /// <summary>
        /// 处理过快点击提交单子
        /// </summary>
        private bool enableLocal = true;
        public PreBuyViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);

            // Assigned to the field directly, so no LstPreBuy change notification is raised here;
            // LoadPage reloads through the property.
            lstPreBuy = SpotSaleXmlHelper.GetPreLst("Buy");
        }
        public Visibility VisBusy
        {
            get { return visBusy; }
            set
            {
                if (visBusy == value)
                {
                    return;
                }
                visBusy = value;
                OnPropertyChanged("VisBusy");
            }
        }

        public bool EnableLocal
        {
            get { return enableLocal; }
            set
            {
                if (enableLocal == value)
                {
                    return;
                }
                enableLocal = value;
                OnPropertyChanged("EnableLocal");
            }
        }
        public ObservableCollection<HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            set
            {
                if (lstPreBuy == value)
                {
                    return;
                }
                lstPreBuy = value;
                OnPropertyChanged("LstPreBuy");
            }
        }
        /// <summary>
        /// 提交预买单
        /// </summary>
        /// <param name="model"></param>
        internal void SubmitSelect(HangPreBuyModel model)
        {
            // Submits one row on a worker task while the busy overlay is shown; the caller does
            // not wait for the result.
            SetBusy(true);
            Task.Factory.StartNew(() =>
                {
                    string result;
                    //0 无名业务 1 实名业务 2 指定交易
                    string legalType = model.IsNoName ? "2" : "1";
                    int ReqId;
                    // Amount and price come from the row, not the entry form. Both text arguments
                    // after legalType are empty.
                    bool isOk = T2Func.SubmitHangEntrust(model.TradeAccount,
                        model.StockCode, model.OrderAmount,
                        model.OrderPrice, "1", "1", legalType, string.Empty, string.Empty,
                        out result, out  ReqId);
                    if (HangSettings.DisplayResult)
                    {
                        string msg;
                        if (isOk)
                        {
                            // The flag marks the row for RemovePreEntrust, which RefreshCurrent
                            // queues on the dispatcher. The flag is set whether or not the result
                            // is displayed.
                            model.PreEntrustFlag = true;
                            msg = IniOperate.GetDisplaySetting("PreBuy", "EntrustOK", enumBizType.SpotSale);
                            RefreshCurrent();
                        }
                        else
                        {
                            msg = IniOperate.GetDisplaySetting("PreBuy", "EntrustFail", enumBizType.SpotSale);
                        }
                        //显示结果
                        MsgHelper.ShowMsg(string.Format("{0}\r\n{1}", msg, result));
                    }
                    else if (isOk)
                    {
                        model.PreEntrustFlag = true;
                        RefreshCurrent();
                    }

                    // The form is cleared and the overlay hidden after success or failure alike.
                    ClearData();
                    SetBusy(false);
                });
        }
        public override bool CanExport()
        {
            // Export is offered only when at least one row exists; a null list counts as empty.
            return lstPreBuy != null && lstPreBuy.Count > 0;
        }
        public override string GetUseFor()
        {
            return "预买入";
        }
        public override bool Export2Excel(string file, out string result)
        {
            // The numeric id and the grid name are passed through unchanged to ExcelHelper.
            return ExcelHelper.GetExprotLst(990000, "dgvHangPreEntrust", lstPreBuy, file, out result);
        }
        public override void LoadPage()
        {
            // Re-reads the stored rows through the property so the grid is notified, then runs the
            // base page loading.
            LstPreBuy = SpotSaleXmlHelper.GetPreLst("Buy");
            base.LoadPage();
        }
        public override void SetBusy(bool isBusy)
        {
            if (isBusy)
            {
                VisBusy = Visibility.Visible;
            }
            else
            {
                VisBusy = Visibility.Collapsed;
            }
        }
        public override string GetMsg()
        {
            return string.Format(
                PriceHelper.LinkString(
                IniOperate.GetDisplaySetting("PreBuy", "SubmitMultyEntrustInfo", enumBizType.SpotSale),
                IniOperate.GetDisplaySetting("PreBuy", "ConfirmEntrust", enumBizType.SpotSale)), selectCounter);
        }

        public override bool SendEntrust(out string result)
        {
            // Both flags start true. Each failed row clears isAllSuccess and each successful row
            // clears isAllFail, so mixed results leave both false.
            isAllSuccess = true;
            isAllFail = true;

            string failMsg = string.Empty;
            string msg;
            if (isSubmitAll)
            {
                // In submit-all mode every row is sent regardless of IsCheck.
                foreach (HangPreBuyModel model in lstPreBuy)
                {
                    //0 无名业务 1 实名业务 2 指定交易
                    string legalType = model.IsNoName ? "2" : "1";
                    int ReqId;
                    this.isOK = T2Func.SubmitHangEntrust(model.TradeAccount,
                        model.StockCode, model.OrderAmount,
                        model.OrderPrice,"1", "1", legalType, string.Empty, string.Empty,
                    out msg , out ReqId);
                    if (!this.isOK)
                    {
                        // Only the last failure message survives. Example: three rows with the
                        // second failing return false with the second row's message, and isAllFail
                        // ends false.
                        failMsg = msg;
                        model.PreEntrustFlag = false;
                        isAllSuccess = false;
                        continue;
                    }
                    else
                    {
                        this.isAllFail = false;
                        model.PreEntrustFlag = true;
                    }
                }
            }
            else
            {
                foreach (HangPreBuyModel model in lstPreBuy)
                {
                    if (model.IsCheck)
                    {
                        //0 无名业务 1 实名业务 2 指定交易
                        string legalType = model.IsNoName ? "2" : "1";
                        int ReqId;
                        this.isOK = T2Func.SubmitHangEntrust(model.TradeAccount,
                            model.StockCode, model.OrderAmount,
                            model.OrderPrice, "1","1", legalType, string.Empty, string.Empty,
                        out msg, out ReqId);
                        if (!this.isOK)
                        {
                            failMsg = msg;
                            isAllSuccess = false;
                            model.PreEntrustFlag = false;
                        }
                        else
                        {
                            this.isAllFail = false;
                            model.PreEntrustFlag = true;
                        }
                    }
                }
            }
            // With no failures the result is empty and true is returned. The same holds if no row
            // was checked in selection mode, since both flags keep their start values.
            result = failMsg;
            return isAllSuccess;
        }

        public override void RefreshCurrent()
        {
            // Runs on the dispatcher because SubmitSelect calls this from a worker task, and the
            // row list must be changed on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(RemovePreEntrust));
        }
        public override void Refresh()
        {
            // Unsubscribes quotes, then reloads the balance only when an account is set.
            SubHQ(false);
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
            }
        }

        /// <summary>
        /// 是否可以查询更多的委托流水
        /// </summary>
        /// <returns></returns>
        public override bool CanGetMore()
        {
            // Always false; the pre-buy list has no further pages to fetch.
            return false;
        }
        public RelayCommand CmdSubmitLocal
        {
            get
            {
                // Each command is created on first access and the same instance is returned
                // afterwards.
                if (cmdSubmitLocal == null)
                {
                    cmdSubmitLocal = new RelayCommand(
                        SubmitLocal);
                }
                return cmdSubmitLocal;
            }
        }
        public UserCommand SelectCmd
        {
            get
            {
                if (selectCmd == null)
                {
                    selectCmd = new UserCommand(SelectCancel);
                }
                return selectCmd;
            }
        }
        public UserCommand CancelCmd
        {
            get
            {
                if (cancelCmd == null)
                {
                    cancelCmd = new UserCommand(CancelOrder);
                }
                return cancelCmd;
            }
        }
        public RelayCommand<object> SubmitPreCmd
        {
            get
            {
                if (submitPreCmd == null)
                {
                    submitPreCmd = new RelayCommand<object>(SubmitPre);
                }
                return submitPreCmd;
            }
        }

        private void SubmitLocal()
        {
            // Disabled before validation and re-enabled on both the failure and the success path,
            // so a second click cannot add the same row while a message box is open.
            EnableLocal = false;
            string result = string.Empty;
            // The view model is passed as both arguments to CheckXHTYInput; a false result leaves
            // the form untouched.
            if (!CheckInputCore.CheckXHTYInput(this, this, ref result))
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show(
                    Application.Current.MainWindow,
                    result,
                    PrivirioConfig.MsgInfo,
                    MessageBoxButton.OK);
                EnableLocal = true;
                return;
            }
            Add2Lst();
            TORREBEX.WPF.Controls.HsMessageBox.Show(
                 Application.Current.MainWindow,
                 IniOperate.GetDisplaySetting("PreBuy", "AddPreOk", enumBizType.SpotSale),
                 PrivirioConfig.MsgInfo,
                 MessageBoxButton.OK);

            EnableLocal = true;
            // The form is cleared only after the confirmation box has been dismissed.
            ClearData();
        }
        private void Add2Lst()
        {
            // Snapshots the current form values into a new unsubmitted row.
            HangPreBuyModel model = new HangPreBuyModel()
            {
                StockCode = this.StockCode,
                StockName = this.StockName,
                OrderAmount = this.Amount,
                OrderPrice = this.Price,
                IsNoName = this.IsNoName,
                PreEntrustFlag = false,
                TradeAccount = this.TradeAccount,
            };
            Add2LstInternal(model);
        }
        private void Add2LstInternal(HangPreBuyModel model)
        {
            // Creates the collection on the field when none exists, so that first creation raises
            // no LstPreBuy notification.
            if (lstPreBuy == null)
            {
                lstPreBuy = new ObservableCollection<HangPreBuyModel>();
            }
            lstPreBuy.Add(model);
        }
        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCancel(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (lstPreBuy == null || lstPreBuy.Count < 1)
            {
                return;
            }
            // Convert.ToInt32 accepts a numeric string such as "10" from a command parameter.
            // Other numbers are ignored, and a non-numeric value throws.
            switch (Convert.ToInt32(obj))
            {
                /*全 选*/
                case 1:
                    SelectAll();
                    break;
                /*全 清*/
                case 0:
                    UnSelectAll();
                    break;
                /*全 反*/
                case 10:
                    ReverseAll();
                    break;
            }
        }
        private void ReverseAll()
        {
            foreach (HangPreBuyModel model in lstPreBuy)
            {
                model.IsCheck = !model.IsCheck;
            }
        }
        private void UnSelectAll()
        {
            foreach (HangPreBuyModel model in lstPreBuy)
            {
                model.IsCheck = false;
            }
        }
        private void SelectAll()
        {
            foreach (HangPreBuyModel model in lstPreBuy)
            {
                model.IsCheck = true;
            }
        }
        /// <summary>
        /// 撤销 
        /// </summary>
        /// <param name="obj"></param>
        private void CancelOrder(object obj)
        {
            if (lstPreBuy == null || lstPreBuy.Count < 1)
            {
                return;
            }
            // A null parameter deletes only ticked rows; any non-null parameter deletes every row.
            // Both paths ask first, with Yes as the default button.
            if (obj == null)
            {
                //删除选择的
                string msg = "是否删除选中的预买单？";
                if (TORREBEX.WPF.Controls.HsMessageBox.Show(
                    Application.Current.MainWindow,
                    msg,
                    PrivirioConfig.MsgInfo,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Asterisk, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    RemoveSelect();
                }
            }
            else
            {
                //删除所有的
                string msg = "是否删除所有的预买单？";
                if (TORREBEX.WPF.Controls.HsMessageBox.Show(
                    Application.Current.MainWindow,
                    msg,
                    PrivirioConfig.MsgInfo,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Asterisk, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    RemoveAll();
                }
            }
        }
        /// <summary>
        /// 删除选中的行
        /// </summary>
        private void RemoveSelect()
        {
            // Stepping i back after RemoveAt re-checks the row that shifted into slot i. Example:
            // with A and B ticked and C not, A is removed at 0, B then sits at 0 and is removed,
            // and C stays.
            for (int i = 0; i < lstPreBuy.Count; i++)
            {
                if (lstPreBuy[i].IsCheck)
                {
                    lstPreBuy.RemoveAt(i);
                    i--;
                }
            }
        }
        private void RemovePreEntrust()
        {
            // Uses the same index step-back as RemoveSelect, and pauses 200 ms after each removed
            // row.
            for (int i = 0; i < lstPreBuy.Count; i++)
            {
                if (lstPreBuy[i].PreEntrustFlag)
                {
                    lstPreBuy.RemoveAt(i);
                    System.Threading.Thread.Sleep(200);
                    i--;
                }
            }
        }
        private void RemoveAll()
        {
            lstPreBuy.Clear();
        }
        private void SubmitPre(object obj)
        {
            if (lstPreBuy == null || lstPreBuy.Count < 1)
            {
                return;
            }
            // A null parameter submits only ticked rows; any non-null parameter submits every row.
            if (obj == null)
            {
                SubmitSelectPre();
                return;
            }
            SubmitAll();
        }
        private void SubmitAll()
        {
            this.isSubmitAll = true;
            // Every row counts, ticked or not.
            this.selectCounter = this.lstPreBuy.Count;
            SingleTradeCore.SendSingleEntrust(this);
        }
        internal void SubmitSelectPre()
        {
            this.selectCounter = 0;
            //统计是否有需要提交的
            foreach (HangPreBuyModel model in lstPreBuy)
            {
                if (model.IsCheck)
                {
                    selectCounter++;
                }
            }
            // With nothing ticked it returns before sending, and isSubmitAll keeps its previous
            // value.
            if (selectCounter < 1)
            {
                return;
            }
            isSubmitAll = false;
            SingleTradeCore.SendSingleEntrust(this);
        }
    }
}
