/*
 * Keeps a local list of pre-sell rows, loaded from the stored "Sell" list, which the user fills
 * from the order form, checks, deletes and later submits. SubmitLocal adds rows after input
 * validation. SelectCmd, CancelCmd and SubmitPreCmd change check marks, remove rows, or hand this
 * view model to SingleTradeCore for sending. SubmitAll and SubmitSelectPre set isSubmitAll and
 * selectCounter, which GetMsg and SendEntrust read, so one of them must run before either. Each
 * row that submits successfully gets PreEntrustFlag set, and RefreshCurrent later removes flagged
 * rows on the UI dispatcher.
 */
using COM.Model;
using COM.Model.TradeModel;
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.Controls.BizHelper;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.HangT2;
using H5SDK;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace EntrustAll.ViewModel
{
    internal class PreSellViewModel:HangSellViewModel
    {
        /// <summary>
        /// 选中的数量
        /// </summary>
        private int selectCounter;
        /// <summary>
        /// Backing list for LstPreBuy. Several members assign this field directly, and those
        /// assignments raise no LstPreBuy change notification.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<COM.Model.TradeModel.HangPreBuyModel> lstPreBuy;

        /// <summary>
        /// Chooses whether SendEntrust sends every row (true) or only checked rows (false).
        /// SubmitAll and SubmitSelectPre set it, and it starts true.
        /// </summary>
        private bool isSubmitAll = true;

        public PreSellViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);
            // Loads the stored list into the field itself, so constructing the view model raises
            // no change notification.
            lstPreBuy = SpotSaleXmlHelper.GetPreLst("Sell");
        }

        /// <summary>
        /// Sends one row on a thread-pool task while the busy overlay is shown. A success flags the
        /// row and queues its removal, and the form is cleared afterwards whatever the outcome.
        /// </summary>
        internal void SubmitSelect(HangPreBuyModel model)
        {
            SetBusy(true);
            Task.Factory.StartNew(() =>
            {
                string result;
                // A row with IsNoName set sends "2" as the entrust property; any other row sends
                // "1".
                string wEntrustProp = model.IsNoName ? "2" : "1";//是否无名股申购
                int reqsno;
                bool isOK = T2Func.SubmitHangEntrust(model.TradeAccount, model.StockCode, model.OrderAmount, model.OrderPrice, "2", "1", wEntrustProp, string.Empty, string.Empty, out result, out reqsno);

                // When results are displayed, the message joins the configured success or failure
                // text with the text returned by the call. When they are not displayed, only a
                // success has any visible effect.
                if (HangSettings.DisplayResult == true)
                {
                    string sMsg;

                    if (isOK)
                    {
                        model.PreEntrustFlag = true;
                        sMsg = IniOperate.GetDisplaySetting("PreSell", "EntrustOK", enumBizType.spotsale);
                        RefreshCurrent();
                    }
                    else
                    {
                        sMsg = IniOperate.GetDisplaySetting("PreSell", "EntrustFail", enumBizType.spotsale);
                    }
                    MsgHelper.ShowMsg(string.Format("{0}\r\n{1}", sMsg,result));
                }
                else if (isOK)
                {
                    model.PreEntrustFlag = true;
                    RefreshCurrent();
                }
                // Runs after both branches, so the form is cleared and the overlay hidden even
                // when the send fails.
                ClearData();
                SetBusy(false);
            });
        }
        private System.Windows.Visibility visBusy = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 忙碌时隐藏界面用
        /// </summary>
        public System.Windows.Visibility VisBusy
        {
            get { return visBusy; }
            set
            {
                if (visBusy != value)
                {
                    visBusy = value;
                    OnPropertyChanged("VisBusy");
                }
            }
        }

        /// <summary>
        /// Maps the busy flag onto the overlay: true shows it and false collapses it.
        /// </summary>
        public override void SetBusy(bool isBusy)
        {
            if (isBusy)
            {
                VisBusy = System.Windows.Visibility.Visible;
            }
            else
            {
                VisBusy = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Joins the two configured texts and fills {0} with selectCounter. For example, after
        /// SubmitSelectPre counts 3 checked rows, the count shown is 3.
        /// </summary>
        public override string GetMsg()
        {           
            return string.Format(PriceHelper.LinkString(IniOperate.GetDisplaySetting("PreSell", "SubmitMultyEntrustInfo", enumBizType.spotsale), IniOperate.GetDisplaySetting("PreSell", "ConfirmEntrust", enumBizType.spotsale)), selectCounter);
        }

        /// <summary>
        /// Resets both outcome flags to true, then clears isAllFail on each success and
        /// isAllSuccess on each failure. Only the last failure's message is kept for result.
        /// Example: with three rows where the second fails, both flags end false, result holds the
        /// second row's message, and the method returns false. With no rows sent, the result is
        /// empty and the method returns true.
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            isAllSuccess = true;
            isAllFail = true;
            string sReturn = string.Empty;
            string sMessage;
            if (isSubmitAll)
            {
                foreach (var item in lstPreBuy)
                {
                    string wEntrustProp = item.IsNoName ? "2" : "1";//是否无名股申购
                    int reqsno;
                    isOK = T2Func.SubmitHangEntrust(item.TradeAccount, item.StockCode, item.OrderAmount, item.OrderPrice, "2", "1", wEntrustProp, string.Empty, string.Empty, out sMessage, out reqsno);

                    if (isOK == false)
                    {
                        sReturn = sMessage;
                        isAllSuccess = false;
                        item.PreEntrustFlag = false;
                    }
                    else
                    {
                        item.PreEntrustFlag = true;
                        isAllFail = false;
                    }
                }
            }
            else
            {
                // In selected mode, unchecked rows are skipped and keep their current
                // PreEntrustFlag.
                foreach (var item in lstPreBuy)
                {
                    if (item.IsCheck)
                    {
                        string wEntrustProp = item.IsNoName ? "2" : "1";//是否无名股申购
                        int reqsno;
                        isOK = T2Func.SubmitHangEntrust(item.TradeAccount, item.StockCode, item.OrderAmount, item.OrderPrice, "2", "1", wEntrustProp, string.Empty, string.Empty, out sMessage, out reqsno);

                        if (isOK == false)
                        {
                            sReturn = sMessage;
                            isAllSuccess = false;
                            item.PreEntrustFlag = false;
                        }
                        else
                        {
                            item.PreEntrustFlag = true;
                            isAllFail = false;
                        }
                    }
                }
            }
            result = sReturn;
            return isAllSuccess;
        }

        /// <summary>
        /// Queues the removal on the UI dispatcher because SubmitSelect calls this from a
        /// background task, and a WPF-bound ObservableCollection has to change on the dispatcher
        /// thread.
        /// </summary>
        public override void RefreshCurrent()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(RemovePreEntrust));
        }

        /// <summary>
        /// Removes every row whose PreEntrustFlag is set, so submitted rows drop out of the list.
        /// </summary>
        private void RemovePreEntrust()
        {
            for (int i = 0; i < lstPreBuy.Count; i++)
            {
                if (lstPreBuy[i].PreEntrustFlag == true)
                {
                    lstPreBuy.RemoveAt(i);
                    System.Threading.Thread.Sleep(200);

                    // Steps back after RemoveAt so the row that shifted into index i is checked
                    // too. Example: with rows [A flagged, B flagged, C], A is removed at i=0, i
                    // returns to 0, B is removed, and C stays.
                    i--;
                }
            }
        }

        public override void Refresh()
        {
            SubHQ(false);
            // A null TradeAccount also passes this test; only an empty string skips the balance
            // query.
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
            }
        }

        public override void LoadPage()
        {
            // Reloading takes the stored "Sell" list again, with the rows added on this page.
            LstPreBuy = SpotSaleXmlHelper.GetPreLst("Sell");
            base.LoadPage();
        }

        #region 属性
        private bool enableLocal = true;
        /// <summary>
        /// 添加到预卖列表
        /// </summary>
        public bool EnableLocal
        {
            get { return enableLocal; }
            set
            {
                if (enableLocal != value)
                {
                    enableLocal = value;
                    OnPropertyChanged("EnableLocal");
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<COM.Model.TradeModel.HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            set
            {
                if (lstPreBuy != value)
                {
                    lstPreBuy = value;
                    OnPropertyChanged("LstPreBuy");
                }
            }
        }
        #endregion

        public override bool CanExport()
        {
            // Export is unavailable when the list is null or has no rows.
            return (lstPreBuy != null && lstPreBuy.Count > 0);
        }

        public override string GetUseFor()
        {
            return "预卖出";
        }

        public override bool Export2Excel(string file, out string result)
        {
            // Passes the list with a fixed id and grid name to the shared export helper; its
            // result message comes back through result.
            return ExcelHelper.GetExprotLst(990000, "dgvHangPreEntrust", lstPreBuy, file, out result);
        }

        public override bool CanGetMore()
        {
            // Always false for this page.
            return false;
        }

        #region 命令

        private COM.Model.UserCommand selectCmd;
        public COM.Model.UserCommand SelectCmd
        {
            // Each command is created on first access and then reused for later bindings.
            get
            {
                if (selectCmd == null)
                {
                    selectCmd = new UserCommand(SelectCancel);
                }
                return selectCmd;
            }
        }

        private COM.Model.UserCommand cancelCmd;
        public COM.Model.UserCommand CancelCmd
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

        private TORREBEX.WPF.Core.RelayCommand<object> submitPreCmd;
        public TORREBEX.WPF.Core.RelayCommand<object> SubmitPreCmd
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

        private TORREBEX.WPF.Core.RelayCommand cmdSubmitLocal;
        public TORREBEX.WPF.Core.RelayCommand CmdSubmitLocal
        {
            get
            {
                if (cmdSubmitLocal == null)
                {
                    cmdSubmitLocal = new RelayCommand(SubmitLocal);
                }
                return cmdSubmitLocal;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Disables the add button while the input is validated and the row is added. Both exit
        /// paths turn it back on, so a failed validation does not leave the button disabled.
        /// </summary>
        private void SubmitLocal()
        {
            EnableLocal = false;
            string msg = string.Empty;

            if (CheckInputCore.CheckXHTYInput(this, this, ref msg) == false)
            {
                HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                EnableLocal = true;
                return;
            }
            Add2Lst();
            HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting("PreSell", "AddPreOk", enumBizType.spotsale), PrivirioConfig.MsgInfo, MessageBoxButton.OK);
            ClearData();
            EnableLocal = true;
        }

        /// <summary>
        /// Copies the current form values into a new row. PreEntrustFlag starts false so that
        /// RemovePreEntrust does not drop the row before it has been submitted.
        /// </summary>
        private void Add2Lst()
        {
            HangPreBuyModel model = new HangPreBuyModel
            {
                StockCode = StockCode,
                StockName = StockName,
                OrderAmount = Amount,
                OrderPrice = Price,
                IsNoName = IsNoName,
                PreEntrustFlag = false,
                TradeAccount = TradeAccount
            };
            Add2LstInternal(model);
        }

        private void Add2LstInternal(HangPreBuyModel model)
        {
            // Creates the list when none was loaded, assigning the field rather than the property.
            if (lstPreBuy == null)
            {
                lstPreBuy = new System.Collections.ObjectModel.ObservableCollection<HangPreBuyModel>();
            }
            lstPreBuy.Add(model);
        }

        /// <summary>
        /// The parameter is converted with Convert.ToInt32 and matched against the enumOptType
        /// values. A null parameter, an empty list or an unmatched value does nothing, and a
        /// non-numeric string makes Convert throw.
        /// </summary>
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
            switch (Convert.ToInt32(obj))
            {
                case (int)enumOptType.全选:
                    SelectAll();
                    break;
                case (int)enumOptType.全不选:
                    UnSelectAll();
                    break;
                case (int)enumOptType.反选:
                    ReverseAll();
                    break;
                default:
                    break;
            }
        }

        private void ReverseAll()
        {
            foreach (var item in lstPreBuy)
            {
                item.IsCheck = !item.IsCheck;
            }
        }
        private void UnSelectAll()
        {
            foreach (var item in lstPreBuy)
            {
                item.IsCheck = false;
            }
        }
        private void SelectAll()
        {
            foreach (var item in lstPreBuy)
            {
                item.IsCheck = true;
            }
        }

        /// <summary>
        /// A null parameter removes only the checked rows; any other value removes every row.
        /// Either way, nothing is removed unless the user answers Yes.
        /// </summary>
        private void CancelOrder(object obj)
        {
            if (lstPreBuy == null || lstPreBuy.Count < 1)
            {
                return;
            }
            if (obj == null)
            {
                string msg = "是否删除选中的预卖单？";
                if (MessageBoxResult.Yes == HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
                {
                    RemoveSelect();
                }
            }
            else
            {
                string msg = "是否删除所有的预卖单？";
                if (MessageBoxResult.Yes == HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
                {
                    RemoveAll();
                }
            }
        }

        /// <summary>
        /// Uses the same step-back-after-RemoveAt pattern as RemovePreEntrust, so adjacent checked
        /// rows are all removed.
        /// </summary>
        private void RemoveSelect()
        {
            for (int i = 0; i < lstPreBuy.Count; i++)
            {
                if (lstPreBuy[i].IsCheck == true)
                {
                    lstPreBuy.RemoveAt(i);
                    i--;
                }
            }
        }
        private void RemoveAll()
        {
            lstPreBuy.Clear();
        }

        /// <summary>
        /// A null parameter submits the checked rows; any non-null parameter submits every row.
        /// </summary>
        private void SubmitPre(object obj)
        {
            if (lstPreBuy == null || lstPreBuy.Count < 1)
            {
                return;
            }
            if (obj == null)
            {
                SubmitSelectPre();
            }
            else
            {
                SubmitAll();
            }
        }

        /// <summary>
        /// Checks every row so the list matches what SendEntrust will send, and sets the counter
        /// that GetMsg shows to the full row count.
        /// </summary>
        private void SubmitAll()
        {
            isSubmitAll = true;
            selectCounter = lstPreBuy.Count;
            foreach (var item in lstPreBuy)
            {
                item.IsCheck = true;
            }
            SingleTradeCore.SendSingleEntrust(this);
        }

        /// <summary>
        /// Counts the checked rows for GetMsg. With none checked it returns without sending and
        /// leaves isSubmitAll unchanged.
        /// </summary>
        private void SubmitSelectPre()
        {
            selectCounter = 0;
            foreach (var item in lstPreBuy)
            {
                if (item.IsCheck == true)
                {
                    selectCounter++;
                }
            }
            if (selectCounter < 1)
            {
                return;
            }
            isSubmitAll = false;
            SingleTradeCore.SendSingleEntrust(this);
        }

        #endregion
    }
}
