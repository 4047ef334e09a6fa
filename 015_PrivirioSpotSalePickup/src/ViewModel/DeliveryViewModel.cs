/*
 * Runs delivery queries for a WPF grid and shapes their results for display and Excel export.
 * Query and RefreshCurrent send a request through T2Func.QueryDelivery with a code, a yyyyMMdd
 * date range, goodMode and offset 0, and Callback replaces LstDelivery with the parsed rows.
 * GetMore moves index forward by one page and CallbackMore appends the next rows on the UI
 * dispatcher. The last code and dates are kept in fields so that refreshes and paging repeat the
 * same query. While the page is loaded, quote-stock change events keep SearchCode in step with the
 * selected product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using Privirio.SpotSale.Pickup.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangCtrl;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    class DeliveryViewModel : DatagridWithDateViewModel, IUpdataUC, IExport2FileWithName
    {
        private string searchCode;
        /// <summary>
        /// Set once in the constructor and passed to every query; a null or empty value also
        /// selects the trade keyboard setting instead of the hang one.
        /// </summary>
        private readonly string goodMode;
        /// <summary>
        /// Starts empty, so a RefreshCurrent before any Query sends an empty code.
        /// </summary>
        private string lastQueryCode = string.Empty;
        /// <summary>
        /// Maps logical field names to result column names; built on the first DealDt call and
        /// reused for every later page.
        /// </summary>
        private Dictionary<string, string> dic;

        #region 属性

        public string SearchCode
        {
            get { return searchCode; }
            set
            {
                searchCode = value;
                OnPropertyChanged("SearchCode");
            }
        }

        public ObservableCollection<DeliveryModel> LstDelivery
        {
            get { return GetValue(() => LstDelivery); }
            set { SetValue(() => LstDelivery, value); }
        }
        public string Code
        {
            get { return GetValue(() => Code); }
            set { SetValue(() => Code, value); }
        }
        #endregion

        public DeliveryViewModel(string model)
        {
            goodMode = model;
        }

        //键盘
        internal bool ShowKeyBoard()
        {
            // A null or empty goodMode reads TradeSettings; any other value reads HangSettings.
            if (string.IsNullOrEmpty(goodMode))
            {
                return TradeSettings.IsUseKeyboard;
            }

            return HangSettings.IsUseKeyboard;
        }
        #region 刷新
        public void Update()
        {
            // Clears SearchCode to null when no quote stock is selected.
            SearchCode = Database.QuoteStock == null ? null : Database.QuoteStock.ProdCode;
        }
        #endregion
        #region 

        public override void LoadPage()
        {
            base.LoadPage();
            // Paired with the removal in UnLoadPage so MsgHandle only runs while the page is
            // loaded.
            Database.OnQuoteStockChangeEvent += MsgHandle;
        }

        public override void UnLoadPage()
        {
            base.UnLoadPage();
            Database.OnQuoteStockChangeEvent -= MsgHandle;
        }

        protected void MsgHandle(Stock value, EventArgs args)
        {
            if (value == null)
            {
                // A null stock gives an empty string here, while Update gives null for the same
                // case.
                SearchCode = string.Empty;
                return;
            }
            SearchCode = value.ProdCode;
        }

        #endregion
        #region 查询
        protected override void Query(object obj)
        {
            // Only the date parts are compared; if the start is after the end, the start is reset
            // to the day before the end. For example, a start on the 10th and an end on the 5th
            // becomes a start on the 4th.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-1);
            }
            // Kept so RefreshCurrent and GetMore repeat the same code; null (Refresh) means every code.
            lastQueryCode = Convert.ToString(obj);

            // Both dates are sent as eight-digit yyyyMMdd strings and are stored by QueryLuck for
            // later paging.
            QueryLuck(lastQueryCode, StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }

        public override void RefreshCurrent()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-1);
            }
            // Repeats the last code but reads the current date pickers, not the stored lastQuery
            // dates.
            QueryLuck(lastQueryCode, StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }
        /// <summary>
        /// 追加查询
        /// </summary>
        public override void GetMore()
        {
            isMoreGetting = true;
            Visloading = Visibility.Visible;
            // The offset moves forward before the request; with a page size of 20, a second page
            // asks from offset 20.
            index += T2Data.OnceQueryAmount;
            if (!T2Func.QueryDelivery(lastQueryCode, lastQueryStartDate, lastQueryEndDate, goodMode, CallbackMore, index))
            {
                // If the request could not be sent, the offset is rolled back so the next GetMore
                // asks for the same page again.
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Hidden;
            }
        }

        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The raw table is handed over before any checks, even when it is null or empty.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryDelivery, dataTable);

            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                isLast = true;
                Visloading = Visibility.Hidden;
                isMoreGetting = false;
                return;
            }
            // A full page means more rows may follow; a short page marks the end.
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount) isLast = true;
            else isLast = false;

            // With initAll false, numbering continues from index; with index 20, the new rows get
            // Index 21, 22 and so on.
            var tmp = DealDt(dataTable, false);

            if (tmp != null && LstDelivery != null)
            {
                // The collection is captured now, so the rows go to this instance even if
                // LstDelivery is replaced before the dispatcher runs.
                var srcLst = LstDelivery;
                // The bound ObservableCollection is changed on the UI thread, and the loading
                // flags are reset there after the rows are added.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var item in tmp)
                    {
                        srcLst.Add(item);
                    }
                    Visloading = Visibility.Hidden;
                    isMoreGetting = false;
                }));
            }
        }
        #endregion


        #region 导出
        public override bool CanExport()
        {
            // Export is allowed only when at least one row is shown.
            if (LstDelivery == null || LstDelivery.Count <= 0)
            {
                return false;
            }
            return true;
        }

        public string GetUseFor()
        {
            return "交收查询";
        }

        public override bool Export2Excel(string file, out string result)
        {
            // The grid name selects which columns and headers are written for this function code.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryDelivery, "dgvSpotSaleDelivery", LstDelivery, file, out result);
        }
        #endregion

        #region 请求
        /// <summary>
        /// 请求T2
        /// </summary>
        private void QueryLuck(string code, string start, string end)
        {
            Visloading = Visibility.Visible;
            // Stored for GetMore, which pages with these dates rather than the current pickers.
            lastQueryEndDate = end;
            lastQueryStartDate = start;

            // Offset 0 starts a fresh result; if the request cannot be sent, the grid is cleared
            // and the loading indicator hidden.
            if (!T2Func.QueryDelivery(code, start, end, goodMode, Callback, 0))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryDelivery, null);
                LstDelivery = null;
                Visloading = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 请求回调
        /// </summary>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryDelivery, dataTable);

            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }

            // Rows are parsed on a worker task, and the continuation replaces the whole collection
            // rather than changing the bound one in place.
            Task.Factory.StartNew(() => DealDt(dataTable)).ContinueWith((t) =>
            {
                LstDelivery = t.Result;
                Visloading = Visibility.Hidden;
            });
        }
        #endregion

        private ObservableCollection<DeliveryModel> DealDt(DataTable dt, bool initAll = true)
        {
            var lst = new ObservableCollection<DeliveryModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // Each dic lookup below throws KeyNotFoundException if the returned map lacks
                    // one of these names.
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryDelivery, "dgvSpotSaleDelivery", new List<string>
                        {
                            "MarketID",
                            "TradeAccount",
                            "ProdCode",
                            "DeliveyDate",
                            "DeliveryAmount",
                            "DeliveryStatus",
                            "Remarks",
                            "ExtraStr1",
                            "ExtraStr2",
                            "ExtraStr3",
                            "ExtraStr4",
                            "ExtraStr5",
                        });
                }

                int orderIndex;
                // A fresh load numbers rows from 1; an appended page continues after the current
                // offset.
                if (initAll) orderIndex = 0;
                else orderIndex = index;

                foreach (DataRow dr in dt.Rows)
                {
                    orderIndex += 1;

                    var model = new DeliveryModel
                    {
                        Index = orderIndex,
                        MarketID = FormatterHelper.GetColStringValue(dt, dr, dic["MarketID"]),
                        TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]),
                        ProdCode = FormatterHelper.GetColStringValue(dt, dr, dic["ProdCode"]),
                        DeliveyDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["DeliveyDate"])),
                        DeliveryAmount = FormatterHelper.GetColDecimalValue(dt, dr, dic["DeliveryAmount"]),
                        DeliveryStatus = FormatterHelper.GetColStringValue(dt, dr, dic["DeliveryStatus"]),
                        Remarks = FormatterHelper.GetColStringValue(dt, dr, dic["Remarks"]),
                        ExtraStr1 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr1"]),
                        ExtraStr2 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr2"]),
                        ExtraStr3 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr3"]),
                        ExtraStr4 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr4"]),
                        ExtraStr5 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr5"])
                    };

                    lst.Add(model);
                }
            }
            // A null table yields an empty collection, not null.
            return lst;
        }
    }
}
