/*
 * Drives a WPF screen that queries historical orders over a date range, optionally filtered by
 * product code and buy/sell side, and shows them either as a raw list or as one of two summaries.
 * Query builds the request and saves the dates and filters it used. Its callback converts the
 * returned table through DealTable2Lst into LstHistoryOrder. GetMore then requests later pages
 * with those saved values and appends them. The three Vis* flags record which view is visible, and
 * export, the display-setting lookup and the export check all branch on them in the same order:
 * raw list, summary by side, then summary by date.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
namespace Privirio.Trade.Query.ViewModel
{
    using Privirio.SpotSale.Pickup.Model;
    using Galriro.SpotSale.T2;
    using Privirio.SpotSale.ViewModelBase;
    using Privirio.Trade.Query.Model;
    using COM.Interface;
    using COM.Model;
    using COM.T2;
    using COM.XmlOperate;
    using TORREBEX.Communication;
    using TORREBEX.WPF.Controls;
    using TORREBEX.WPF.Core;
    using System.Threading.Tasks;

    /// <summary>
    /// 订单查询ViewModel
    /// </summary>
    public class HistoryOrderViewModel : DatagridWithDateViewModel, IExport2FileWithName
    {
        /// <summary>
        /// Product code typed by the user; Query reads it when the request is sent, not when it
        /// changes.
        /// </summary>
        private string _prodCode;
        private UserCommand _gatherCommand;
        private RelayCommand<object> _exportPdfCommand;
        private UserCommand _searchCmd;
        private bool _isOpenPop;
        private Visibility _visGatherOpDate;
        private Visibility _visGatherOp;
        /// <summary>
        /// _visNormal is not set in the constructor, so it starts at default(Visibility), which is
        /// Visible; the raw list is therefore the view shown first.
        /// </summary>
        private Visibility _visNormal;
        private ObservableCollection<HistoryOrderModel> _lstHistoryOrder;
        private List<GatherCodeOpModel> _lstGatherCodeOp;
        private List<GatherOpDateModel> _lstGatherOpDate;
        /// <summary>
        /// Cached map from T2 field names to the column names used to read each row; built on the
        /// first conversion and reused for every later page.
        /// </summary>
        private Dictionary<string, string> _prodFormatterDataDic;
        /// <summary>
        /// Filters sent with the last full query. GetMore sends these instead of the live
        /// properties, so later pages match the first one even if the user has edited the product
        /// or side since.
        /// </summary>
        private string _lastQueryProdCode = "";
        private string _lastQueryEntrustBsId = "";

        /// <summary>
        /// 品种代码
        /// </summary>
        public string ProdCode
        {
            get { return _prodCode; }
            set
            {
                if (_prodCode != value)
                {
                    this._prodCode = value;
                    this.OnPropertyChanged("ProdCode");
                }
            }
        }
        /// <summary>
        /// Choices for the side filter, filled by the constructor with exactly one buy entry and
        /// one sell entry.
        /// </summary>
        public List<EntrustBsModel> ListEntrustBs
        {
            // Stored through the base class GetValue/SetValue keyed by the property expression,
            // not through a backing field in this class.
            get { return this.GetValue(() => this.ListEntrustBs); }
            set { this.SetValue(() => this.ListEntrustBs, value); }
        }
        /// <summary>
        /// Null means no side filter; Query then sends an empty side id.
        /// </summary>
        public EntrustBsModel SelectEntrustBs
        {
            get { return this.GetValue(() => this.SelectEntrustBs); }
            set { this.SetValue(() => this.SelectEntrustBs, value); }
        }
        public HistoryOrderViewModel()
            : base()
        {
            _prodCode = "";
            // Default range is the seven days ending today, e.g. an end of the 15th gives a start
            // of the 8th; Date drops the time of day.
            EndDate = DateTime.Now.Date;
            StartDate = EndDate.AddDays(-7);
            _visGatherOpDate = Visibility.Collapsed;
            _visGatherOp = Visibility.Collapsed;
            ListEntrustBs = new List<EntrustBsModel>();
            EntrustBsModel emodelBuy = new EntrustBsModel
            {
                EntrustBsID = TradeDefine.ESTORE_BUY,
                EntrustBsName = TradeKeyValues.GetDictionValue(TradeKeyValues.KVType.EntrustBs, TradeDefine.ESTORE_BUY)
            };
            EntrustBsModel emodelSell = new EntrustBsModel
            {
                EntrustBsID = TradeDefine.ESTORE_SELL,
                EntrustBsName = TradeKeyValues.GetDictionValue(TradeKeyValues.KVType.EntrustBs, TradeDefine.ESTORE_SELL)
            };
            ListEntrustBs.Add(emodelBuy);
            ListEntrustBs.Add(emodelSell);
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="file">导出列表</param>
        /// <param name="result">导出结果</param>
        /// <returns>result</returns>
        public override bool Export2Excel(string file, out string result)
        {
            // Checks run in the same order as GetUseFor and CanExport: raw list first, then the
            // summary by side, and the date summary whenever neither of the others is Visible.
            if (_visNormal == Visibility.Visible)
            {
                return (ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryOrder, T2Language.QueryBuyAndSell, LstHistoryOrder, file, out result));
            }
            if (_visGatherOp == Visibility.Visible)
            {
                return (ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryOrder, T2Language.GatherCodeOp, LstGatherCodeOp, file, out result));
            }
            else
            {
                return (ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryOrder, T2Language.GatherOpDate, LstGatherOpDate, file, out result));
            }
        }

        /// <summary>
        /// 使用语言标志
        /// </summary>
        /// <returns>标志符</returns>
        public string GetUseFor()
        {
            // Picks the display setting that belongs to the visible view, using the same order of
            // checks as Export2Excel.
            if (_visNormal == Visibility.Visible)
            {
                return IniOperate.GetDisplaySetting(TradeSet.Galriro_Tradeset, TradeDefine.FEN_ORDERLIST, enumBizType.TradeType);
            }
            if (_visGatherOp == Visibility.Visible)
            {
                return IniOperate.GetDisplaySetting(TradeSet.Galriro_Tradeset, TradeDefine.FEN_GATHERCODEOP, enumBizType.TradeType);
            }
            else
            {
                return IniOperate.GetDisplaySetting(TradeSet.Galriro_Tradeset, TradeDefine.FEN_GATHEROPDATE, enumBizType.TradeType);
            }
        }

        /// <summary>
        /// CanExport
        /// </summary>
        /// <returns>true&false</returns>
        public override bool CanExport()
        {
            // Export is allowed only when the list behind the visible view has at least one row; a
            // null list counts as empty.
            if (_visNormal == Visibility.Visible)
            {
                if (LstHistoryOrder == null || LstHistoryOrder.Count <= 0)
                    return false;
            }
            else if (_visGatherOp == Visibility.Visible)
            {
                if (LstGatherCodeOp == null || LstGatherCodeOp.Count <= 0)
                    return false;
            }
            else
            {
                if (LstGatherOpDate == null || LstGatherOpDate.Count <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取更多数据方法
        /// </summary>
        public override void GetMore()
        {
            // Advances the paging offset by one page before sending, e.g. from 0 to
            // OnceQueryAmount on the first call; isMoreGetting marks a page request as in flight.
            base.isMoreGetting = true;
            index += T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            // Product and side go out as the values saved by the last full query. If
            // the request cannot be sent, the flags are reset so the screen leaves its loading
            // state.
            if (!T2Func.QueryHistoryOrder(this.lastQueryStartDate, this.lastQueryEndDate, _lastQueryProdCode, _lastQueryEntrustBsId, new OnReceivedDataTableDelegate(QueryMoreHistoryOrder_OnReceivedData), 10, index))
            {
                // Rolls the offset back so that the next attempt asks for the same page again.
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 查询订单流水触发委托
        /// </summary>
        /// <param name="msg">t2的msg</param>
        /// <param name="dt">查询的结果集合</param>
        void QueryMoreHistoryOrder_OnReceivedData(IT2ESBMessage msg, DataTable dt)
        {
            T2Helper.ChangeCMDDateTable(T2FuncPara.QueryHistoryOrder, dt);
            // An empty page means there are no more rows: paging stops and the loading state
            // clears without touching the shown list.
            if (dt == null || dt.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
                return;
            }
            // A short page is the last one. A page of exactly OnceQueryAmount rows leaves isLast
            // false, so one more request is made; if that comes back empty, paging ends through
            // the branch above.
            if (dt.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            ObservableCollection<HistoryOrderModel> tempLstDealOrder = DealTable2Lst(dt);
            // The list is captured here, so the dispatched append goes into the collection that
            // was shown when this page arrived. Rows are appended only when a list is already
            // present.
            ObservableCollection<HistoryOrderModel> lstHistoryOrder = this.LstHistoryOrder;
            if (tempLstDealOrder != null && lstHistoryOrder != null)
            {
                // Items are added through the dispatcher because a WPF-bound ObservableCollection
                // has to be changed on the UI thread; the loading flags clear in the same
                // dispatched action, after the add.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    foreach (var item in tempLstDealOrder)
                    {
                        lstHistoryOrder.Add(item);
                    }
                    this.Visloading = Visibility.Collapsed;
                    this.isMoreGetting = false;
                }));
            }
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="emodel">HistoryOrderModel</param>
        void Export2Pdf(Object emodel)
        {
            // Only a HistoryOrderModel parameter produces a document; null or any other type is
            // ignored.
            if (emodel == null)
                return;
            HistoryOrderModel order = emodel as HistoryOrderModel;
            if (order == null) 
                return;
            // The document is produced on a worker task. Only a failure message goes back to the
            // UI thread, because a window has to be shown there.
            Task.Factory.StartNew(()=>
            {
                string msg;
                // Price and amounts are passed as their ToString text and OrderDate as full
                // DateTime text; the last two text arguments are empty strings.
                if (!WordHelper.OpenWord(order.EntrustBs, order.StockCode, order.StockName, order.OrderPrice.ToString(), order.OrderAmount.ToString(), order.DealAmount.ToString(), 
                    order.OrderTime, order.OrderDate.ToString(), order.OrderNo, "", "", out msg))
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, msg, PrivirioConfig.MsgInfo);
                    }));
                }
            });
        }
        #region "查询"
        /// <summary>
        /// Refreshing reruns a full query with the current filters, starting again from the first
        /// page.
        /// </summary>
        public override void RefreshCurrent()
        {
            Query();
        }
        /// <summary>
        /// 查询订单流水
        /// </summary>
        /// <param name="obj">window</param>
        protected override void Query(object obj)
        {
            Query();
        }
        private void Query()
        {
            // A start date later than the end date is replaced by the end date minus seven days,
            // e.g. a start of the 20th with an end of the 10th becomes a start of the 3rd; both
            // dates are then sent as yyyyMMdd text.
            if (DateTime.Compare(this.StartDate.Date, this.EndDate.Date) > 0)
            {
                this.StartDate = EndDate.AddDays(-7);
            }
            Query(this.StartDate.ToString("yyyyMMdd"), this.EndDate.ToString("yyyyMMdd"));
        }
        /// <summary>
        /// 订单查询流水
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        private void Query(string startDate, string endDate)
        {
            // A new query restarts paging at offset 0 and stores its dates for GetMore.
            index = 0;
            lastQueryEndDate = endDate;
            lastQueryStartDate = startDate;
            Visloading = Visibility.Visible;
            string entrustBsId = "";
            if (SelectEntrustBs != null)
            {
                entrustBsId = SelectEntrustBs.EntrustBsID;
            }
            // The filters are saved before sending, so GetMore can repeat them.
            _lastQueryProdCode = _prodCode;
            _lastQueryEntrustBsId = entrustBsId;
            // If the request cannot be sent, the shown list is cleared and the loading state ends.
            if (!T2Func.QueryHistoryOrder(startDate, endDate, _prodCode, entrustBsId, new OnReceivedDataTableDelegate(QueryHistoryOrderStyle2_OnReceivedData), 10))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryDeal, null);
                LstHistoryOrder = null;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 查询订单流水触发委托
        /// </summary>
        /// <param name="msg">t2的msg</param>
        /// <param name="dt">查询的结果集合</param>
        void QueryHistoryOrderStyle2_OnReceivedData(IT2ESBMessage msg, DataTable dt)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryOrder, dt);
            // No rows clears the list and sets isLast, which stops GetMore. With a null list, the
            // next gather command falls back to the raw view.
            if (dt == null || dt.Rows.Count <= 0)
            {
                LstHistoryOrder = null;
                isLast = true;
                Visloading = Visibility.Collapsed;
                return;
            }
            if (dt.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // Replaces rather than appends, because a full query always starts a new list.
            LstHistoryOrder = DealTable2Lst(dt);
            Visloading = Visibility.Collapsed;
        }
        /// <summary>
        /// 转换数据表到列表
        /// </summary>
        /// <param name="dt">查询的结果集合</param>
        /// <returns>列表</returns>
        ObservableCollection<HistoryOrderModel> DealTable2Lst(DataTable dt)
        {
            ObservableCollection<HistoryOrderModel> lst = new ObservableCollection<HistoryOrderModel>();
            if (dt != null)
            {
                // The column map is built once and reused, so every page is read with the same
                // field-to-column mapping.
                if (_prodFormatterDataDic == null)
                {
                    _prodFormatterDataDic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHistoryOrder, T2Language.QueryBuyAndSell,
                        new List<string>() { T2FieldName.ResultFieldID, T2FieldName.InstrumentID, T2FieldName.Instruments, T2FieldName.ESTOREDATE, T2FieldName.ESTORETIME, T2FieldName.LOCALTIME, T2FieldName.ESTOREPRICE, T2FieldName.BSType, T2FieldName.ESTORESTATUS, T2FieldName.ESTORETOTALQUANTITY, T2FieldName.ORDERQUANTITY, T2FieldName.CANCELQUANTITY, T2FieldName.ACCOUNTID,T2FieldName.MarketID});
                }
                // Holds a 1-based row number within the table passed in; this local hides the
                // paging field of the same name.
                int index = 0;
                // If any row throws, e.g. a date that is not yyyyMMdd text, the loop stops and the
                // list keeps only the rows converted before it. No error reaches the caller.
                try
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        index++;
                        HistoryOrderModel model = new HistoryOrderModel();
                        #region "流水参数赋值"
                        model.Index = index;
                        model.StockCode = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.InstrumentID]);
                        model.StockName = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.Instruments]);
                        model.OrderNo = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.ResultFieldID]);
                        string dateStr = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.ESTOREDATE]);
                        model.OrderDate = DateTime.ParseExact(dateStr, "yyyyMMdd", null);
                        model.OrderTime = FormatterHelper.DealTime(FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.ESTORETIME]));
                        model.RevokeTime = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.LOCALTIME]);
                        // The raw price value is divided by 100, e.g. 12345 becomes 123.45.
                        model.OrderPrice = (Decimal)FormatterHelper.GetColDecimalValue(dt, row, _prodFormatterDataDic[T2FieldName.ESTOREPRICE]) / 100;
                        model.EntrustBs = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.BSType]);
                        model.OrderStatus = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.ESTORESTATUS]);
                        model.OrderAmount = FormatterHelper.GetColIntValue(dt, row, _prodFormatterDataDic[T2FieldName.ESTORETOTALQUANTITY], 1);
                        model.DealAmount = FormatterHelper.GetColIntValue(dt, row, _prodFormatterDataDic[T2FieldName.ORDERQUANTITY]);
                        model.RevokeAmount = FormatterHelper.GetColIntValue(dt, row, _prodFormatterDataDic[T2FieldName.CANCELQUANTITY]);
                        model.TradeAccount = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.ACCOUNTID]);
                        model.MarketID = FormatterHelper.GetColStringValue(dt, row, _prodFormatterDataDic[T2FieldName.MarketID]);
                        #endregion

                        lst.Add(model);
                    }
                }
                catch (Exception)
                {

                }
            }
            return lst;
        }
        #endregion
        /// <summary>
        /// 处理汇总状态
        /// </summary>
        /// <param name="parameter">popup的content内容</param>
        private void CmdParser(object parameter)
        {
            // The popup closes on every choice. With no loaded list only the raw view can be
            // shown, so it is made visible and no summary is built.
            OpenPop = false;
            if (LstHistoryOrder == null)
            {
                if (VisNormal == Visibility.Collapsed)
                {
                    VisNormal = Visibility.Visible;
                    this.VisGatherOpDate = Visibility.Collapsed;
                    this.VisGatherOp = Visibility.Collapsed;
                }
                return;
            }
            // The parameter text selects the view: Normal, ProdCode or EntrustBs. Any other value
            // changes nothing beyond closing the popup.
            switch (parameter.ToString())
            {
                case "Normal":
                    {
                        if (VisNormal == Visibility.Collapsed)
                        {
                            VisGatherOp = Visibility.Collapsed;
                            VisNormal = Visibility.Visible;
                            VisGatherOpDate = Visibility.Collapsed;
                        }
                        break;
                    }
                case "ProdCode":
                    {
                        if (VisGatherOpDate == Visibility.Collapsed)
                        {
                            VisGatherOp = Visibility.Collapsed;
                            VisNormal = Visibility.Collapsed;
                            VisGatherOpDate = Visibility.Visible;
                        }
                        // Groups by code, name, side and order date and sums the ordered and dealt
                        // amounts. For example, two buy orders of one code on one day, at 100
                        // ordered/100 dealt and 200 ordered/50 dealt, give one row of 300 ordered
                        // and 150 dealt. Only rows loaded so far are counted.
                        LstGatherOpDate = LstHistoryOrder.GroupBy(temp => new { temp.StockCode, temp.StockName, temp.EntrustBs, temp.OrderDate }).Select(g => new { g.Key.StockCode, g.Key.StockName, g.Key.EntrustBs, g.Key.OrderDate, SumEntrustAmount = g.Sum(a => a.OrderAmount), SumDealAmount = g.Sum(a => a.DealAmount) }).Select(d => new GatherOpDateModel { StockName = d.StockName, StockCode = d.StockCode, EntrustBs = d.EntrustBs, EntrustAmount = d.SumEntrustAmount, DealAmount = d.SumDealAmount, DealDate = d.OrderDate }).ToList();
                        break;
                    }
                case "EntrustBs":
                    {
                        if (VisGatherOp == Visibility.Collapsed)
                        {
                            VisNormal = Visibility.Collapsed;
                            VisGatherOpDate = Visibility.Collapsed;
                            VisGatherOp = Visibility.Visible;
                        }
                        // Uses the same sums as the date summary but without the date, so orders
                        // for one code and side on different days fall into one row. Both
                        // summaries are rebuilt only when this command runs, so pages appended
                        // later by GetMore appear in them only after the user chooses again.
                        LstGatherCodeOp = LstHistoryOrder.GroupBy(temp => new { temp.StockCode, temp.StockName, temp.EntrustBs }).Select(g => new { g.Key.StockCode, g.Key.StockName, g.Key.EntrustBs, SumEntrustAmount = g.Sum(a => a.OrderAmount), SumDealAmount = g.Sum(a => a.DealAmount) }).Select(d => new GatherCodeOpModel { StockName = d.StockName, StockCode = d.StockCode, EntrustBs = d.EntrustBs, EntrustAmount = d.SumEntrustAmount, DealAmount = d.SumDealAmount }).ToList();
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// 切换汇总命令
        /// </summary>
        public UserCommand CmdGather
        {
            get
            {
                if (this._gatherCommand == null)
                {
                    // Created on first access and then reused, so bindings always receive the same
                    // command instance.
                    this._gatherCommand = new UserCommand(new Action<object>(CmdParser));
                }
                return this._gatherCommand;
            }
        }
        /// <summary>
        /// 导出pdf委托
        /// </summary>
        public RelayCommand<object> CmdExportPDF
        {
            get
            {
                if (this._exportPdfCommand == null)
                {
                    this._exportPdfCommand = new RelayCommand<object>(new Action<object>(Export2Pdf));
                }
                return this._exportPdfCommand;
            }
        }
        /// <summary>
        /// 查询命令
        /// </summary>
        public UserCommand SearchCmd
        {
            get
            {
                if (this._searchCmd == null)
                {
                    // Runs SearchClear, which resets the filters before querying.
                    this._searchCmd = new UserCommand(new Action<object>(SearchClear));
                }
                return this._searchCmd;
            }
        }
        /// <summary>
        /// 清理和查询
        /// </summary>
        /// <param name="obj">命令参数</param>
        protected virtual void SearchClear(object obj)
        {
            // Resets the dates to the last seven days and clears product and side before calling
            // Query. The order matters because Query takes its filters from these properties.
            EndDate = DateTime.Now.Date;
            StartDate = EndDate.AddDays(-7);
            ProdCode = "";
            SelectEntrustBs = null;
            Query();
        }
        /// <summary>
        /// 是否开Popup
        /// </summary>
        public bool OpenPop
        {
            get { return this._isOpenPop; }
            set
            {
                // Like the other setters here, this raises change notification only when the value
                // actually differs.
                if (_isOpenPop != value)
                {
                    _isOpenPop = value;
                    this.OnPropertyChanged("OpenPop");
                }
            }
        }
        /// <summary>
        /// 显示切换汇总图标按钮
        /// </summary>
        public Visibility VisGatherOpDate
        {
            // CmdParser sets the three view flags together, so that one view is Visible and the
            // other two are Collapsed.
            get { return _visGatherOpDate; }
            set
            {
                if (_visGatherOpDate != value)
                {
                    _visGatherOpDate = value;
                    this.OnPropertyChanged("VisGatherOpDate");
                }
            }
        }
        /// <summary>
        /// 显示切换汇总图标按钮
        /// </summary>
        public Visibility VisGatherOp
        {
            get { return _visGatherOp; }
            set
            {
                if (_visGatherOp != value)
                {
                    _visGatherOp = value;
                    this.OnPropertyChanged("VisGatherOp");
                }
            }
        }
        /// <summary>
        /// 显示切换汇总图标按钮
        /// </summary>
        public Visibility VisNormal
        {
            get { return _visNormal; }
            set
            {
                if (_visNormal != value)
                {
                    _visNormal = value;
                    this.OnPropertyChanged("VisNormal");
                }
            }
        }
        /// <summary>
        /// 历史订单流水相关属性
        /// </summary>
        public ObservableCollection<HistoryOrderModel> LstHistoryOrder
        {
            // Assigning a new collection or null notifies the view. Items that GetMore adds to the
            // same collection notify through the collection itself.
            get { return _lstHistoryOrder; }
            set
            {
                if (_lstHistoryOrder != value)
                {
                    _lstHistoryOrder = value;
                    this.OnPropertyChanged("LstHistoryOrder");
                }
            }
        }
        /// <summary>
        /// 汇总查询历史订单相关属性
        /// </summary>
        public List<GatherCodeOpModel> LstGatherCodeOp
        {
            get { return _lstGatherCodeOp; }
            set
            {
                if (_lstGatherCodeOp != value)
                {
                    _lstGatherCodeOp = value;
                    this.OnPropertyChanged("LstGatherCodeOp");
                }
            }
        }
        /// <summary>
        /// 按日期汇总查询历史订单相关属性
        /// </summary>
        public List<GatherOpDateModel> LstGatherOpDate
        {
            get { return _lstGatherOpDate; }
            set
            {
                if (_lstGatherOpDate != value)
                {
                    _lstGatherOpDate = value;
                    this.OnPropertyChanged("LstGatherOpDate");
                }
            }
        }
    }
}
