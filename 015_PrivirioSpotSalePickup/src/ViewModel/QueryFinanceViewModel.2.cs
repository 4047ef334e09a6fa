/*
 * Loads the rows returned by the T2 function T2FuncCons.QueryFinance for a date range into LstData
 * for a grid, and exports them to Excel. Query and RefreshCurrent repair an inverted range and
 * send both dates as yyyy-MM-dd strings through QueryFinance, which hands replies to Callback.
 * Callback stores the reply table through T2Helper, then DealDt builds QueryFinanceModel items on
 * a background task, and the continuation sets the list and hides the loading indicator. The
 * column map in dic is built once and reused.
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
    //资金查询
    class QueryFinanceViewModel : DatagridWithDateViewModel
    {
        /// <summary>
        /// Maps QueryFinanceModel field names to reply column names; created on the first DealDt
        /// call.
        /// </summary>
        Dictionary<string, string> dic = null;

        #region Shortcut

        protected override void Query(object obj)
        {
            // If the start day is after the end day, start is set to one day before end, by date
            // only, so a start of the 12th and an end of the 9th becomes the 8th to the 9th.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            // Unlike the T2Operate conversion used by the other queries, the dates are sent here
            // as yyyy-MM-dd strings.
            QueryFinance(StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
        }

        public override void RefreshCurrent()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            QueryFinance(StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
        }

        public override bool Export2Excel(string file,out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryFinance,"dgvQueryFinance",LstData as IList,file,out result);
        }
        public override bool CanExport()
        {
            // A null list and an empty list both block export.
            if (LstData == null || LstData.Count <= 0)
                return false;
            return true;
        }
        #endregion

        #region Dependency
        public ObservableCollection<QueryFinanceModel> LstData
        {
            get { return GetValue(() => LstData); }
            set { SetValue(() => LstData, value); }
        }
        #endregion

        #region Service

        private void QueryFinance(string start, string end)
        {
            Visloading = Visibility.Visible;
            bool isSuccess = T2Func.QueryFinance(start, end, Callback);
            // If sending fails, the stored table is cleared, LstData is set to null and the
            // indicator is hidden, the same as for an empty reply.
            if (!isSuccess)
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryFinance, null);
                LstData = null;
                Visloading = Visibility.Collapsed;
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The reply table is stored on every reply before it is checked.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryFinance, dataTable);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstData = null;
                Visloading = Visibility.Collapsed;
            }

            // DealDt runs on a task whether or not the table had rows; a null table gives an empty
            // collection, which the continuation then assigns.
            Task.Factory.StartNew<ObservableCollection<QueryFinanceModel>>(() =>
            {
                return DealDt(dataTable);
            }).ContinueWith(t =>
            {
                LstData = t.Result;
                Visloading = Visibility.Collapsed;
            });
        }

        private ObservableCollection<QueryFinanceModel> DealDt(DataTable dt)
        {
            ObservableCollection<QueryFinanceModel> list = new ObservableCollection<QueryFinanceModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // The map is requested for all listed names, but the loop reads only Days,
                    // MoneyType, Rate, Balance, Date and the five ExtraStr fields; each of these
                    // must be a key in the map, or the indexer throws.
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryFinance, "dgvQueryFinance", new List<string> { "Days", "MoneyType", "Rate", "Balance", "Date", "OccurDate", "EntrustWay", "EntrustAmount", "EntrustPrice", "DealPrice", "DealMoney", "ExtraStr1", "ExtraStr2", "ExtraStr3", "ExtraStr4", "ExtraStr5" });
                }

                int indexT = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    indexT++;
                    QueryFinanceModel item = new QueryFinanceModel();
                    // Index counts rows from 1.
                    item.Index = indexT;

                    item.Days = FormatterHelper.GetColStringValue(dt, dr, dic["Days"]);
                    item.MoneyType = FormatterHelper.GetColStringValue(dt, dr, dic["MoneyType"]);
                    item.Rate =FormatterHelper.GetColDecimalValue(dt, dr, dic["Rate"]);
                    // The balance column is divided by 100 before display, so a stored 12345
                    // becomes 123.45; Rate is kept as read.
                    item.Balance =Decimal.Divide(FormatterHelper.GetColDecimalValue(dt, dr, dic["Balance"]),100);
                    // Date is the only field passed through DealDate.
                    item.Date = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["Date"]));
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
