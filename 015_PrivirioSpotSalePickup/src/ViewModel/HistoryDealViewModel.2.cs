/*
 * Loads historical deal records for a date range through an asynchronous T2 query, converts the
 * returned DataTable into HistoryDealModel rows on a background task, and shows them raw or in one
 * of two grouped forms. VisNormal, VisGatherOp and VisGatherOpDate act as a three-way switch:
 * GatherDeal and the two gather methods make one of them visible and collapse the others, and
 * Export2Excel and CanExport follow whichever is visible. The grouped lists are cached through
 * isLatest and the has* flags, and Callback clears those flags so the next gather rebuilds from
 * fresh data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Privirio.SpotSale.Pickup.Model;
using TORREBEX.Communication;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using Galriro.SpotSale.T2;


namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// 历史成交
    /// </summary>
    public class HistoryDealViewModel : Privirio.SpotSale.ViewModelBase.DatagridWithDateViewModel
    {
        #region 属性

        /// <summary>
        /// Popup flag; GatherDeal sets it back to false whenever a gather option is chosen.
        /// </summary>
        private bool openPop = false;
        public bool OpenPop
        {
            get { return openPop; }
            set
            {
                if (openPop == value)
                    return;
                openPop = value;
                OnPropertyChanged("OpenPop");
            }
        }

        /// <summary>
        /// Visibility of the view grouped by product, entrust way and date; starts collapsed.
        /// </summary>
        private Visibility visGatherOpDate = Visibility.Collapsed;
        public Visibility VisGatherOpDate
        {
            get { return visGatherOpDate; }
            set
            {
                if (this.visGatherOpDate != value)
                {
                    this.visGatherOpDate = value;
                    this.OnPropertyChanged("VisGatherOpDate");
                }
            }
        }

        /// <summary>
        /// Visibility of the view grouped by product and entrust way; starts collapsed.
        /// </summary>
        private Visibility visGatherOp = Visibility.Collapsed;
        public Visibility VisGatherOp
        {
            get { return visGatherOp; }
            set
            {
                if (this.visGatherOp != value)
                {
                    this.visGatherOp = value;
                    this.OnPropertyChanged("VisGatherOp");
                }
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as Visibility.Visible (the enum's zero value), which
        /// makes the raw deal list the initial view.
        /// </summary>
        private Visibility visNormal;
        public Visibility VisNormal
        {
            get { return visNormal; }
            set
            {
                if (this.visNormal != value)
                {
                    this.visNormal = value;
                    this.OnPropertyChanged("VisNormal");
                }
            }
        }

        /// <summary>
        /// Rows grouped by product code, product name and entrust way, rebuilt by GatherByOp.
        /// </summary>
        private List<GatherCodeOpModel> lstGatherCodeOp;
        public List<GatherCodeOpModel> LstGatherCodeOp
        {
            get { return lstGatherCodeOp; }
            set
            {
                if (this.lstGatherCodeOp != value)
                {
                    this.lstGatherCodeOp = value;
                    this.OnPropertyChanged("LstGatherCodeOp");
                }
            }
        }

        /// <summary>
        /// Rows grouped like LstGatherCodeOp but also split by OccurDate, rebuilt by
        /// GatherByOpDate.
        /// </summary>
        private List<GatherOpDateModel> lstGatherOpDate;
        public List<GatherOpDateModel> LstGatherOpDate
        {
            get { return lstGatherOpDate; }
            set
            {
                if (lstGatherOpDate != value)
                {
                    lstGatherOpDate = value;
                    OnPropertyChanged("LstGatherOpDate");
                }
            }
        }

        /// <summary>
        /// 历史成交
        /// </summary>
        public ObservableCollection<HistoryDealModel> LstHistoryDeal
        {
            // Stored through the base class GetValue/SetValue; set by the Callback continuation
            // and set to null when the query fails or returns no rows.
            get { return GetValue(() => LstHistoryDeal); }
            set { SetValue(() => LstHistoryDeal, value); }
        }

        /// <summary>
        /// Created on first access; runs GatherDeal with the command parameter that selects the
        /// view.
        /// </summary>
        private UserCommand cmdGather;
        public UserCommand CmdGather
        {
            get
            {
                if (cmdGather == null)
                    cmdGather = new UserCommand(new Action<object>(GatherDeal));
                return cmdGather;
            }
        }

        #endregion

        #region Query
        /// <summary>
        /// If the start date is after the end date, the start is moved to one day before the end,
        /// e.g. start on the 10th and end on the 5th gives a start on the 4th.
        /// </summary>
        protected override void Query(object obj)
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-1);
            }
            QueryHistoryDeal(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// Re-runs the query over the current range with the same start-date correction as Query.
        /// </summary>
        public override void RefreshCurrent()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-1);
            }
            QueryHistoryDeal(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }
        #endregion


        /// <summary>
        /// Exports the list of whichever view is visible; the grid name passed selects the column
        /// layout. When neither the normal nor the per-op view is visible, the date-grouped list is
        /// exported.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            if (visNormal == Visibility.Visible)
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, "dgvSpotSaleHistoryDeal", LstHistoryDeal, file, out result);
            else if (visGatherOp == Visibility.Visible)
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, "dgvSpotSaleGatherOp", lstGatherCodeOp, file, out result);
            else
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryHistoryDeal, "dgvSpotSaleGatherOpDate", lstGatherOpDate, file, out result);
        }

        /// <summary>
        /// Checks the views in the same order as Export2Excel and returns false when the visible
        /// view's list is null or empty.
        /// </summary>
        public override bool CanExport()
        {
            if (visNormal == Visibility.Visible)
            {
                if (LstHistoryDeal == null || LstHistoryDeal.Count <= 0)
                {
                    return false;
                }
            }
            else if (visGatherOp == Visibility.Visible)
            {
                if (lstGatherCodeOp == null || lstGatherCodeOp.Count <= 0)
                {
                    return false;
                }
            }
            else
            {
                if (lstGatherOpDate == null || lstGatherOpDate.Count <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        #region 按操作类型汇总

        /// <summary>
        /// isLatest is true when the grouped lists were built from the current LstHistoryDeal;
        /// hasOpGather records that the per-op grouping has been built since the last callback.
        /// </summary>
        private bool isLatest;
        private bool hasOpGather;
        /// <summary>
        /// 按操作类型汇总
        /// </summary>
        private void GatherByOp()
        {
            // Switches the view only when it is not already shown, so no needless change
            // notifications are raised.
            if (visGatherOp == Visibility.Collapsed)
            {
                VisNormal = Visibility.Collapsed;
                VisGatherOpDate = Visibility.Collapsed;
                VisGatherOp = Visibility.Visible;
            }

            // Reuses the cached grouping when it is still current; a new Callback clears both
            // flags and forces a rebuild.
            if (isLatest && hasOpGather)
                return;

            isLatest = true;
            hasOpGather = true;
            // Two rows with the same code, name and way, amounts 100 and 200 and money 1000 and
            // 2600, become one row with amount 300 and balance 3600.
            var occurDatel = from tmp in LstHistoryDeal
                             group tmp by new
                             {
                                 tmp.ProdCode,
                                 tmp.ProdName,
                                 tmp.EntrustWay,
                             }
                                 into g
                                 select new
                                 {
                                     ProdCode = g.Key.ProdCode,
                                     ProdName = g.Key.ProdName,
                                     EntrustWay = g.Key.EntrustWay,
                                     SumAmount = g.Sum(a => a.DealAmount),
                                     SumBalance = g.Sum(a => a.DealMoney),

                                 };

            List<GatherCodeOpModel> lst = new List<GatherCodeOpModel>();
            foreach (var t in occurDatel)
            {
                GatherCodeOpModel model = new GatherCodeOpModel();
                model.StockName = t.ProdName;
                model.StockCode = t.ProdCode;
                model.EntrustWay = t.EntrustWay;
                model.DealAmount = t.SumAmount;
                model.DealBalance = t.SumBalance;
                // Average price is total money over total amount, so the example row gets 3600 /
                // 300 = 12; a zero total amount yields 0 instead of dividing by zero.
                model.AvgBalance = t.SumAmount == 0 ? 0 : t.SumBalance / t.SumAmount;
                lst.Add(model);
            }

            LstGatherCodeOp = lst;
        }
        #endregion

        #region 按操作类型和交易日汇总

        /// <summary>
        /// Kept separate from hasOpGather so each grouped view is cached on its own while isLatest
        /// is shared by both.
        /// </summary>
        private bool hasOpDateGather;
        /// <summary>
        /// 按操作类型和交易日汇总
        /// </summary>
        private void GatherByOpDate()
        {
            if (visGatherOpDate == Visibility.Collapsed)
            {
                VisGatherOp = Visibility.Collapsed;
                VisNormal = Visibility.Collapsed;
                VisGatherOpDate = Visibility.Visible;
            }

            // Building the per-op view first sets isLatest but not this flag, so the date view is
            // still built on its first request.
            if (isLatest && hasOpDateGather)
                return;

            hasOpDateGather = true;
            isLatest = true;
            // Adding OccurDate to the key means one product and way traded on two days gives two
            // rows.
            var occurDatel = from tmp in LstHistoryDeal
                             group tmp by new 
                             {
                                 tmp.ProdCode,
                                 tmp.ProdName,
                                 tmp.EntrustWay,
                                 tmp.OccurDate,
                             }
                                 into g
                                 select new
                                 {
                                     ProdCode = g.Key.ProdCode,
                                     ProdName = g.Key.ProdName,
                                     EntrustWay=g.Key.EntrustWay,
                                     DealDate = g.Key.OccurDate,
                                     SumAmount = g.Sum(a => a.DealAmount),
                                     SumBalance = g.Sum(a => a.DealMoney),

                                 };

            List<GatherOpDateModel> lst = new List<GatherOpDateModel>();
            foreach(var t in occurDatel)
            {
                GatherOpDateModel model = new GatherOpDateModel();
                model.StockName = t.ProdName;
                model.StockCode = t.ProdCode;
                model.EntrustWay = t.EntrustWay;
                model.DealAmount = t.SumAmount;
                model.DealBalance = t.SumBalance;
                model.AvgBalance = t.SumAmount == 0 ? 0 : t.SumBalance / t.SumAmount;
                model.DealDate = t.DealDate;
                lst.Add(model);
            }

            LstGatherOpDate = lst;
        }

        #endregion

        /// <summary>
        /// Parameter "0" shows the raw list, "2" groups by product and way, "3" also by date; any
        /// other value only closes the popup.
        /// </summary>
        private void GatherDeal(object obj)
        {
            OpenPop = false;
            // With no data loaded there is nothing to group, so the view falls back to the raw
            // list whatever was requested.
            if (LstHistoryDeal == null)
            {
                if (visNormal == Visibility.Collapsed)
                {
                    VisNormal = Visibility.Visible;
                    VisGatherOp = VisGatherOpDate = Visibility.Collapsed;
                }
                return;
            }

            // Values other than the three cases leave the current view unchanged.
            switch (obj.ToString())
            {
                case "0":
                    if (visNormal == Visibility.Collapsed)
                    {
                        VisGatherOp = Visibility.Collapsed;
                        VisNormal = Visibility.Visible;
                        VisGatherOpDate = Visibility.Collapsed;
                    }
                    break;
                case "2":
                    GatherByOp();
                    break;
                case "3":
                    GatherByOpDate();
                    break;
            }
        }

        /// <summary>
        /// 历史成交查询
        /// </summary>
        private void QueryHistoryDeal(string start, string end)
        {
            // Loading indicator stays visible until Callback finishes or the request fails below.
            Visloading = Visibility.Visible;

            // Records the range of this query, in yyyyMMdd form.
            lastQueryEndDate = end;
            lastQueryStartDate = start;

            //这个异步查询，历史成交
            if (!T2Func.QueryHistoryDeal(start, end, Callback, "7", 0))
            {
                COM.T2.T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryDeal, null);
                LstHistoryDeal = null;
                Visloading = Visibility.Collapsed;
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The raw table is stored under the function id before any check, so even a null or
            // empty result replaces the previous one.
            COM.T2.T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHistoryDeal, dataTable);

            // Marks both grouped caches stale so the next gather rebuilds them from the new rows.
            isLatest = false;
            hasOpGather = false;
            hasOpDateGather = false;

            // An empty result leaves LstHistoryDeal null, which CanExport treats as nothing to
            // export and GatherDeal as a return to the raw view.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstHistoryDeal = null;
                Visloading = Visibility.Collapsed;
                return;
            }
            
            // Row conversion runs on a pool task; the continuation assigns the finished collection
            // and hides the loading indicator.
            Task.Factory.StartNew(()=>
                {
                    return DealDt(dataTable);
                }).ContinueWith((t) =>
                {
                    LstHistoryDeal = t.Result;
                    Visloading = Visibility.Collapsed;
                });
        }

        /// <summary>
        /// Maps each logical column name to the column name used in the returned table; built on
        /// the first conversion and reused afterwards.
        /// </summary>
        private Dictionary<string, string> dic;
        private ObservableCollection<HistoryDealModel> DealDt(DataTable dt)
        {
            ObservableCollection<HistoryDealModel> lst = new ObservableCollection<HistoryDealModel>();

            if (dt != null)
            {
                if (dic == null)
                {
                    // These names are the keys looked up for every row below, so each one must be
                    // present in dic.
                    List<string> NoStyleColNames = new List<string> 
                { 
                "MarketID",
                "TradeAccount",
                "DealNo",
                "ProdCode",
                "ProdName",
                "OccurDate",
                "EntrustWay",
                "EntrustAmount",
                "EntrustPrice",
                "DealPrice",
                "DealMoney",
                "DealAmount",
                "ExtraStr1",
                "ExtraStr2",
                "ExtraStr3",
                "ExtraStr4",
                "ExtraStr5"
                };
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHistoryDeal
                        , "dgvSpotSaleHistoryDeal", NoStyleColNames);
                }

                // Rows are numbered from 1 in table order and the number is stored as Model.Index.
                int index = 0;
                // Any exception, such as a date not in yyyyMMdd form or a missing key, ends the
                // loop; rows converted before it stay in the returned collection.
                try
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        index++;
                        HistoryDealModel Model = new HistoryDealModel();
                        Model.Index = index;
                        Model.MarketID = FormatterHelper.GetColStringValue(dt, item, dic["MarketID"]);
                        Model.TradeAccount = FormatterHelper.GetColStringValue(dt, item, dic["TradeAccount"]);
                        Model.DealNo = FormatterHelper.GetColStringValue(dt, item, dic["DealNo"]);
                        Model.ProdCode = FormatterHelper.GetColStringValue(dt, item, dic["ProdCode"]);
                        Model.ProdName = FormatterHelper.GetColStringValue(dt, item, dic["ProdName"]);
                        string occureDate = FormatterHelper.GetColStringValue(dt, item, dic["OccurDate"]);
                        // OccurDate must be an eight-digit yyyyMMdd string; the parsed date is
                        // part of the key in GatherByOpDate.
                        Model.OccurDate = DateTime.ParseExact(occureDate, "yyyyMMdd", null);
                        Model.EntrustWay = FormatterHelper.GetColStringValue(dt, item, dic["EntrustWay"]);
                        Model.EntrustAmount = FormatterHelper.GetColDecimalValue(dt, item, dic["EntrustAmount"]);
                        Model.EntrustPrice = FormatterHelper.GetColDecimalValue(dt, item, dic["EntrustPrice"]);
                        Model.DealPrice = FormatterHelper.GetColDecimalValue(dt, item, dic["DealPrice"]);
                        Model.DealMoney = FormatterHelper.GetColDecimalValue(dt, item, dic["DealMoney"]);
                        // Amount is read as an integer while money and prices are decimals, so the
                        // grouped average is a decimal division.
                        Model.DealAmount = FormatterHelper.GetColIntValue(dt, item, dic["DealAmount"], 0, false);
                        Model.ExtraStr1 = FormatterHelper.GetColStringValue(dt, item, dic["ExtraStr1"]);
                        Model.ExtraStr2 = FormatterHelper.GetColStringValue(dt, item, dic["ExtraStr2"]);
                        Model.ExtraStr3 = FormatterHelper.GetColStringValue(dt, item, dic["ExtraStr3"]);
                        Model.ExtraStr4 = FormatterHelper.GetColStringValue(dt, item, dic["ExtraStr4"]);
                        Model.ExtraStr5 = FormatterHelper.GetColStringValue(dt, item, dic["ExtraStr5"]);
                        lst.Add(Model);
                    }
                }
                catch (Exception)
                {
                }
            }
            // A null table yields an empty collection rather than null.
            return lst;
        }
    }
}
