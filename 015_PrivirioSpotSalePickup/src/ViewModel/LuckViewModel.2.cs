/*
 * Loads the rows returned by the T2 function T2FuncCons.QueryLuck for a chosen date range into
 * LstLuck for a data grid, and exports that list to Excel. Query and RefreshCurrent first repair
 * an inverted range, then call QueryLuck, which sends the request with Callback as the reply
 * handler. Callback stores the reply table through T2Helper, converts its rows to LuckModel items
 * on a background task in DealDt, then sets the list and hides the loading indicator. The column
 * map in dic is built on the first conversion and reused for every later reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data;
using COM.XmlOperate;
using Galriro.SpotSale.T2;
using COM.T2;
using Privirio.SpotSale.Pickup.Model;
using System.Threading.Tasks;
using Privirio.SpotSale.ViewModelBase;
using COM.Interface;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    //中签查询
    class LuckViewModel : DatagridWithDateViewModel
    {
        /// <summary>
        /// Maps each LuckModel field name to its column name in the reply table; null until DealDt
        /// first runs.
        /// </summary>
        Dictionary<string, string> dic = null;

        #region Shortcut

        protected override void Query(object obj)
        {
            // If the start day is later than the end day, start is moved to one day before end, so
            // a start of the 10th and an end of the 8th becomes the 7th to the 8th. Only the date
            // parts are compared, so two times on the same day pass unchanged.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryLuck(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }

        public override void RefreshCurrent()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryLuck(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }

        public override bool Export2Excel(string file,out string result)
        {
            // The grid name "dgvSpotSaleZhongQian" is the same one DealDt passes when it builds
            // its column map, so the export and the conversion look up the same grid.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryLuck,"dgvSpotSaleZhongQian",LstLuck as IList,file,out result);
        }
        public override bool CanExport()
        {
            // Reports false for both a null list and an empty one, because both failure paths and
            // empty replies set LstLuck to null.
            if (LstLuck == null || LstLuck.Count <= 0)
                return false;
            return true;
        }
        #endregion

        #region Dependency
        public ObservableCollection<LuckModel> LstLuck
        {
            get { return GetValue(() => LstLuck); }
            set { SetValue(() => LstLuck, value); }
        }
        #endregion

        #region Service

        private void QueryLuck(int start, int end)
        {
            // The indicator is shown before sending; each exit path below or in Callback hides it
            // again.
            Visloading = Visibility.Visible;
            bool isSuccess = T2Func.QueryLuck(start, end, Callback);
            // A false return gets the same reset here that Callback gives an empty reply: the
            // stored table is cleared, the list is set to null and the indicator is hidden.
            if (!isSuccess)
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryLuck, null);
                LstLuck = null;
                Visloading = Visibility.Collapsed;
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The reply table is stored before the emptiness check, so an empty or null reply
            // still replaces whatever table was stored for this function.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryLuck, dataTable);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstLuck = null;
                Visloading = Visibility.Collapsed;
                return;
            }

            // Converting the rows runs on a task, and the continuation sets LstLuck from t.Result
            // and then hides the indicator.
            Task.Factory.StartNew<ObservableCollection<LuckModel>>(() =>
            {
                return DealDt(dataTable);
            }).ContinueWith(t =>
            {
                LstLuck = t.Result;
                Visloading = Visibility.Collapsed;
            });
        }

        private ObservableCollection<LuckModel> DealDt(DataTable dt)
        {
            ObservableCollection<LuckModel> list = new ObservableCollection<LuckModel>();
            if (dt != null)
            {
                // The map is built only once, with the field names that the loop below reads; each
                // name read below must be a key in the returned dictionary, or the indexer throws
                // KeyNotFoundException.
                if (dic == null)
                {
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryLuck, "dgvSpotSaleZhongQian", new List<string> { "MarketID", "TradeAccount", "ProdCode","ProdName", "ListDate", "TradeDate", "DealPrice", "DealAmount", "DealBalance", "ExtraStr1", "ExtraStr2", "ExtraStr3", "ExtraStr4", "ExtraStr5" });
                }
                // Row numbers start at 1: indexT is increased before it is assigned, so the first
                // row gets Index 1 and the third gets 3.
                int indexT = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    indexT++;
                    LuckModel item = new LuckModel();
                    item.Index = indexT;

                    item.MarketID = FormatterHelper.GetColStringValue(dt, dr, dic["MarketID"]);
                    item.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]);
                    item.ProdCode = FormatterHelper.GetColStringValue(dt, dr, dic["ProdCode"]);
                    item.ProdName = FormatterHelper.GetColStringValue(dt, dr, dic["ProdName"]);
                    // Both date columns are read as strings and passed through
                    // FormatterHelper.DealDate; the three deal values are read as decimals.
                    item.ListDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["ListDate"]));
                    item.TradeDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["TradeDate"]));
                    item.DealPrice =FormatterHelper.GetColDecimalValue(dt, dr, dic["DealPrice"]);
                    item.DealAmount = FormatterHelper.GetColDecimalValue(dt, dr, dic["DealAmount"]);
                    item.DealBalance = FormatterHelper.GetColDecimalValue(dt, dr, dic["DealBalance"]);
                    item.ExtraStr1 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr1"]);
                    item.ExtraStr2 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr2"]);
                    item.ExtraStr3 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr3"]);
                    item.ExtraStr4 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr4"]);
                    item.ExtraStr5 = FormatterHelper.GetColStringValue(dt, dr, dic["ExtraStr5"]);

                    list.Add(item);
                }
            }
            return list;
        }
        #endregion
    }
}
