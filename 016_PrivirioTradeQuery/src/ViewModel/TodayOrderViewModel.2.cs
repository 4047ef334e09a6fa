/*
 * Backs the today's-orders grid. QueryOrder, reached through Query or RefreshCurrent, fetches the
 * first page using the buy/sell and status filters, sorts it descending by order number and
 * replaces LstTodayEntrust. GetMore fetches the next page at an advancing offset and appends it on
 * the UI dispatcher. Both go through ChangeQueryResult, which turns each result row into a
 * TodayOrderModel and keeps running order, deal and revoke totals in the single LstSummery entry,
 * so a fresh query resets those totals before paging resumes. Double-clicking a row tries to
 * revoke that order after status and optional confirmation checks. The single instance is created
 * lazily through GetVm.
 */
namespace Privirio.Trade.Query.ViewModel
{
    using COM.Interface;
    using COM.Model;
    using COM.T2;
    using COM.XmlOperate;
    using PRIVIRIO.Controls.BizHelper;
    using Galriro.SpotSale.T2;
    using Privirio.SpotSale.ViewModelBase;
    using Privirio.Trade.HangCtrl;
    using Privirio.Trade.Query.Model;
    using TORREBEX.Communication;
    using TORREBEX.WPF.Controls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows;

    public class TodayOrderViewModel : DataGridViewModelBase, IDoubleClick, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Status filter sent with each query; HandleQueryEntrustStatus rebuilds it from
        /// SelectEntrustState just before every request.
        /// </summary>
        private string _sOrderStatusStr;
        /// <summary>
        /// Shared instance handed out by GetVm; the constructor is private, so GetVm is the only
        /// way to obtain the view model.
        /// </summary>
        private static TodayOrderViewModel instance;
        /// <summary>
        /// Maps output field keys to result column names; built on the first ChangeQueryResult call
        /// and reused for every later page.
        /// </summary>
        private Dictionary<string, string> m_tagdic;
        private ObservableCollection<TodayOrderModel> m_TodayEntrust;
        private ObservableCollection<TodayEntrustSumModel> m_TodayEntrustSum;
        private Visibility m_VisOrder;
        /// <summary>
        /// Row last passed to MouseDoubleClick, kept even after the revoke attempt finishes.
        /// </summary>
        private TodayOrderModel _todayOrder;

        private TodayOrderViewModel()
        {
            this._sOrderStatusStr = "";
            // SelectBS 0 means no buy/sell filter: it is sent as an empty string rather than "0".
            this.m_VisOrder = Visibility.Collapsed;
            this.SelectBS = 0;
        }

        public static TodayOrderViewModel GetVm()
        {
            // Created on first request only; later calls return the same object, so grid data and
            // filters persist across uses.
            if (instance == null)
            {
                instance = new TodayOrderViewModel();
            }
            return instance;
        }

        public override bool Export2Excel(string file, out string result)
        {
            // Exports the rows currently held in the list, including any pages appended by
            // GetMore.
            return ExcelHelper.GetExprotLst(Galriro.SpotSale.T2.T2FuncCons.QueryTodayOrder, Galriro.SpotSale.T2.T2FuncCons.Table, this.m_TodayEntrust, file, out result);
        }

        public string GetUseFor()
        {
            // Reads the display setting stored under the key for today's orders, using the
            // configured business type.
            return IniOperate.GetDisplaySetting(Galriro.SpotSale.T2.T2FuncCons.普通类, "当日委托", (enumBizType) PrivirioConfig.BizType);
        }

        public override bool CanExport()
        {
            // Export is offered only when at least one row is loaded; a null list also disables
            // it.
            return ((this.m_TodayEntrust != null) && (this.m_TodayEntrust.Count > 0));
        }

        public override void RefreshCurrent()
        {
            this.QueryOrder();
        }

        public override void GetMore()
        {
            // The flags are set before the request so the loading indicator shows and another
            // GetMore is held off while the page is pending.
            this.isMoreGetting = true;
            this.Visloading = Visibility.Visible;
            // Advances the offset one page ahead; with page size N the second page asks from
            // offset N, the third from 2N.
            this.index += T2Data.OnceQueryAmount;

            string s = "";
            if (this.SelectBS == 0)
            {
            	s = "";
            }
            else
            {
                s = this.SelectBS.ToString();
            }
            //委托状态
            HandleQueryEntrustStatus();
            
            // The callback either ends paging on an empty result or appends the converted rows; a
            // false return means the request was not issued, handled below.
            if (!T2Func.QueryTodayOrder("2416", delegate(IT2ESBMessage a, DataTable g)
            {
                // The helper is called before the null check, so it also receives a null table
                // when the query returns nothing.
                T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryTodayOrder, g);
                if ((g == null) || (g.Rows.Count <= 0))
                {
                	this.isLast = true;
                    this.Visloading = Visibility.Collapsed;
                    this.isMoreGetting = false;
                	return;
                }
                // A short page marks the end: with page size N, receiving fewer than N rows sets
                // isLast so no further page is requested.
                if (g.Rows.Count < T2Data.OnceQueryAmount) this.isLast = true;
                else this.isLast = false;

                // bRefresh false makes the totals continue from the current summary instead of
                // restarting at zero.
                var temp = ChangeQueryResult(g, false);
                if (temp != null && m_TodayEntrust != null)
                {
                    // The list is captured here so the queued append adds to the collection that
                    // existed when the page arrived.
                    var target = this.m_TodayEntrust;
                    // The append and the flag resets run later on the UI dispatcher, because the
                    // bound collection is changed there.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(()=>{
                        foreach (var item in temp)
                        {
                            target.Add(item);
                        }
                        Visloading = Visibility.Collapsed;
                        isMoreGetting = false;
               
                    }));

                }
            }, this.index, s, _sOrderStatusStr))
            {
                // Rolls the offset back so the next GetMore asks for the same page again.
                this.index -= T2Data.OnceQueryAmount;
                this.isLast = false;
                this.isMoreGetting = false;
                this.Visloading = Visibility.Collapsed;
            }

        }

        protected override void Query(object obj)
        {
            this.QueryOrder();
        }

        private void HandleQueryEntrustStatus()
        {
            // Values 0 to 5 each select a fixed status string, 0 meaning no status filter; any
            // other value leaves the previous string in place.
            if (this.SelectEntrustState == 0)
            {
                this._sOrderStatusStr = "";
            }
            else if (this.SelectEntrustState == 1)
            {
                this._sOrderStatusStr = "094";
            }
            else if (this.SelectEntrustState == 2)
            {
                this._sOrderStatusStr = "5220060";
            }
            else if (this.SelectEntrustState == 3)
            {
                this._sOrderStatusStr = "6220030";
            }
            else if (this.SelectEntrustState == 4)
            {
                this._sOrderStatusStr = "0020012";
            }
            else if (this.SelectEntrustState == 5)
            {
                this._sOrderStatusStr = "8220020";
            }
        }

        private void QueryOrder()
        {
            // The totals and the offset are reset first, because ChangeQueryResult with bRefresh
            // true starts counting from zero and paging restarts at offset 0.
            this.LstSummery[0].RevokeAmount = 0;
            this.LstSummery[0].DealAmount = 0;
            this.LstSummery[0].OrderAmount = 0;
            this.index = 0;
            this.Visloading = Visibility.Visible;

            string s = "";
            if (this.SelectBS == 0)
            {
                s = "";
            }
            else
            {
                s = this.SelectBS.ToString();
            }
            //委托状态
            HandleQueryEntrustStatus();
            if (!T2Func.QueryTodayOrder("2416", delegate(IT2ESBMessage a, DataTable g)
            {
                T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryTodayOrder, g);
                if ((g == null) || (g.Rows.Count <= 0))
                {
                	// An empty result clears the grid by setting the list to null, which also
                	// raises the property change.
                	this.LstTodayEntrust = null;
                    this.Visloading = Visibility.Collapsed;
                    this.isLast = true;
                	return;
                }
                if (g.Rows.Count < T2Data.OnceQueryAmount) this.isLast = true;
                else this.isLast = false;
                // Sorting through the default view and ToTable produces a new table whose rows run
                // descending by the order-number column.
                System.Data.DataView dv = g.DefaultView;

                dv.Sort = "委托编号 Desc";
                g = dv.ToTable();

                // Replacing the whole collection, rather than appending, is what lets GetMore
                // later add pages to this same instance.
                this.LstTodayEntrust = ChangeQueryResult(g, true);

                this.Visloading = Visibility.Collapsed;
            }, 0, s, this._sOrderStatusStr))
            {
                // When the request cannot be issued the helper is still called, with null, and the
                // grid is cleared as if nothing had been found.
                T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryTodayOrder, null);
                this.LstTodayEntrust = null;
                this.Visloading = Visibility.Collapsed;
            }
        }

        //被更多加载和刷新所共用，修改代码时要小心
        private ObservableCollection<TodayOrderModel> ChangeQueryResult(DataTable rst,bool bRefresh =true )
        {
            // Always returns a new collection, empty when the table has no rows, and never null.
            ObservableCollection<TodayOrderModel> lstResult = new ObservableCollection<TodayOrderModel>();
            
            if (m_tagdic == null)
            {
            	m_tagdic = FormatterHelper.GetT2OutParaDic(Galriro.SpotSale.T2.T2FuncCons.QueryTodayOrder, Galriro.SpotSale.T2.T2FuncCons.Table, new List<string>
                {
                    COM.T2.T2FuncFeild.FundAccount, 
                    COM.T2.T2FuncFeild.EWTH, 
                    COM.T2.T2FuncFeild.EWTIME, 
                    COM.T2.T2FuncFeild.ZT, 
                    COM.T2.T2FuncFeild.GPDM, 
                    COM.T2.T2FuncFeild.GPMC, 
                    COM.T2.T2FuncFeild.TradeAccount, 
                    COM.T2.T2FuncFeild.GDDM, 
                    COM.T2.T2FuncFeild.CDSL, 
                    COM.T2.T2FuncFeild.EWJG, 
                    COM.T2.T2FuncFeild.EWSL, 
                    COM.T2.T2FuncFeild.CJSL, 
                    COM.T2.T2FuncFeild.Ewxx, 
                    COM.T2.T2FuncFeild.EWFS, 
                    COM.T2.T2FuncFeild.Dj,
                    COM.T2.T2FuncFeild.WithdrawTime, 
                    COM.T2.T2FuncFeild.BS
                });
            }

            int rowNumber = 0;
            int _iOrderAmount, _iDealAmount, _iRevokeAmount;
            // Example: with totals of 500 ordered and no refresh, a page with rows ordering 100
            // and 200 leaves OrderAmount at 800.
            if (bRefresh)
            {
                _iOrderAmount = 0;
                _iDealAmount = 0;
                _iRevokeAmount = 0;
            }
            else
            {
                _iRevokeAmount = LstSummery[0].RevokeAmount;
                _iDealAmount = LstSummery[0].DealAmount;
                _iOrderAmount = LstSummery[0].OrderAmount;
            }

            foreach (DataRow temp in rst.Rows)
            {
                // Numbering restarts at 1 on each call, so it counts rows within the page passed
                // in.
                rowNumber++;
                TodayOrderModel model = new TodayOrderModel();
                model.Index = rowNumber;
                model.OrderNo = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.EWTH]);
                model.OrderTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.EWTIME]));
                // A withdraw time of "0" is shown as an empty string; any other value is formatted
                // by DealTime.
                if (FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.WithdrawTime]) != "0")
                {
                    model.WithdrawTime =
                        FormatterHelper.DealTime(FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.WithdrawTime]));
                }
                else
                {
                    model.WithdrawTime = "";
                }
                model.OrderStatus = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.ZT]);
                model.EntrustBs = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.BS]);
                model.TradeAccount = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.TradeAccount]);
                model.StockCode = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.GPDM]);
                model.StockName = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.GPMC]);
                // The raw price is divided by 100, so a stored 1250 is shown as 12.5.
                model.OrderPrice = FormatterHelper.GetColDecimalValue(rst, temp, this.m_tagdic[T2FuncFeild.EWJG]) / 100;
                model.OrderAmount = FormatterHelper.GetColIntValue(rst, temp, this.m_tagdic[T2FuncFeild.EWSL], 0, true);
                model.DealAmount = FormatterHelper.GetColIntValue(rst, temp, this.m_tagdic[T2FuncFeild.CJSL], 0, true);
                model.RevokeAmount = FormatterHelper.GetColIntValue(rst, temp, this.m_tagdic[T2FuncFeild.CDSL], 0, true);
                model.EntrustWay = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.EWFS]);
                model.FrozenBalance = FormatterHelper.GetColDecimalValue(rst, temp, this.m_tagdic[T2FuncFeild.Dj]);
                model.EntrustProp = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.Ewxx]);
                model.MarketId = FormatterHelper.GetColStringValue(rst, temp, this.m_tagdic[T2FuncFeild.GDDM]);
                // The row colour is derived from the buy/sell flag read just above.
                model.RowForeground = PRIVIRIO.Controls.Converter.SpotSellConvert.String2Foreground(model.EntrustBs);
                // Read by column name directly rather than through m_tagdic; the DataRow indexer
                // throws if the table lacks that column. This value, not OrderNo, is what the
                // revoke call sends.
                model.EntrustNO=temp[T2FuncFeild.EWBH].ToString();
                _iOrderAmount += model.OrderAmount;
                _iDealAmount += model.DealAmount;
                _iRevokeAmount += model.RevokeAmount;
                lstResult.Add(model);
            }
            // The totals are written back after the loop, so the summary row reflects every row
            // converted so far across pages.
            LstSummery[0].RevokeAmount = _iRevokeAmount;
            LstSummery[0].DealAmount = _iDealAmount;
            LstSummery[0].OrderAmount = _iOrderAmount;

            return lstResult;
        }

        #region Property

        public ObservableCollection<TodayOrderModel> LstTodayEntrust
        {
            get
            {
                return this.m_TodayEntrust;
            }
            set
            {
                if (this.m_TodayEntrust != value)
                {
                    this.m_TodayEntrust = value;
                    base.OnPropertyChanged("LstTodayEntrust");
                }
            }
        }

        public ObservableCollection<TodayEntrustSumModel> LstSummery
        {
            get
            {
                // Created on first read with one zeroed entry, so LstSummery[0] exists whenever
                // the getter builds the collection.
                if (this.m_TodayEntrustSum == null)
                {
                    this.m_TodayEntrustSum = new ObservableCollection<TodayEntrustSumModel>();
                    this.m_TodayEntrustSum.Add(new TodayEntrustSumModel
                    {
                        RevokeAmount = 0,
                        DealAmount = 0,
                        OrderAmount = 0
                    });
                }
                return this.m_TodayEntrustSum;
            }
            set
            {
                if (this.m_TodayEntrustSum != value)
                {
                    this.m_TodayEntrustSum = value;
                }
            }
        }

        public Visibility VisOrder
        {
            get
            {
                return this.m_VisOrder;
            }
            set
            {
                if (this.m_VisOrder != value)
                {
                    this.m_VisOrder = value;
                    base.OnPropertyChanged("VisOrder");
                }
            }
        }

        public int SelectBS
        {
            get
            {
                return base.GetValue<int>(() => SelectBS);
            }
            set
            {
                base.SetValue<int>(() => SelectBS, value);
            }
        }

        public int SelectEntrustState
        {
            get
            {
                return base.GetValue<int>(() => SelectEntrustState);
            }
            set
            {
                base.SetValue<int>(() => SelectEntrustState, value);
            }
        }

        #endregion

        public void MouseDoubleClick(object obj)
        {
            // Anything that is not a TodayOrderModel is ignored, so double-clicks on other targets
            // do nothing.
            _todayOrder = obj as TodayOrderModel;

            if (_todayOrder == null)
            {
                return;
            }

            Cancellation(_todayOrder);
        }

        /// <summary> 撤销委托(目前买卖均可撤销) </summary>
        private bool Cancellation(TodayOrderModel model)
        {
            bool bReQuery = false;
            string ErrorInfo = string.Empty;

            // Orders in the statuses listed below are refused with a message before any
            // confirmation or request.
            if (model == null) return false;

            //已撤单和已成交的,不能撤销!
            if (model.OrderStatus == "2200030" || model.OrderStatus == "2200060" 
                || model.OrderStatus == "已成交" || model.OrderStatus == "2200020")
            {
                HsMessageBox.Show("该委托单处于不可撤销状态！");
                return false;
            }

            // The confirmation dialog appears only when this setting is on; otherwise the revoke
            // is sent at once.
            if (HangSettings.SumbitEntrustInfo)
            {
                var _strBase = IniOperate.GetPagePartList(enumBizType.HangSP, "广发集中竞价-买入确认");
                // The labels are read from an ini page section and joined into a template; if the
                // section is missing, the template and the dialog text are empty.
                string strSP = _strBase == null ? string.Empty : PriceHelper.LinkString(new string[] { IniOperate.GetContentStr(_strBase, "交易帐号"), IniOperate.GetContentStr(_strBase, "委托编号"), IniOperate.GetContentStr(_strBase, "委托代码"), IniOperate.GetContentStr(_strBase, "委托人"), IniOperate.GetContentStr(_strBase, "委托价格"), IniOperate.GetContentStr(_strBase, "委托数量"), IniOperate.GetContentStr(_strBase, "买卖标志") });
                 
                // string.Format fills the template with account, order number, code, name, price,
                // amount and buy/sell flag, in that order.
                string _sDialogText = string.Format(strSP, model.TradeAccount, model.OrderNo, model.StockCode, model.StockName, model.OrderPrice, model.OrderAmount, model.EntrustBs);
                // Any answer other than Yes cancels the revoke without sending it.
                if (MessageBoxResult.Yes != HsMessageBox.Show(Application.Current.MainWindow, _sDialogText, PrivirioConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
                {
                    return false;
                }
            }
            if (!T2Func.HangSubmitRevoke(model.TradeAccount, model.EntrustNO, ref ErrorInfo, ""))
            {
                // Invoke is synchronous, so bReQuery is set by the user's answer before it is
                // tested below.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    string strFault = IniOperate.GetDisplaySetting(Galriro.SpotSale.T2.T2FuncCons.Fault, "Please_Define_Keyword1", (enumBizType)PrivirioConfig.BizType);
                    if (MessageBoxResult.Yes == HsMessageBox.Show(Application.Current.MainWindow, strFault + Galriro.SpotSale.T2.T2FuncCons.Colon + ErrorInfo + Galriro.SpotSale.T2.T2FuncCons.Colon +
                        IniOperate.GetDisplaySetting(Galriro.SpotSale.T2.T2FuncCons.Fault, "Please_Define_Keyword2", (enumBizType)PrivirioConfig.BizType)
                        , PrivirioConfig.MsgInfo, MessageBoxButton.YesNo))
                    {
                        bReQuery = true;
                    }
                }));
                if (bReQuery)
                {
                    // Yes retries the same order recursively, and keeps doing so as long as each
                    // attempt fails and the user answers Yes; the outer call still returns false.
                    Cancellation(model);
                }

                return false;
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // On success the returned message text is appended to the completion message
                    // shown to the user.
                    HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting(Galriro.SpotSale.T2.T2FuncCons.Fault, "查询已完成", (enumBizType)PrivirioConfig.BizType) + Galriro.SpotSale.T2.T2FuncCons.Colon + ErrorInfo,
                        PrivirioConfig.MsgInfo, MessageBoxButton.OK);
                }));
            // The refresh is optional; when it runs it resets the summary and reloads the first
            // page through QueryOrder.
            if (HangSettings.IsRefresh)
            {
                RefreshCurrent();
            }

            return true;
        }

    }
}
