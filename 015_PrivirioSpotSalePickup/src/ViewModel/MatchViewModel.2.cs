/*
 * Loads the rows returned by the T2 function T2FuncCons.QueryMatch for a date range into LstMatch
 * for a data grid, and exports them to Excel. Query and RefreshCurrent repair an inverted range
 * and call QueryMatch, which sends the request with Callback as the reply handler. Callback stores
 * the reply table through T2Helper, then DealDt turns each row into a MatchModel on a background
 * task before the list is set and the loading indicator hidden. The column map in dic is created
 * on the first conversion and kept for later replies.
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
using TORREBEX.Communication;
using COM.Interface;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    //配号查询
    class MatchViewModel : DatagridWithDateViewModel
    {
        /// <summary>
        /// Maps each MatchModel field name to its reply column name; built lazily by DealDt and
        /// kept for the life of this object.
        /// </summary>
        Dictionary<string, string> dic = null;

        #region Shortcut

        protected override void Query(object obj)
        {
            // If the start day is after the end day, start becomes the day before end; with a
            // start of the 20th and an end of the 15th the range becomes the 14th to the 15th.
            // Times within a day are ignored by the comparison.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryMatch(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }

        public override void RefreshCurrent()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryMatch(T2Operate.DateTime2Int(StartDate), T2Operate.DateTime2Int(EndDate));
        }

        public override bool Export2Excel(string file,out string result)
        {
            // Exports LstMatch using the grid name "dgvSpotSalePeiHao", the same name DealDt uses
            // for its column map.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryMatch,"dgvSpotSalePeiHao",LstMatch as IList,file,out result);
        }
        public override bool CanExport()
        {
            // Both null and an empty collection count as nothing to export.
            if (LstMatch == null || LstMatch.Count <= 0)
                return false;
            return true;
        }
        #endregion

        #region Dependency
        public ObservableCollection<MatchModel> LstMatch
        {
            get { return GetValue(() => LstMatch); }
            set { SetValue(() => LstMatch, value); }
        }
        #endregion

        #region Service

        private void QueryMatch(int start, int end)
        {
            // Shows the loading indicator until either the failure branch below or Callback's
            // continuation collapses it.
            Visloading = Visibility.Visible;
            bool isSuccess = T2Func.QueryMatch(start, end, Callback);
            // If the request is not sent, the stored table for this function is cleared and the
            // list set to null, matching the state an empty reply produces.
            if (!isSuccess)
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryMatch, null);
                LstMatch = null;
                Visloading = Visibility.Collapsed;
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The stored table is replaced on every reply, including a null or empty one.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryMatch, dataTable);
            // For a null or empty table the list is set to null and the indicator hidden; the
            // conversion task below is then still started.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstMatch = null;
                Visloading = Visibility.Collapsed;
            }

            // DealDt runs on a task; the continuation then sets LstMatch and hides the indicator.
            // With a null table DealDt returns an empty collection, and with zero rows it returns
            // an empty one as well.
            Task.Factory.StartNew<ObservableCollection<MatchModel>>(() =>
            {
                return DealDt(dataTable);
            }).ContinueWith(t =>
            {
                LstMatch = t.Result;
                Visloading = Visibility.Collapsed;
            });
        }

        private ObservableCollection<MatchModel> DealDt(DataTable dt)
        {
            ObservableCollection<MatchModel> list = new ObservableCollection<MatchModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // The requested names cover every key that the loop reads; any of them absent
                    // from the returned map makes the indexer throw KeyNotFoundException.
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryMatch, "dgvSpotSalePeiHao", new List<string> { "MarketID", "ApplyNo", "TradeAccount", "ProdCode", "ProdName", "ApplyDate", "ApplyStatus", "ApplyAmount", "ApplyMoney", "StartMatch", "EndMatch", "ExtraStr1", "ExtraStr2", "ExtraStr3", "ExtraStr4", "ExtraStr5" });
                }

                int indexT = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    indexT++;
                    MatchModel item = new MatchModel();
                    // Index is a 1-based row counter: the first row becomes 1.
                    item.Index = indexT;

                    item.MarketID = FormatterHelper.GetColStringValue(dt, dr, dic["MarketID"]);
                    item.ApplyNo = FormatterHelper.GetColStringValue(dt, dr, dic["ApplyNo"]);
                    item.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]);
                    item.ProdCode = FormatterHelper.GetColStringValue(dt, dr, dic["ProdCode"]);
                    item.ProdName = FormatterHelper.GetColStringValue(dt, dr, dic["ProdName"]);
                    // ApplyDate alone is passed through DealDate; StartMatch and EndMatch stay as
                    // the raw column strings.
                    item.ApplyDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["ApplyDate"]));
                    item.ApplyStatus = FormatterHelper.GetColStringValue(dt, dr, dic["ApplyStatus"]);
                    // The apply amount and money columns are read as decimals; all other fields
                    // are read as strings.
                    item.ApplyAmount = FormatterHelper.GetColDecimalValue(dt, dr, dic["ApplyAmount"]);
                    item.ApplyMoney = FormatterHelper.GetColDecimalValue(dt, dr, dic["ApplyMoney"]);
                    item.StartMatch = FormatterHelper.GetColStringValue(dt, dr, dic["StartMatch"]);
                    item.EndMatch = FormatterHelper.GetColStringValue(dt, dr, dic["EndMatch"]);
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
