/*
 * Shows monthly statements for a range of months and opens one statement's content in a separate
 * window. LoadPage and RefreshCurrent reset the range to the last month and send the request;
 * Query keeps the chosen range and only repairs an inverted one. Callback stores the reply table,
 * then DealDt unpacks a nested table from a byte array in the reply's first row and converts each
 * nested row into a StateInfo on a background task. The list also feeds Excel export, and
 * GetUseFor supplies the label required by IExport2FileWithName.
 */
using PRIVIRIO.Controls.Dialog.View;
using Privirio.SpotSale.ViewModelBase;
using Galriro.SpotSale.T2;
using COM.Model;
using COM.Interface;

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using COM.XmlOperate;
using COM.T2;
using System.Windows;
using System.Threading.Tasks;
using System.Collections.Generic;
using TORREBEX.Communication;
using System.Globalization;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    class MonthlyStatementViewModel : DatagridWithDateViewModel, IExport2FileWithName
    {

        /// <summary>
        /// Maps each StateInfo field name to a column in the nested report table; built on the
        /// first conversion, then reused.
        /// </summary>
        Dictionary<string, string> dic = null;
        public override void LoadPage()
        {
            // The first load always goes through RefreshCurrent, so the page opens on the last
            // month up to now.
            RefreshCurrent();
        }
        #region Shortcut

        protected override void Query(object obj)
        {
            // An inverted range is repaired by months rather than days: start becomes one month
            // before end.
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddMonths(-1);
            // Both ends are sent as yyyyMM strings, so the day within the month plays no part in
            // the query.
            QueryMoonStatement(StartDate.ToString("yyyyMM"), EndDate.ToString("yyyyMM"));
        }


        public override void RefreshCurrent()
        {
            // Unlike Query, a refresh drops whatever range the user chose and resets it to one
            // month before now up to now.
            EndDate = DateTime.Now;
            StartDate = EndDate.AddMonths(-1);
            QueryMoonStatement(StartDate.ToString("yyyyMM"), EndDate.ToString("yyyyMM"));
        }

        public override bool Export2Excel(string file,out string result)
        {
            // Exports ListStatement using the grid name "dgvMonthlyStatement", the same name used
            // when building dic.
            return ExcelHelper.GetExprotLst(T2FuncCons.MonthlyStatement,"dgvMonthlyStatement",ListStatement as IList,file,out result);
        }
        public override bool CanExport()
        {
            if (ListStatement == null || ListStatement.Count <= 0)
                return false;
            return true;
        }
        #endregion

        #region Dependency

        /// <summary>
        /// 中间月结单状态表
        /// </summary>
        public ObservableCollection<StateInfo> ListStatement
        {
            get { return GetValue(() => ListStatement); }
            set { SetValue(() => ListStatement, value); }
        }
        #endregion

        #region Service


        private void QueryMoonStatement(string start, string end)
        {
            Visloading = Visibility.Visible;
            // The range is recorded on the object before the request is sent, and so is kept even
            // when sending fails.
            this.lastQueryEndDate = end;
            this.lastQueryStartDate = start;
            bool isSuccess = T2Func.QueryMoonthlyStatement(start, end, Callback);
            // On a false return the stored table is cleared, the list is set to null and the
            // indicator hidden, the same state as for an empty reply.
            if (!isSuccess)
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.MonthlyStatement, null);
                ListStatement = null;

                Visloading = Visibility.Collapsed;
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The reply table is stored before it is checked, so an empty reply also replaces the
            // stored table.
            T2Helper.ChangeCMDDateTable(T2FuncCons.MonthlyStatement, dataTable);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                ListStatement = null;
                Visloading = Visibility.Collapsed;
                return;
            }
            // The unpacking and conversion run on a task; the continuation sets ListStatement and
            // hides the indicator.
            Task.Factory.StartNew<ObservableCollection<StateInfo>>(() =>
            {
                return DealDt(dataTable);
            }).ContinueWith(t =>
            {
                ListStatement = t.Result;
                Visloading = Visibility.Collapsed;
            });
        }

        private ObservableCollection<StateInfo> DealDt(DataTable dt)
        {
            // Starts as an empty table, so if the reply has no usable report_file_list the loop
            // sees no rows and an empty list comes back.
            DataTable dtReport = new DataTable();
            if (dt != null && dt.Rows.Count > 0 &&
                    dt.Columns.Contains("report_file_list") &&
                    dt.Rows[0]["report_file_list"].ToString() != "")
            {
                // Only row 0 of the reply is read: its report_file_list value is cast to a byte
                // array and turned into the table whose rows become statements. A DBNull value
                // gives "" from ToString and so skips this step.
                dtReport = T2Operate.GetDtFromByteArray((Byte[])dt.Rows[0]["report_file_list"]);
            }

            ObservableCollection<StateInfo> list = new ObservableCollection<StateInfo>();
            if (dtReport != null)
            {
                if (dic == null)
                {
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.MonthlyStatement, "dgvMonthlyStatement", new List<string> { "Id", "MarketId", "Month", "SettlementAccount", "FundAccount", "ClientName", "UserId", "Operator", "Content", "ConfirmTime" });
                }

                int indexT = 0;
                // An exception in any row ends the loop, and the rows already added stay in the
                // returned list. For example, a Month value that is not exactly six digits in
                // yyyyMM form makes ParseExact throw.
                try
                {
                    foreach (DataRow dr in dtReport.Rows)
                    {
                        indexT++;
                        StateInfo item = new StateInfo();

                        item.Id = FormatterHelper.GetColStringValue(dtReport, dr, dic["Id"]);
                        item.MarketId = FormatterHelper.GetColStringValue(dtReport, dr, dic["MarketId"]);
                        var s = FormatterHelper.GetColStringValue(dtReport, dr, dic["Month"]);

                        IFormatProvider culture = new CultureInfo("zh-CN", true);
                        DateTime dts = DateTime.ParseExact(s, "yyyyMM", culture);
                        // Month is reformatted from yyyyMM to yyyy-MM; ConfirmTime and the other
                        // fields are kept as the raw column strings.
                        item.Month = dts.ToString("yyyy-MM");
                        item.ConfirmTime = FormatterHelper.GetColStringValue(dtReport, dr, dic["ConfirmTime"]);
                        item.SettlementAccount = FormatterHelper.GetColStringValue(dtReport, dr, dic["SettlementAccount"]);
                        item.FundAccount = FormatterHelper.GetColStringValue(dtReport, dr, dic["FundAccount"]);
                        item.ClientName = FormatterHelper.GetColStringValue(dtReport, dr, dic["ClientName"]);
                        item.UserId = FormatterHelper.GetColStringValue(dtReport, dr, dic["UserId"]);
                        item.Operator = FormatterHelper.GetColStringValue(dtReport, dr, dic["Operator"]);
                        item.Content = FormatterHelper.GetColStringValue(dtReport, dr, dic["Content"]);
                        list.Add(item);
                    }

                }
                catch (Exception)
                {
                }


            }
            return list;
        }


        /// <summary>
        /// Ignores null and any object that is not a StateInfo; otherwise it opens a non-modal
        /// StatementDetail window with the row's UserId and Content, but only when Content is not
        /// the empty string.
        /// </summary>
        public void DgDoubleClick(object obj)
        {
            if (obj == null)
                return;
            StateInfo model = obj as StateInfo;
            if (model == null)
                return;
            if (model.Content != "")
            {
                StatementDetail statement = new StatementDetail(model.UserId, model.Content);
                statement.Show();
            }

        }

        /// <summary>
        /// Returns a fixed label, as IExport2FileWithName requires.
        /// </summary>
        public string GetUseFor()
        {
            return "月结单";
        }
        #endregion


    }
}
