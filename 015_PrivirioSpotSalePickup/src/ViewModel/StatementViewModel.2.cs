/*
 * Runs the daily and monthly statement queries, and CurrentTab decides which of the two a refresh
 * or query sends. Daily ranges are formatted as yyyyMMdd and monthly ranges as yyyyMM. If the
 * start date lies after the end date, the start is first reset to seven days or one month before
 * the end. In each response, the first row's report_file_list column holds a byte array.
 * T2Operate.GetDtFromByteArray converts it into an inner table, which is parsed into StateInfo
 * rows on a background task, and a continuation assigns the parsed list and hides loading. Export,
 * CanExport and GetUseFor follow the current tab, and double-clicking a row that has content opens
 * a detail window for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Privirio.SpotSale.ViewModelBase;
using COM.Interface;
using COM.Model;
using Galriro.SpotSale.T2;
using System.Windows;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;
using PRIVIRIO.Controls.Dialog.View;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// 日结算单和月结算单ViewModel
    /// </summary>
    internal class StatementViewModel : DatagridWithDateViewModel, IExport2FileWithName
    {
        #region Fields
        /// <summary>
        /// Map from daily-grid keys to T2 output column names; built on the first DealDt call and
        /// reused afterwards.
        /// </summary>
        Dictionary<string, string> dic;
        /// <summary>
        /// The monthly grid's counterpart to dic; it uses "Month" in place of "TransDate".
        /// </summary>
        Dictionary<string, string> dicMonthly;
        #endregion

        #region Properties
        public ObservableCollection<StateInfo> ListStatement
        {
            get { return GetValue(() => ListStatement); }
            set { SetValue(() => ListStatement, value); }
        }

        public ObservableCollection<StateInfo> ListMonthlyStatement
        {
            get { return GetValue(() => ListMonthlyStatement); }
            set { SetValue(() => ListMonthlyStatement, value); }
        }

        public StatementTabID CurrentTab
        {
            get { return GetValue(() => CurrentTab); }
            set { SetValue(() => CurrentTab, value); }
        }
        #endregion

        #region Functions
        public override void RefreshCurrent()
        {
            // RefreshCurrent, Query and the two Refresh methods repeat the same range check before
            // sending, so any entry point sends a range whose start is not after its end.
            if (CurrentTab == StatementTabID.Statement)
            {
                // Only the date parts are compared, so two times on the same day never count as an
                // inverted range.
                if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                {
                    // An inverted daily range becomes the seven days ending at EndDate, and
                    // EndDate is kept.
                    StartDate = EndDate.AddDays(-7);
                }

                QueryStatement(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
            }
            else if (CurrentTab == StatementTabID.MonthlyStatement)
            {
                if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                {
                    // An inverted monthly range becomes the month before EndDate, and the query is
                    // then sent at month granularity.
                    StartDate = EndDate.AddMonths(-1);
                }
                QueryMonthlyStatement(StartDate.ToString("yyyyMM"), EndDate.ToString("yyyyMM"));
            }
        }
        #endregion

        #region Query
        protected override void Query(object obj)
        {
            if (CurrentTab == StatementTabID.Statement)
            {
                if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                {
                    StartDate = EndDate.AddDays(-7);
                }
                QueryStatement(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
            }
            else if (CurrentTab == StatementTabID.MonthlyStatement)
            {
                if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                {
                    StartDate = EndDate.AddMonths(-1);
                }
                QueryMonthlyStatement(StartDate.ToString("yyyyMM"), EndDate.ToString("yyyyMM"));
            }
        }

        /// <summary>
        /// 刷新日结算单
        /// </summary>
        public void RefreshStatement()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddDays(-7);
            }

            QueryStatement(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// 刷新月结算单
        /// </summary>
        public void RefreshMonthlyStatement()
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
            {
                StartDate = EndDate.AddMonths(-1);
            }
            QueryMonthlyStatement(StartDate.ToString("yyyyMM"), EndDate.ToString("yyyyMM"));
        }

        #region 日结算单

        /// <summary>
        /// 发送查询报文
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void QueryStatement(string start, string end)
        {
            Visloading = Visibility.Visible;
            // Records the range sent, as formatted strings, before the request goes out.
            lastQueryEndDate = end;
            lastQueryStartDate = start;
            // A false return means nothing was sent, so the cached command table and the list are
            // cleared here and loading is hidden.
            if (!T2Func.QueryStatement(start, end, Callback))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryStatement, null);
                ListStatement = null;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 响应查询
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Records the raw response for this command even when it is empty.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryStatement, dataTable);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                ListStatement = null;
                Visloading = Visibility.Collapsed;
                return;
            }
            // The byte array is unpacked and parsed on a task rather than in the callback;
            // ListStatement and the loading flag are set only after parsing completes, in the
            // continuation.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    return DealDt(dataTable);
                }).ContinueWith(t =>
               {
                   ListStatement = t.Result;
                   Visloading = Visibility.Collapsed;
               }
                );
        }

        /// <summary>
        /// 处理显示
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<StateInfo> DealDt(DataTable dt)
        {
            // Starting from an empty table means that a missing or blank report column yields an
            // empty list rather than null.
            DataTable dttest = new DataTable();

            // Only the first response row is read; its report_file_list value is expected to be a
            // byte array that packs the whole statement table.
            if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("report_file_list")
                && dt.Rows[0]["report_file_list"].ToString() != "")
            {
                dttest = T2Operate.GetDtFromByteArray((Byte[])dt.Rows[0]["report_file_list"]);
            }
            
            ObservableCollection<StateInfo> lstTmp = new ObservableCollection<StateInfo>();
            // Guards against GetDtFromByteArray returning null, which yields an empty list.
            if (dttest != null)
            {
                if (dic == null)
                {
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryStatement, "dgvStatement", new List<string>() { "Id", "MarketId", "TransDate", 
                        "SettlementAccount", "FundAccount", "ClientName", "UserId", "Operator", "Content", "ConfirmTime", "IPAddress", 
                        "ConfirmUserId", "ConfirmUserAccount" });
                }
                int index = 0;
                // The try wraps the whole loop, so the first row that throws, for example on a
                // malformed date, ends parsing and only the rows added before it are returned.
                try
                {
                    foreach (DataRow row in dttest.Rows)
                    {
                        index++;
                        StateInfo model = new StateInfo();
                        // 编号
                        model.Id = FormatterHelper.GetColStringValue(dttest, row, dic["Id"]);
                        // 市场
                        model.MarketId = FormatterHelper.GetColStringValue(dttest, row, dic["MarketId"]);
                        // 日期
                        string dateTmp = FormatterHelper.GetColStringValue(dttest, row, dic["TransDate"]);
                        System.IFormatProvider provider = new System.Globalization.CultureInfo("zh-CN", true);
                        // The stored eight-digit yyyyMMdd value is parsed exactly and shown as
                        // yyyy-MM-dd; any other length or format throws into the catch below.
                        DateTime time = DateTime.ParseExact(dateTmp, "yyyyMMdd", provider);
                        model.TransDate = time.ToString("yyyy-MM-dd");
                        // 办理时间
                        model.ConfirmTime = FormatterHelper.GetColStringValue(dttest, row, dic["ConfirmTime"]);
                        // 商品户
                        model.SettlementAccount = FormatterHelper.GetColStringValue(dttest, row, dic["SettlementAccount"]);
                        // 交易账户
                        model.FundAccount = FormatterHelper.GetColStringValue(dttest, row, dic["FundAccount"]);
                        // 会员名称
                        model.ClientName = FormatterHelper.GetColStringValue(dttest, row, dic["ClientName"]);
                        // 操作员
                        model.UserId = FormatterHelper.GetColStringValue(dttest, row, dic["UserId"]);
                        // 操作用户
                        model.Operator = FormatterHelper.GetColStringValue(dttest, row, dic["Operator"]);
                        // 业务内容
                        model.Content = FormatterHelper.GetColStringValue(dttest, row, dic["Content"]);
                        // 操作IP
                        model.IPAddress = FormatterHelper.GetColStringValue(dttest, row, dic["IPAddress"]);
                        // 办理用户
                        model.ConfirmUserId = FormatterHelper.GetColStringValue(dttest, row, dic["ConfirmUserId"]);
                        // 办理用户账号
                        model.ConfirmUserAccount = FormatterHelper.GetColStringValue(dttest, row, dic["ConfirmUserAccount"]);

                        lstTmp.Add(model);
                    }
                }
                catch (Exception)
                {
                }

            }
            return lstTmp;
        } 
        #endregion
        #region 月结算单
        /// <summary>
        /// 发送查询月度报文
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void QueryMonthlyStatement(string start, string end)
        {
            Visloading = Visibility.Visible;
            lastQueryEndDate = end;
            lastQueryStartDate = start;
            // Same flow as the daily query, but with the monthly command and its own callback and
            // list.
            if (!T2Func.QueryMoonthlyStatement(start, end, CallbackMonthly))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.MonthlyStatement, null);
                ListMonthlyStatement = null;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 响应查询月度
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMonthly(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Records the raw monthly response for its command before the emptiness check.
            T2Helper.ChangeCMDDateTable(T2FuncCons.MonthlyStatement, dataTable);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                ListMonthlyStatement = null;
                Visloading = Visibility.Collapsed;
                return;
            }
            // As with the daily statement, parsing runs on a task, and the continuation sets
            // ListMonthlyStatement and hides loading.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    return DealMonthlyDt(dataTable);
                }).ContinueWith(t =>
               {
                   ListMonthlyStatement = t.Result;
                   Visloading = Visibility.Collapsed;
               }
                );
        }

        /// <summary>
        /// 处理显示
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<StateInfo> DealMonthlyDt(DataTable dt)
        {
            DataTable dttest = new DataTable();

            // The monthly response uses the same layout: a byte-array report_file_list in the
            // first row holds the inner table.
            if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("report_file_list")
                && dt.Rows[0]["report_file_list"].ToString() != "")
            {
                dttest = T2Operate.GetDtFromByteArray((Byte[])dt.Rows[0]["report_file_list"]);
            }

            ObservableCollection<StateInfo> lstTmp = new ObservableCollection<StateInfo>();
            if (dttest != null)
            {
                if (dicMonthly == null)
                {
                    // Key list for the monthly grid; it matches the daily one except that "Month"
                    // replaces "TransDate".
                    dicMonthly = FormatterHelper.GetT2OutParaDic(T2FuncCons.MonthlyStatement, "dgvMonthlyStatement", new List<string>() { "Id", "MarketId", "Month", "SettlementAccount",
                        "FundAccount", "ClientName", "UserId", "Operator", "Content", "ConfirmTime", "IPAddress", "ConfirmUserId",
                        "ConfirmUserAccount"});
                }
                int index = 0;
                try
                {
                    foreach (DataRow row in dttest.Rows)
                    {
                        index++;
                        StateInfo model = new StateInfo();
                        // 编号
                        model.Id = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["Id"]);
                        // 市场
                        model.MarketId = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["MarketId"]);
                        // 月份
                        string dateTmp = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["Month"]);
                        System.IFormatProvider provider = new System.Globalization.CultureInfo("zh-CN", true);
                        // A six-digit yyyyMM value is reformatted as yyyy-MM; a failed parse ends
                        // the loop through the catch, keeping the rows already parsed.
                        DateTime time = DateTime.ParseExact(dateTmp, "yyyyMM", provider);
                        model.Month = time.ToString("yyyy-MM");
                        // 办理时间
                        model.ConfirmTime = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["ConfirmTime"]);
                        // 商品户
                        model.SettlementAccount = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["SettlementAccount"]);
                        // 交易账户
                        model.FundAccount = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["FundAccount"]);
                        // 会员名称
                        model.ClientName = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["ClientName"]);
                        // 操作员
                        model.UserId = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["UserId"]);
                        // 操作用户
                        model.Operator = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["Operator"]);
                        // 业务内容
                        model.Content = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["Content"]);
                        // 操作IP
                        model.IPAddress = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["IPAddress"]);
                        // 办理用户
                        model.ConfirmUserId = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["ConfirmUserId"]);
                        // 办理用户账号
                        model.ConfirmUserAccount = FormatterHelper.GetColStringValue(dttest, row, dicMonthly["ConfirmUserAccount"]);

                        lstTmp.Add(model);
                    }
                }
                catch (Exception)
                {
                }

            }
            return lstTmp;
        } 
        #endregion
        #endregion

        #region DoubleClick
        /// <summary>
        /// Handles a grid double-click: anything that is null or not a StateInfo is ignored.
        /// </summary>
        public void DgDoubleClick(object obj)
        {
            if (obj == null)
            {
                return;
            }
            StateInfo model = obj as StateInfo;
            if (model == null)
            {
                return;
            }
            // A row opens the detail window only when its Content is not the empty string.
            if (model.Content != "")
            {
                // The window receives the row's UserId and Content and is shown modelessly with
                // Show.
                StatementDetail view = new StatementDetail(model.UserId, model.Content);
                view.Show();
            }
        }
        #endregion

        #region IExport2File
        public override bool Export2Excel(string file, out string result)
        {
            // The grid config name and the list are chosen together by tab, so the export columns
            // match the list being written.
            if (CurrentTab == StatementTabID.Statement)
            {
                return ExcelHelper.GetExprotLst(T2FuncCons.QueryStatement, "dgvStatement",
                    ListStatement, file, out result);
            }
            else if (CurrentTab == StatementTabID.MonthlyStatement)
            {
                return ExcelHelper.GetExprotLst(T2FuncCons.MonthlyStatement, "dgvMonthlyStatement",
                    ListMonthlyStatement, file, out result);
            }

            // For any other tab value nothing is exported; result is empty and false is returned.
            result = string.Empty;
            return false;
        }


        /// <summary>
        /// 功能用途
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // The generic name is the fallback when CurrentTab is neither daily nor monthly.
            string str = "结算单";
            if (CurrentTab == StatementTabID.Statement)
            {
                str = "日结算单";
            }
            else if (CurrentTab == StatementTabID.MonthlyStatement)
            {
                str = "月结算单";
            }
            return str;
        }

        public override bool CanExport()
        {
            if (CurrentTab == StatementTabID.Statement)
            {
                return ListStatement != null && ListStatement.Count > 0;
            }
            else if (CurrentTab == StatementTabID.MonthlyStatement)
            {
                return ListMonthlyStatement != null && ListMonthlyStatement.Count > 0;
            }
            // For any other tab value CanExport returns true, whereas Export2Excel returns false
            // for that same case.
            return true;
        }
        #endregion
    }
}
