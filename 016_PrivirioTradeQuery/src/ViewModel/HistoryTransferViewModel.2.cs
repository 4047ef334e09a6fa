/*
 * Loads historical transfer (到账) records for a date range into a grid, and lets the user load
 * further pages and export to Excel. QueryHistoryData saves the range as yyyyMMdd strings, resets
 * index to 0 and sends the first request. Callback then replaces LstData with the rows that DealDt
 * builds. GetMore moves index forward by T2Data.OnceQueryAmount and reuses the saved range, so
 * every later page belongs to the same query even if the date pickers have changed since.
 * CallbackMore appends the new rows to the existing collection on the UI dispatcher. isLast is set
 * true whenever a page comes back with fewer rows than OnceQueryAmount, and Visloading stays
 * visible from each send until its reply has been handled or the send fails.
 */
using COM.Interface;
using COM.XmlOperate;
using Privirio.Trade.HangT2;
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using COM.T2;
using System.Windows;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 历史到账ViewModel
    /// </summary>
    public class HistoryTransferViewModel : DatagridWithDateViewModel,  IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// By default the range covers the last seven days, ending today; if today is the 10th,
        /// StartDate is the 3rd and EndDate is the 10th.
        /// </summary>
        public HistoryTransferViewModel()
        {
            // .Date drops the time of day, so both ends of the range fall on midnight and format
            // as whole days.
            EndDate = DateTime.Now.Date;
            StartDate = EndDate.AddDays(-7);
        }

        #region 变量

        /// <summary>
        /// Maps each logical field name to its column in the result table. DealDt builds it on its
        /// first call and reuses it for every later page.
        /// </summary>
        private Dictionary<string, string> dic;

        #endregion

        #region 属性

        /// <summary>
        /// datagrid数据
        /// </summary>
        private ObservableCollection<TransferMallModel> lstData;
        public ObservableCollection<TransferMallModel> LstData
        {
            get { return lstData; }
            set
            {
                // Assigning the same collection again raises no change notification, so the grid
                // does not rebind.
                if (lstData == value) { return; }
                lstData = value;
                this.OnPropertyChanged("LstData");

            }
        }
        #endregion

        #region IExport2FileWithName 成员

        /// <summary>
        /// 获取modol英文名称
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // The export name is read from the display settings under section "Main" instead of
            // being fixed in code.
            return IniOperate.GetDisplaySetting("Main", "ExprotHisTransf", enumBizType.资金查询);
        }

        #endregion

        #region IExport2File 成员

        public override bool CanExport()
        {
            // Export is allowed only when at least one row is loaded; after an empty query LstData
            // is null, so this is false.
            return (this.lstData != null) && (this.lstData.Count > 0);
        }
        public override bool Export2Excel(string file, out string result)
        {
            // The grid layout name and function number decide which columns are exported; they are
            // the same values DealDt uses to map columns.
            return ExcelHelper.GetExprotLst(315433, "dgvHangHistoryTransferMall", this.lstData, file, out result);
        }


        public override void RefreshCurrent()
        {
            // A refresh runs the query again from the first page with the current dates, so any
            // pages appended by GetMore are dropped.
            QueryHistoryData();
        }

        #endregion


        #region 查询
        /// <summary>
        /// 查询到账信息
        /// </summary>
        private void QueryHistoryData()
        {
            Visloading = Visibility.Visible;
            // Paging starts again at offset 0 for a new query.
            index = 0;
            // The formatted range is saved so that GetMore asks for further pages of this same
            // query.
            lastQueryEndDate = this.EndDate.ToString("yyyyMMdd");
            lastQueryStartDate = this.StartDate.ToString("yyyyMMdd");

            // When the request cannot be sent, no callback will arrive, so the loading indicator
            // is hidden here.
            if (!T2Func.QueryHistoryTransfer(lastQueryStartDate, lastQueryEndDate, new OnReceivedDataTableDelegate(Callback), 0))
            {
                Visloading = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 查询到账信息
        /// </summary>
        /// <param name="esbmsg">T2返回</param>
        /// <param name="dataTable">结果</param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // An empty or null reply clears the grid and marks the data as complete.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                LstData = null;
                isLast = true;
                Visloading = Visibility.Hidden;
                return;
            }

            // A full page may mean more rows remain. If OnceQueryAmount were 50, a reply of 50
            // rows leaves isLast false and a reply of 37 sets it true.
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }

            // The whole collection is replaced, so earlier results are discarded.
            LstData = DealDt(dataTable);
            Visloading = Visibility.Hidden;
        }
        /// <summary>
        /// 处理查询结果集
        /// </summary>
        /// <param name="dt">结果集</param>
        /// <returns></returns>
        private ObservableCollection<TransferMallModel> DealDt(DataTable dt)
        {
            ObservableCollection<TransferMallModel> lstTransfor = new ObservableCollection<TransferMallModel>();

            if (dic == null)
            {
                // The five requested fields are looked up for this grid layout. Any name missing
                // from the returned dictionary makes the indexer below throw KeyNotFoundException.
                dic = FormatterHelper.GetT2OutParaDic(315433, "dgvHangHistoryTransferMall", new List<string>() { "TradeAccount", "MarketID", "StockCode", "AllotStatus", "Amount" });
            }
            foreach (DataRow dr in dt.Rows)
            {
                TransferMallModel transferModel = new TransferMallModel();

                transferModel.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]);
                transferModel.MarketID = FormatterHelper.GetColStringValue(dt, dr, dic["MarketID"]);
                transferModel.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                transferModel.AllotStatus = FormatterHelper.GetColStringValue(dt, dr, dic["AllotStatus"]);
                // Amount is read as an integer, while the other fields are kept as strings.
                transferModel.Amount = FormatterHelper.GetColIntValue(dt, dr, dic["Amount"]);
                lstTransfor.Add(transferModel);
            }

            return lstTransfor;
        }
        #endregion

        #region 查看更多
        /// <summary>
        /// 查看更多
        /// </summary>
        public override void GetMore()
        {
            // This flag stays set until the appended rows are added or the send fails.
            isMoreGetting = true;
            // The offset grows by one page size: 0 for the first query, then OnceQueryAmount, then
            // twice that, and so on.
            index += T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            if (!T2Func.QueryHistoryTransfer(lastQueryStartDate, lastQueryEndDate, new OnReceivedDataTableDelegate(CallbackMore), index))
            {
                // When the send fails the offset is rolled back, so the next GetMore asks for the
                // same page again.
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 查询返回
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // An empty page means nothing more exists; the rows already loaded are left as they
            // are.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;
                Visloading = Visibility.Hidden;
                return;
            }
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }

            ObservableCollection<TransferMallModel> tmp = DealDt(dataTable);
            // New rows are appended only when a list is already loaded.
            if (tmp != null && lstData != null)
            {
                // The current collection is captured here, so the rows go into the list that was
                // showing when this page arrived, even if LstData is replaced before the
                // dispatcher runs.
                ObservableCollection<TransferMallModel> srcLst = lstData;
                // The grid-bound ObservableCollection is changed on the UI dispatcher. BeginInvoke
                // does not wait, so this callback returns before the rows are added, and the
                // loading indicator and isMoreGetting are cleared only after the rows are in.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    foreach (TransferMallModel LstDatas in tmp)
                    {
                        srcLst.Add(LstDatas);
                    }
                    Visloading = Visibility.Hidden;
                    isMoreGetting = false;
                }));
            }
        }
        #endregion
    }
}
