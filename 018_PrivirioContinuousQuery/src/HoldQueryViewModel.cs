/*
 * Holds position, position-detail and spot-delivery query results for a query view and fills them
 * through chains of background tasks. A Refresh method shows the progress UI and starts a task
 * that runs QueryHold. QueryHold picks a request from holdQueryMode and the values in dicHold, and
 * it may split the returned tables into pages of 50 rows. Each page, or the first returned table,
 * goes to a Callback method, which turns rows into models and starts another task that appends
 * them to one of the shared collections. The continuation of that task is an On...Loaded handler,
 * which assigns the collection, closes the progress UI and reports an empty result. One lazily
 * created instance is reached through GetHoldVm, and Export2Excel and CanExport read the same
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORREBEX.Communication;
using COM.Model;
using System.Collections.ObjectModel;
using DB.Database;
using System.Data;
using System.Windows;
using COM.XmlOperate.MyGrid;
using COM.XmlOperate;
using TORREBEX.WPF.UI;

namespace Privirio.Continuous.Query
{
    public partial class HoldQueryViewModel : QueryViewModelBase
    {

        /// <summary>
        /// 静态实例
        /// </summary>
        private static HoldQueryViewModel holdVm;

        /// <summary>
        /// 持仓查询条件
        /// </summary>
        private Dictionary<string, string> dicHold;

        /// <summary>
        /// 持仓明细查询条件
        /// </summary>
        private Dictionary<string, string> dicHoldDetail;

        /// <summary>
        /// 持仓集合
        /// </summary>
        private ObservableCollection<HoldModel> lstHold;

        /// <summary>
        /// 月持仓集合
        /// </summary>
        private ObservableCollection<HoldModel> lstHold_Total;

        /// <summary>
        /// 当日持仓集合
        /// </summary>
        private ObservableCollection<HoldModel> lstTodayHold;

        /// <summary>
        /// 历史持仓集合
        /// </summary>
        private ObservableCollection<HoldModel> lstHistoryHold;

        /// <summary>
        /// 持仓汇总集合
        /// </summary>
        private ObservableCollection<HoldModel> lstSummery;

        /// <summary>
        /// 持仓历史集合
        /// </summary>
        private ObservableCollection<HoldModel> lstHistorySummery;

        public Dictionary<string, int> dicSummeryType = new Dictionary<string, int>();

        /// <summary>
        /// 持仓明细集合
        /// </summary>
        private ObservableCollection<HoldDetailModel> lstHoldDetail;

        /// <summary>
        /// 持仓查询模式
        /// </summary>
        private int holdQueryMode = 0;

        #region 现货交收查询

        private static AssetQueryViewModel assetVm;

        /// <summary>
        /// 现货交收查询条件
        /// </summary>
        private Dictionary<string, string> dicAsset;

        /// <summary>
        /// Backing field for AssetVis; the HoldQueryMode setter is the shown writer, choosing
        /// Collapsed for mode 0 and Visible for any other mode.
        /// </summary>
        private Visibility assetVis;

        /// <summary>
        /// Backing field for LstAsset; CallbackAsset appends to whatever collection this refers to,
        /// so it has to be non-null before an asset reply arrives.
        /// </summary>
        private ObservableCollection<AssetModel> lstAsset;

        #endregion

        /// <summary>
        /// 持仓查询
        /// </summary>
        public ObservableCollection<HoldModel> LstHold
        {
            get { return lstHold; }
            // The setter only swaps the reference when it differs and raises no PropertyChanged,
            // so a view bound to LstHold sees item changes through the collection's own
            // notifications but not a replaced collection.
            set
            {
                if (lstHold != value)
                {
                    lstHold = value;
                }
            }
        }

        /// <summary>
        /// Target of CallbackHold_Total and assigned by OnTotalHoldLoaded; no PropertyChanged is
        /// raised when the reference changes.
        /// </summary>
        public ObservableCollection<HoldModel> LstHold_Total
        {
            get { return lstHold_Total; }
            set
            {
                if (lstHold_Total != value)
                {
                    lstHold_Total = value;
                }
            }
        }

        /// <summary>
        /// Filled by CallbackHold_Today, which adds the same HoldModel objects to LstHold as well,
        /// so an edit to an item shows in both collections.
        /// </summary>
        public ObservableCollection<HoldModel> LstTodayHold
        {
            get { return lstTodayHold; }
            set
            {
                if (lstTodayHold != value)
                {
                    lstTodayHold = value;
                }
            }
        }

        /// <summary>
        /// Filled by CallbackHold_History when the first returned table has a name other than the
        /// today-holding and detail names.
        /// </summary>
        public ObservableCollection<HoldModel> LstHistoryHold
        {
            get { return lstHistoryHold; }
            set
            {
                if (lstHistoryHold != value)
                {
                    lstHistoryHold = value;
                }
            }
        }


        /// <summary>
        /// 我的汇总
        /// </summary>
        public ObservableCollection<HoldModel> LstSummery
        {
            // Filled only by loadSummeryData in the code here, and read by the summary export and
            // the mode 2 export.
            get { return lstSummery; }
            set
            {
                if (lstSummery != value)
                {
                    lstSummery = value;
                }
            }
        }

        /// <summary>
        /// Read by the mode 2 export together with the history, today and summary collections.
        /// </summary>
        public ObservableCollection<HoldModel> LstHistorySummery
        {
            get { return lstHistorySummery; }
            set
            {
                if (lstHistorySummery != value)
                {
                    lstHistorySummery = value;
                }
            }
        }

        /// <summary>
        /// 持仓明细
        /// </summary>
        public ObservableCollection<HoldDetailModel> LstHoldDetail
        {
            get { return lstHoldDetail; }
            // Unlike most list properties here, this setter raises PropertyChanged, so a detail
            // grid bound to LstHoldDetail picks up a replaced collection.
            set
            {
                if (lstHoldDetail != value)
                {
                    lstHoldDetail = value;
                    OnPropertyChanged("LstHoldDetail");
                }
            }
        }

        /// <summary>
        /// The constructor is private, so GetHoldVm is the only way to get an instance, and Init
        /// runs once for that instance.
        /// </summary>
        private HoldQueryViewModel()
        {
            Init();
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call;
        /// the shown code never sets holdVm back to null.
        /// </summary>
        public static HoldQueryViewModel GetHoldVm()
        {
            if (holdVm == null)
            {
                holdVm = new HoldQueryViewModel();
            }
            return holdVm;
        }

        /// <summary>
        /// Besides storing the mode, the setter drives AssetVis: 0 collapses it, and any other
        /// value, such as 1 or 2, makes it visible. Assigning the current value again changes
        /// nothing and raises no notification.
        /// </summary>
        public int HoldQueryMode
        {
            get { return holdQueryMode; }
            set
            {
                if (holdQueryMode != value)
                {
                    holdQueryMode = value;
                    if (holdQueryMode == 0)
                    {
                        AssetVis = Visibility.Collapsed;
                    }
                    else
                    {
                        AssetVis = System.Windows.Visibility.Visible;
                    }
                    OnPropertyChanged("HoldQueryMode");
                }
            }
        }
        /// <summary>
        /// Returns as soon as the background query is started; the progress UI opened here is
        /// closed by a Loaded handler once a continuation runs.
        /// </summary>
        public void RefreshHold()
        {
            QueryProgressApp.ShowUI("正在查询...");
            AsyncQueryHold();
        }

        /// <summary>
        /// Runs as the continuation of AsyncQueryHold and also of every CallbackHold task, so one
        /// refresh that produces several pages can reach this handler several times. Reading
        /// t.Result rethrows a failure of the task as an AggregateException. An empty result shows
        /// the no-record message, and each pass stamps refreshTime and calls OnRefreshFinished.
        /// </summary>
        private void OnHoldLoaded(System.Threading.Tasks.Task<ObservableCollection<HoldModel>> t)
        {
            LstHold = t.Result;
            QueryProgressApp.CloseUI();
            if (LstHold.Count == 0)
            {
                HTMessageBox.Show("持仓查询无记录。");
            }
            QueryVMSingle.refreshTime = DateTime.Now;
            OnRefreshFinished();
        }

        /// <summary>
        /// Starts the same AsyncQueryHold as RefreshHold; which collection is filled and which
        /// handler follows depends on holdQueryMode, and only mode 2 continues into
        /// OnTotalHoldLoaded.
        /// </summary>
        public void RefreshTotalHold()
        {
            QueryProgressApp.ShowUI("正在查询...");
            AsyncQueryHold();
        }

        /// <summary>
        /// Also reached from loadSummeryData and CallbackHold_Total. When loadSummeryData is the
        /// caller, t.Result is LstSummery, so LstHold_Total then refers to the same collection
        /// object as LstSummery.
        /// </summary>
        private void OnTotalHoldLoaded(System.Threading.Tasks.Task<ObservableCollection<HoldModel>> t)
        {
            LstHold_Total = t.Result;
            QueryProgressApp.CloseUI();
            if (LstHold_Total.Count == 0)
            {
                HTMessageBox.Show("持仓查询无记录。");
            }
            QueryVMSingle.refreshTime = DateTime.Now;
            OnRefreshFinished();
        }

        /// <summary>
        /// Unlike OnHoldLoaded, this neither stamps refreshTime nor calls OnRefreshFinished; it
        /// only assigns the list, closes the progress UI and reports an empty result.
        /// </summary>
        private void OnTodayHoldLoaded(System.Threading.Tasks.Task<ObservableCollection<HoldModel>> t)
        {
            LstTodayHold = t.Result;
            QueryProgressApp.CloseUI();
            if (LstTodayHold.Count == 0)
            {
                HTMessageBox.Show("持仓查询无记录。");
            }
        }

        /// <summary>
        /// Same pattern as OnTodayHoldLoaded, for the history collection filled by
        /// CallbackHold_History.
        /// </summary>
        private void OnHistoryHoldLoaded(System.Threading.Tasks.Task<ObservableCollection<HoldModel>> t)
        {
            LstHistoryHold = t.Result;
            QueryProgressApp.CloseUI();
            if (LstHistoryHold.Count == 0)
            {
                HTMessageBox.Show("持仓查询无记录。");
            }
        }

        /// <summary>
        /// Uses the shared QueryHold, so detail rows only arrive when the first table in the reply
        /// is named holdDetails and is routed to CallbackHoldDetail.
        /// </summary>
        public void RefreshHoldDetail()
        {
            QueryProgressApp.ShowUI("正在查询...");
            AsyncQueryHoldDetail();
        }

        /// <summary>
        /// LstHoldDetail raises PropertyChanged, so assigning t.Result here refreshes bindings when
        /// the reference changes.
        /// </summary>
        private void OnHoldDetailLoaded(System.Threading.Tasks.Task<ObservableCollection<HoldDetailModel>> t)
        {
            LstHoldDetail = t.Result;
            QueryProgressApp.CloseUI();
            if (LstHoldDetail.Count == 0)
            {
                HTMessageBox.Show("持仓明细查询无记录。");
            }
            QueryVMSingle.refreshTime = DateTime.Now;
            OnRefreshFinished();
        }

        /// <summary>
        /// Chooses the task body by holdQueryMode. Modes 0 and 1 run QueryHold and hand LstHold to
        /// OnHoldLoaded. Mode 2 first blanks userCode and hands LstHold_Total to OnTotalHoldLoaded.
        /// The task body runs on a thread-pool thread, so QueryHold and its network calls stay off
        /// the calling thread, while the continuation runs through the scheduler of the caller's
        /// synchronization context.
        /// </summary>
        private void AsyncQueryHold()
        {
            if (holdQueryMode == 0)
            {
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    QueryHold();
                    return LstHold;
                });
                // The scheduler comes from the synchronization context current at this call, and
                // RefreshHold makes the call, so OnHoldLoaded runs in that context and can touch
                // LstHold and the progress UI.
                task.ContinueWith(t => OnHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            else if (holdQueryMode == 2)
            {
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    // This write stays in the shared dicHold, so later queries in any mode also
                    // see an empty userCode until something sets it again; an empty code is
                    // shorter than 15 characters in the mode 0 test.
                    dicHold["userCode"] = "";
                    QueryHold();
                    return LstHold_Total;
                });
                task.ContinueWith(t => OnTotalHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    QueryHold();
                    return LstHold;
                });
                task.ContinueWith(t => OnHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }


        /// <summary>
        /// Builds and sends the hold request for the current mode and routes the reply. Mode 0
        /// chooses by the length of userCode and by gather, mode 1 always asks for PID_HisHold, and
        /// mode 2 asks for PID_HistoryHold for one or more products. The paged branches break each
        /// returned table into 50-row pages, attach a holdSeqno list from a per-page summary
        /// request, and hand each page to CallbackHold. Any reply still held in esbmsg is then
        /// routed by the name of its first table.
        /// </summary>
        private void QueryHold()
        {
            T2ESBMessage esbmsg = null;
            if (holdQueryMode == 0)
            {
                // The trimmed user code decides the path: "" (length 0) or a 6-character code
                // stays here, and a code of 15 or more characters goes to the paged else branch.
                // dicHold must already hold userCode and gather, or the indexer throws
                // KeyNotFoundException.
                if (dicHold["userCode"].Trim().Length < 15)
                {
                    // Any gather other than "0" sends one PID_QueryHold request, and its reply is
                    // routed at the end of the method. A gather of "0" takes the paged PID_HisHold
                    // path and returns early.
                    if (dicHold["gather"].Trim().ToString() != "0")
                    {
                        esbmsg = Query(Define.PID_QueryHold, dicHold);
                    }
                    else
                    {
                        esbmsg = Query(Define.PID_HisHold, dicHold);
                        List<DataTable> lstDeleteDataTable = new List<DataTable>();
                        // With no tables in the reply, nothing is paged and the method returns at
                        // the early return below without routing anything.
                        if (esbmsg.Package.Tables.Count > 0)
                        {
                            for (int j = 0; j < esbmsg.Package.Tables.Count; j++)
                            {
                                // Gives every table a column named exactly holdSeqno: an existing
                                // holdseqno column is renamed, and otherwise a new column is
                                // added. The per-row assignment further down indexes by that name.
                                if (esbmsg.Package.Tables[j].Columns.Contains("holdseqno"))
                                {
                                    esbmsg.Package.Tables[j].Columns["holdseqno"].ColumnName = "holdSeqno";
                                }
                                else if (esbmsg.Package.Tables[j].Columns.Contains("holdSeqno") == false)
                                {
                                    esbmsg.Package.Tables[j].Columns.Add("holdSeqno");
                                }
                                // Number of full 50-row pages by integer division: 120 rows give 2
                                // full pages, 49 rows give 0, and the rest is handled after this
                                // loop.
                                int serialNum = Convert.ToInt32(esbmsg.Package.Tables[j].Rows.Count / 50);
                                for (int i = 0; i < serialNum; i++)
                                {
                                    // Clone copies only the schema, so each page starts empty and
                                    // ImportRow copies that page's rows from the source table.
                                    DataTable table = esbmsg.Package.Tables[j].Clone();
                                    // Page i covers rows i*50 to i*50+49; for i = 1 that is rows
                                    // 50 through 99.
                                    for (int k = i * 50; k < 50 + i * 50; k++)
                                    {
                                        table.ImportRow(esbmsg.Package.Tables[j].Rows[k]);
                                    }
                                    string holdSeqno = "";
                                    // pageNo is only increased here and sent as pageTag, so each
                                    // page's summary request carries a number one higher than the
                                    // previous request, across tables as well.
                                    pageNo += 1;
                                    Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                                    dicSummery.Add("pageTag", pageNo.ToString());
                                    // A separate summary request is sent for every page, so a
                                    // table of 120 rows costs three summary calls in addition to
                                    // the main query.
                                    T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery, dicSummery);
                                    if (esbmsgSummery.Package.Tables.Count > 0)
                                    {
                                        for (int n = 0; n < esbmsgSummery.Package.Tables.Count; n++)
                                        {
                                            for (int m = 0; m < esbmsgSummery.Package.Tables[n].Rows.Count; m++)
                                            {
                                                // Every holdseqno value from every row of every
                                                // summary table is joined with a trailing comma, so
                                                // rows A1 and A2 give "A1,A2,", and no rows give "".
                                                string seqNo = esbmsgSummery.Package.Tables[n].Rows[m]["holdseqno"].ToString();
                                                holdSeqno = holdSeqno + seqNo + ",";
                                            }

                                        }
                                    }
                                    // All rows of the page get the same joined string.
                                    for (int x = 0; x < table.Rows.Count; x++)
                                    {
                                        table.Rows[x]["holdSeqno"] = holdSeqno;
                                    }
                                    table.TableName = esbmsg.Package.Tables[j].TableName;
                                    // The page keeps the source table's name and is passed to
                                    // CallbackHold, which appends its rows to LstHold in a further
                                    // task.
                                    CallbackHold(esbmsg, table);
                                    // The source table is listed once per page; Distinct below
                                    // removes the duplicates before the table is taken out.
                                    // Removal waits until after the loop so the index j keeps
                                    // pointing at the same tables.
                                    lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                                }
                                // Rows left after the full pages: 120 % 50 = 20 gives a last page
                                // of rows 100 to 119, while exactly 100 rows give 0 and no extra
                                // page. A table of 30 rows has no full page and is sent only
                                // through this branch.
                                int pageTag = esbmsg.Package.Tables[j].Rows.Count % 50;
                                if (pageTag > 0)
                                {
                                    DataTable table = esbmsg.Package.Tables[j].Clone();
                                    for (int n = serialNum * 50; n < esbmsg.Package.Tables[j].Rows.Count; n++)
                                    {
                                        table.ImportRow(esbmsg.Package.Tables[j].Rows[n]);
                                    }
                                    string holdSeqno = "";
                                    pageNo = pageNo + 1;
                                    Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                                    dicSummery.Add("pageTag", pageNo.ToString());
                                    T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery, dicSummery);
                                    if (esbmsgSummery.Package.Tables.Count > 0)
                                    {
                                        for (int i = 0; i < esbmsgSummery.Package.Tables.Count; i++)
                                        {
                                            for (int row = 0; row < esbmsgSummery.Package.Tables[i].Rows.Count; row++)
                                            {
                                                string seqNo = esbmsgSummery.Package.Tables[i].Rows[row]["holdseqno"].ToString();
                                                holdSeqno = holdSeqno + seqNo + ",";
                                            }

                                        } 

                                    }
                                    for (int i = 0; i < table.Rows.Count; i++)
                                    {
                                        table.Rows[i]["holdSeqno"] = holdSeqno;
                                    }
                                    table.TableName = esbmsg.Package.Tables[j].TableName;
                                    CallbackHold(esbmsg, table);
                                    lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                                }
                            }
                            // Every table that produced at least one page is removed from the
                            // reply; tables with no rows were never listed and stay in it.
                            foreach (var item in lstDeleteDataTable.Distinct())
                            {
                                esbmsg.Package.Tables.Remove(item);
                            }
                        }
                        // Returning here skips the routing at the end of the method, so in this
                        // branch the rows reach the UI only through the CallbackHold calls above.
                        return;
                    }
                }
                else
                {
                    // A user code of 15 or more characters always takes the paged PID_HisHold
                    // path. Unlike the branch above, this one does not return, so the routing at
                    // the end only sees the tables that were not removed.
                    esbmsg = Query(Define.PID_HisHold, dicHold);
                    List<DataTable> lstDeleteDataTable = new List<DataTable>();
                    if (esbmsg.Package.Tables.Count > 0)
                    {
                        for (int j = 0; j < esbmsg.Package.Tables.Count; j++)
                        {
                            if (esbmsg.Package.Tables[j].Columns.Contains("holdseqno")) 
                            {
                                esbmsg.Package.Tables[j].Columns["holdseqno"].ColumnName = "holdSeqno";
                            }
                            else if (esbmsg.Package.Tables[j].Columns.Contains("holdSeqno") == false)
                            {
                                esbmsg.Package.Tables[j].Columns.Add("holdSeqno");
                            }
                            int serialNum = Convert.ToInt32(esbmsg.Package.Tables[j].Rows.Count / 50);
                            for (int i = 0; i < serialNum; i++)
                            {
                                DataTable table = esbmsg.Package.Tables[j].Clone();
                                for (int k = i * 50; k < 50 + i * 50; k++)
                                {
                                    table.ImportRow(esbmsg.Package.Tables[j].Rows[k]);
                                }
                                string holdSeqno = "";
                                pageNo += 1;
                                Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                                dicSummery.Add("pageTag", pageNo.ToString());
                                T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery,dicSummery);
                                if (esbmsgSummery.Package.Tables.Count > 0)
                                {
                                    for (int n = 0; n < esbmsgSummery.Package.Tables.Count; n++)
                                    {
                                        for (int m = 0; m < esbmsgSummery.Package.Tables[n].Rows.Count; m++)
                                        {
                                            string seqNo = esbmsgSummery.Package.Tables[n].Rows[m]["holdseqno"].ToString();
                                            holdSeqno = holdSeqno + seqNo + ",";
                                        }
                                    }
                                }
                                for (int x = 0; x < table.Rows.Count; x++)
                                {
                                    table.Rows[x]["holdSeqno"] = holdSeqno;
                                }
                                table.TableName = esbmsg.Package.Tables[j].TableName;
                                CallbackHold(esbmsg, table);
                                lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                            }
                            int pageTag = esbmsg.Package.Tables[j].Rows.Count % 50;
                            if (pageTag > 0)
                            {
                                DataTable table = esbmsg.Package.Tables[j].Clone();
                                for (int n = serialNum * 50; n < esbmsg.Package.Tables[j].Rows.Count; n++)
                                {
                                    table.ImportRow(esbmsg.Package.Tables[j].Rows[n]);
                                }
                                string holdSeqno = "";
                                pageNo = pageNo + 1;
                                Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                                dicSummery.Add("pageTag", pageNo.ToString());
                                T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery,dicSummery);
                                if (esbmsgSummery.Package.Tables.Count > 0)
                                {
                                    for (int i = 0; i < esbmsgSummery.Package.Tables.Count; i++)
                                    {
                                        for (int row = 0; row < esbmsgSummery.Package.Tables[i].Rows.Count; row++)
                                        {
                                            string seqNo = esbmsgSummery.Package.Tables[i].Rows[row]["holdseqno"].ToString();
                                            holdSeqno = holdSeqno + seqNo + ",";
                                        }
                                    }

                                }
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    table.Rows[i]["holdSeqno"] = holdSeqno;
                                }
                                table.TableName = esbmsg.Package.Tables[j].TableName;
                                CallbackHold(esbmsg, table);
                                lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                            }
                        }
                        foreach (var item in lstDeleteDataTable.Distinct())
                        {
                            esbmsg.Package.Tables.Remove(item);
                        }
                    }
                }
            }
            else if (holdQueryMode == 1)
            {
                // Both values of gather send the same PID_HisHold request with dicHold; the test
                // does not change the request here.
                if (dicHold["gather"].Trim().ToString() != "0")
                {
                    esbmsg = Query(Define.PID_HisHold, dicHold);
                }
                else
                {
                    esbmsg = Query(Define.PID_HisHold, dicHold);
                }
                List<DataTable> lstDeleteDataTable = new List<DataTable>();
                if (esbmsg.Package.Tables.Count > 0)
                {
                    for (int j = 0; j < esbmsg.Package.Tables.Count; j++)
                    {
                        if (esbmsg.Package.Tables[j].Columns.Contains("holdseqno"))
                        {
                            esbmsg.Package.Tables[j].Columns["holdseqno"].ColumnName = "holdSeqno";
                        }
                        else if (esbmsg.Package.Tables[j].Columns.Contains("holdSeqno") == false)
                        {
                            esbmsg.Package.Tables[j].Columns.Add("holdSeqno");
                        }
                        int serialNum = Convert.ToInt32(esbmsg.Package.Tables[j].Rows.Count / 50);
                        for (int i = 0; i < serialNum; i++)
                        {
                            DataTable table = esbmsg.Package.Tables[j].Clone();
                            for (int k = i * 50; k < 50 + i * 50; k++)
                            {
                                table.ImportRow(esbmsg.Package.Tables[j].Rows[k]);
                            }
                            string holdSeqno = "";
                            pageNo += 1;
                            Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                            dicSummery.Add("pageTag", pageNo.ToString());
                            // In mode 1 each page's summary request has tradeDate replaced by the
                            // local current date in yyyy-MM-dd form.
                            dicSummery["tradeDate"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                            T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery, dicSummery);
                            if (esbmsgSummery.Package.Tables.Count > 0)
                            {
                                for (int n = 0; n < esbmsgSummery.Package.Tables.Count; n++)
                                {
                                    for (int m = 0; m < esbmsgSummery.Package.Tables[n].Rows.Count; m++)
                                    {
                                        string seqNo = esbmsgSummery.Package.Tables[n].Rows[m]["holdseqno"].ToString();
                                        holdSeqno = holdSeqno + seqNo + ",";
                                    }
                                }
                            }
                            for (int x = 0; x < table.Rows.Count; x++)
                            {
                                table.Rows[x]["holdSeqno"] = holdSeqno;
                            }
                            table.TableName = esbmsg.Package.Tables[j].TableName;
                            CallbackHold(esbmsg, table);
                            lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                        }
                        int pageTag = esbmsg.Package.Tables[j].Rows.Count % 50;
                        if (pageTag > 0)
                        {
                            DataTable table = esbmsg.Package.Tables[j].Clone();
                            for (int n = serialNum * 50; n < esbmsg.Package.Tables[j].Rows.Count; n++)
                            {
                                table.ImportRow(esbmsg.Package.Tables[j].Rows[n]);
                            }
                            string holdSeqno = "";
                            pageNo = pageNo + 1;
                            Dictionary<string, string> dicSummery = GetConditionHoldSummey(dicHold);
                            dicSummery.Add("pageTag", pageNo.ToString());
                            dicSummery["tradeDate"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                            T2ESBMessage esbmsgSummery = Query(Define.PID_HisHoldSummery, dicSummery);
                            if (esbmsgSummery.Package.Tables.Count > 0)
                            {
                                for (int i = 0; i < esbmsgSummery.Package.Tables.Count; i++)
                                {
                                    for (int row = 0; row < esbmsgSummery.Package.Tables[i].Rows.Count; row++)
                                    {
                                        string seqNo = esbmsgSummery.Package.Tables[i].Rows[row]["holdseqno"].ToString();
                                        holdSeqno = holdSeqno + seqNo + ",";
                                    }
                                }

                            }
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                table.Rows[i]["holdSeqno"] = holdSeqno;
                            }
                            table.TableName = esbmsg.Package.Tables[j].TableName;
                            CallbackHold(esbmsg, table);
                            lstDeleteDataTable.Add(esbmsg.Package.Tables[j]);
                        }
                    }
                    // As in mode 0, the paged tables are removed after the loop and the method
                    // falls through to the routing at the end.
                    foreach (var item in lstDeleteDataTable.Distinct())
                    {
                        esbmsg.Package.Tables.Remove(item);
                    }
                }

            }else if (holdQueryMode == 2)
            {
                //如果查询的是前端查询
                if (string.IsNullOrEmpty(dicHold["prodCode"].Trim()) || dicHold["prodCode"].Trim() == "*")
                {
                    // An empty, whitespace-only or "*" product code in mode 2 is expanded into one
                    // request per product from Holder.getProdInfo.
                    List<string> prodInfo = new List<string>();
                    try
                    {
                        // If getProdInfo throws, its message is shown and prodInfo stays empty, so
                        // no request is sent, esbmsg stays null and the routing at the end is
                        // skipped.
                        prodInfo = Holder.getProdInfo().ToList<string>();
                    }
                    catch (Exception ex)
                    {
                        HTMessageBox.Show(ex.Message);
                    }
                    if (prodInfo.Count > 0)
                    {
                        // The first entry of the product list is dropped before the loop; a list
                        // with a single entry therefore sends no request.
                        prodInfo.RemoveAt(0);
                    }
                    foreach (var info in prodInfo)
                    {
                        // The product code is the first ';'-separated field with spaces and then
                        // single quotes trimmed, so " 'X1' ;..." yields X1.
                        var split = info.Split(';');
                        dicHold["prodCode"] = split[0].Trim().Trim('\'');
                        // Each pass overwrites esbmsg, so only the reply for the last product
                        // reaches the routing at the end. dicHold keeps that last product code
                        // afterwards.
                        esbmsg = Query(Define.PID_HistoryHold, dicHold);
                    }
                }
                else 
                {
                    esbmsg = Query(Define.PID_HistoryHold, dicHold);
                }
            }

            // Only the first table of the reply is routed: todayHolding or todayHoldingDev go to
            // CallbackHold_Today, holdDetails goes to CallbackHoldDetail, and any other name goes
            // to CallbackHold_History. A null reply or one with no tables is ignored.
            if (esbmsg != null && esbmsg.Package.Tables.Count > 0)
            {
                if (esbmsg.Package.Tables[0].TableName == "todayHolding" || esbmsg.Package.Tables[0].TableName == "todayHoldingDev")
                {
                    CallbackHold_Today(esbmsg, esbmsg.Package.Tables[0]);
                }
                else if (esbmsg.Package.Tables[0].TableName == "holdDetails")
                {
                    CallbackHoldDetail(esbmsg, esbmsg.Package.Tables[0]);
                }
                else
                {
                    CallbackHold_History(esbmsg, esbmsg.Package.Tables[0]);
                }
            }
        }
        /// <summary>
        /// Runs the same QueryHold as the hold tabs, so the current holdQueryMode and dicHold
        /// decide the request. The task hands LstHoldDetail to OnHoldDetailLoaded as it stands when
        /// QueryHold returns.
        /// </summary>
        private void AsyncQueryHoldDetail()
        {
            System.Threading.Tasks.Task<ObservableCollection<HoldDetailModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldDetailModel>>.Factory.StartNew(() =>
            {
                QueryHold();
                return LstHoldDetail;
            });
            task.ContinueWith(t => OnHoldDetailLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Converts the page to HoldModel objects on the calling thread and then appends them to
        /// LstHold in a new task. An empty table starts no task, so OnHoldLoaded is not reached for
        /// it.
        /// </summary>
        private void CallbackHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<HoldModel> lstHold = DealholdDt_HisAndToday(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstHold)
                    {
                        LstHold.Add(item);
                        //设置[委托类型]列和[成交类型]列的值
                        if (PremiumCalculater.Instance.Is2QDOptions(item.prodCode))
                        {
                            // For products that PremiumCalculater treats as 2QD options, the trade
                            // code is turned into a deal-type remark; the entrust direction it
                            // also returns is not stored.
                            string dealType, entrustDir;
                            // The item just added is the last element of LstHold, so the remark is
                            // written onto that same item.
                            PremiumCalculater.Instance.GetTradeTypeRemark(item.tradeCode, out dealType, out entrustDir);
                            ((HoldModel)LstHold[LstHold.Count - 1]).dealType = dealType;
                        }
                    }
                    return LstHold;
                });
                task.ContinueWith(t => OnHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Same conversion as CallbackHold, but the rows go to LstHistoryHold and the continuation
        /// is OnHistoryHoldLoaded, which does not call OnRefreshFinished.
        /// </summary>
        private void CallbackHold_History(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<HoldModel> lstHold = DealholdDt_HisAndToday(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstHold)
                    {
                        LstHistoryHold.Add(item);
                        //设置[委托类型]列和[成交类型]列的值
                        if (PremiumCalculater.Instance.Is2QDOptions(item.prodCode))
                        {
                            string dealType, entrustDir;
                            PremiumCalculater.Instance.GetTradeTypeRemark(item.tradeCode, out dealType, out entrustDir);
                            ((HoldModel)LstHistoryHold[LstHistoryHold.Count - 1]).dealType = dealType;
                        }
                    }
                    return LstHistoryHold;
                });
                task.ContinueWith(t => OnHistoryHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            }
        }

        /// <summary>
        /// Public entry for summary rows. Each row becomes a HoldModel, a holdsource of "当日持仓" is
        /// replaced with "同期", and the item is appended to LstSummery. The continuation is
        /// OnTotalHoldLoaded, which then sets LstHold_Total to this same collection. An empty table
        /// changes nothing.
        /// </summary>
        public void loadSummeryData(DataTable dt) 
        {
            if (dt.Rows.Count > 0)
            {
                ObservableCollection<HoldModel> lstSummery = DealholdDt_HisAndToday(dt);
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstSummery)
                    {
                        if (item.holdsource == "当日持仓")
                        {
                            item.holdsource = "同期";
                        }
                        LstSummery.Add(item);
                    }
                    return LstSummery;
                });
                task.ContinueWith(t => OnTotalHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            }
        }

        /// <summary>
        /// Each item is added to both LstHold and LstTodayHold as the same object, so the dealType
        /// set through LstTodayHold below also shows in LstHold. The continuation is
        /// OnTodayHoldLoaded, which assigns only LstTodayHold.
        /// </summary>
        private void CallbackHold_Today(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<HoldModel> lstHold = DealholdDt_HisAndToday(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstHold)
                    {
                        LstHold.Add(item);
                        LstTodayHold.Add(item);
                        //设置[委托类型]列和[成交类型]列的值
                        if (PremiumCalculater.Instance.Is2QDOptions(item.prodCode))
                        {
                            string dealType, entrustDir;
                            PremiumCalculater.Instance.GetTradeTypeRemark(item.tradeCode, out dealType, out entrustDir);
                            ((HoldModel)LstTodayHold[LstTodayHold.Count - 1]).dealType = dealType;
                        }
                    }
                    return LstTodayHold;
                });
                task.ContinueWith(t => OnTodayHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Uses DealholdDt, which returns the same result as DealholdDt_HisAndToday, and appends to
        /// LstHold_Total with OnTotalHoldLoaded as the continuation.
        /// </summary>
        private void CallbackHold_Total(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<HoldModel> lstHold = DealholdDt(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<HoldModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstHold)
                    {
                        LstHold_Total.Add(item);
                        //设置[委托类型]列和[成交类型]列的值
                        if (PremiumCalculater.Instance.Is2QDOptions(item.prodCode))
                        {
                            string dealType, entrustDir;
                            PremiumCalculater.Instance.GetTradeTypeRemark(item.tradeCode, out dealType, out entrustDir);
                            ((HoldModel)LstHold_Total[LstHold_Total.Count - 1]).dealType = dealType;
                        }
                    }
                    return LstHold_Total;
                });
                task.ContinueWith(t => OnTotalHoldLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            }
        }

        /// <summary>
        /// Converts detail rows with DealholddetailDt, appends them to LstHoldDetail in a task, and
        /// continues into OnHoldDetailLoaded. An empty table starts nothing.
        /// </summary>
        private void CallbackHoldDetail(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<HoldDetailModel> lstHoldD = DealholddetailDt(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<HoldDetailModel>> task = System.Threading.Tasks.Task<ObservableCollection<HoldDetailModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstHoldD)
                    {
                        LstHoldDetail.Add(item);
                    }
                    return LstHoldDetail;
                });
                task.ContinueWith(t => OnHoldDetailLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Gives the same result as DealholdDt_HisAndToday for any table.
        /// </summary>
        private ObservableCollection<HoldModel> DealholdDt(DataTable dt)
        {
            ObservableCollection<HoldModel> lstSummery = DealholdDt_HisAndToday(dt);
            return lstSummery;
        }

        /// <summary>
        /// Makes one HoldModel per row in table order and runs convertConfig on each by reference
        /// before adding it; an empty table gives an empty collection.
        /// </summary>
        private ObservableCollection<HoldModel> DealholdDt_HisAndToday(DataTable dt)
        {
            ObservableCollection<HoldModel> lstHoldModel = new ObservableCollection<HoldModel>();
            foreach (DataRow row in dt.Rows)
            {
                HoldModel assetModel = new HoldModel(row);
                convertConfig(ref assetModel);
                lstHoldModel.Add(assetModel);
            }
            return lstHoldModel;
        }

        /// <summary>
        /// Same per-row pattern as DealholdDt_HisAndToday, with HoldDetailModel objects.
        /// </summary>
        private ObservableCollection<HoldDetailModel> DealholddetailDt(DataTable dt)
        {
            ObservableCollection<HoldDetailModel> lstDetailModel = new ObservableCollection<HoldDetailModel>();
            foreach (DataRow row in dt.Rows)
            {
                HoldDetailModel assetModel = new HoldDetailModel(row);
                convertConfig(ref assetModel);
                lstDetailModel.Add(assetModel);
            }
            return lstDetailModel;
        }



        #region 现货交收查询

        /// <summary>
        /// Raises PropertyChanged only on a real change, so repeated mode changes between 1 and 2
        /// cause no extra notifications.
        /// </summary>
        public Visibility AssetVis
        {
            get { return assetVis; }
            set
            {
                if (assetVis != value)
                {
                    assetVis = value;
                    OnPropertyChanged("AssetVis");
                }
            }
        }

        /// <summary>
        /// 现货交收查询
        /// </summary>
        public ObservableCollection<AssetModel> LstAsset
        {
            get { return lstAsset; }
            set
            {
                if (lstAsset != value)
                {
                    lstAsset = value;
                    OnPropertyChanged("LstAsset");
                }
            }
        }

        /// <summary>
        /// Opens the progress UI that OnAssetLoaded closes once the asset task's continuation runs.
        /// </summary>
        public void RefreshAsset()
        {
            QueryProgressApp.ShowUI("正在查询...");
            AsyncQueryAsset();
        }

        /// <summary>
        /// Same handling as OnHoldLoaded for assets: it also stamps refreshTime and calls
        /// OnRefreshFinished, and it is reached from both AsyncQueryAsset and CallbackAsset.
        /// </summary>
        private void OnAssetLoaded(System.Threading.Tasks.Task<ObservableCollection<AssetModel>> t)
        {
            LstAsset = t.Result;
            QueryProgressApp.CloseUI();
            if (LstAsset.Count == 0)
            {
                HTMessageBox.Show("现货交收查询无记录。");
            }
            QueryVMSingle.refreshTime = DateTime.Now;
            OnRefreshFinished();
        }

        /// <summary>
        /// Sends the asset request with dicAsset on a thread-pool thread, then hands LstAsset to
        /// OnAssetLoaded as it stands when Query returns.
        /// </summary>
        private void AsyncQueryAsset()
        {
            System.Threading.Tasks.Task<ObservableCollection<AssetModel>> task = System.Threading.Tasks.Task<ObservableCollection<AssetModel>>.Factory.StartNew(() =>
            {

                Query(Define.PID_QueryAsset, dicAsset);
                return LstAsset;
            });
            task.ContinueWith(t => OnAssetLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            
        }

        /// <summary>
        /// Converts the rows with DealAssetDt and appends them to LstAsset in a task whose
        /// continuation is OnAssetLoaded; an empty table starts nothing.
        /// </summary>
        private void CallbackAsset(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                ObservableCollection<AssetModel> lstAsset = DealAssetDt(dataTable);
                System.Threading.Tasks.Task<ObservableCollection<AssetModel>> task = System.Threading.Tasks.Task<ObservableCollection<AssetModel>>.Factory.StartNew(() =>
                {
                    foreach (var item in lstAsset)
                    {
                        LstAsset.Add(item);
                    }
                    return LstAsset;
                });
                task.ContinueWith(t => OnAssetLoaded(t), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Builds an AssetModel per row and sets contFormat from the raw cont column. The value is
        /// compared in turn with the CURRENCY_DICT entries for USD, RMB, EUR, GBP, JPY and HKD, and
        /// the first match gets its fixed label. Any other value falls back to the model's own
        /// cont. A table without a cont column makes the row indexer throw.
        /// </summary>
        private ObservableCollection<AssetModel> DealAssetDt(DataTable dt)
        {
            ObservableCollection<AssetModel> lstAssetModel = new ObservableCollection<AssetModel>();
            foreach (DataRow row in dt.Rows)
            {
                AssetModel assetModel = new AssetModel(row);
                convertConfig(ref assetModel);
                string cont = row["cont"].ToString();
                if (cont == Define.CURRENCY_DICT[Define.CURRENCY_USD])
                {
                    assetModel.contFormat = "美元现汇";
                }
                else if (cont == Define.CURRENCY_DICT[Define.CURRENCY_RMB])
                {
                    assetModel.contFormat = "人民币现汇";
                }
                else if (cont == Define.CURRENCY_DICT[Define.CURRENCY_EUR])
                {
                    assetModel.contFormat = "欧元现汇";
                }
                else if (cont == Define.CURRENCY_DICT[Define.CURRENCY_GBP])
                {
                    assetModel.contFormat = "英镑现汇";
                }
                else if (cont == Define.CURRENCY_DICT[Define.CURRENCY_JPY])
                {
                    assetModel.contFormat = "日元现汇";
                }
                else if (cont == Define.CURRENCY_DICT[Define.CURRENCY_HKD])
                {
                    assetModel.contFormat = "港币现汇";
                }
                else
                {
                    assetModel.contFormat = assetModel.cont;
                }
                lstAssetModel.Add(assetModel);
            }
            return lstAssetModel;
        }
        #endregion

        /// <summary>
        /// 刷新当前选中的TAB的数据
        /// </summary>
        public override void RefreshCurrent()
        {
            // The summary tab and any unknown tab do nothing on refresh; the summary list is only
            // filled through loadSummeryData.
            switch (CurrentTab)
            {
                case HoldTabID.Hold:
                    RefreshHold();
                    break;
                case HoldTabID.Detail:
                    RefreshHoldDetail();
                    break;
                case HoldTabID.Summery:
                    break;
                case HoldTabID.Asset:
                    RefreshAsset();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Decides which refresh RefreshCurrent starts and which collection Export2Excel writes.
        /// </summary>
        public HoldTabID CurrentTab { get; set; }

        /// <summary>
        /// 设置持仓明细某列隐藏
        /// </summary>
        private bool SetHoldDetailColVisiable(string strColName, bool bVisiable, out string result)
        {
            // Finds the first column whose DataField equals strColName and marks it locked when
            // hidden or unlocked when shown, then sets its visibility. The visible-column config
            // is then rebuilt from all columns and saved. The method returns true with the success
            // text even when no column matched, in which case only the rebuilt config is saved.
            ObservableCollection<Column> _cols = HoldDetailColConfig.GetInstance().FullConfig.Columns;
            ObservableColumn _col = null;
            foreach (var item in _cols)
            {
                if (item.DataField == strColName)
                {
                    ((item as Column).ColumnCaption).islock = (bVisiable ? "False" : "True");
                    _col = ((item as Column).ColumnCaption);
                    break;
                }
            }
            if (_col != null)
            {
                _col.islock = (bVisiable ? "False" : "True");
                _col.Visibility = (bVisiable ? Visibility.Visible : Visibility.Collapsed);
            }
            // Only columns with a caption whose Lock is false go into the saved config, each as
            // its DataField paired with whether its caption is Visible.
            var colVisableCfg = from p in _cols.Cast<Column>()
                                where p.ColumnCaption != null && p.ColumnCaption.Lock == false
                                select new HoldDetailColVisableConfigCol(p.DataField, p.ColumnCaption.Visibility == Visibility.Visible ? true : false);
            HoldDetailColConfig.GetInstance().VisableConfig = new HoldDetailColVisableConfig(colVisableCfg.ToList());
            HoldDetailColConfig.GetInstance().Save();
            result = "设置成功！";
            return true;
        }

        /// <summary>
        /// The tab is matched in the order Hold, Detail, Summary, Asset. For the chosen tab, an
        /// empty or null list returns false, and otherwise the warning text is cleared and the
        /// exporter runs. A non-empty WarningMessage afterwards becomes the result text in place of
        /// the success text, while the method still returns true. Any exception is returned as its
        /// full ToString text with false.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            #region 持仓查询Export2Excel
            if (CurrentTab == HoldTabID.Hold)
            {
                if (LstHold == null || LstHold.Count == 0)
                {
                    result = "没有可供导出的数据";
                    return false;
                }

                try
                {
                    // Modes 0 and 1 write LstHold; mode 2 writes the history, today, summary and
                    // history-summary lists together; any other mode fails without writing.
                    switch (holdQueryMode)
                    {
                        case 0:
                        case 1:
                            // The warning is cleared before exporting so that any text found
                            // afterwards belongs to this export rather than an earlier one.
                            HoldConfig.GetInstance().WarningMessage = "";

                            Excel4HoldQuery.Export(file, LstHold);
                            if (string.IsNullOrEmpty(HoldConfig.GetInstance().WarningMessage))
                            {
                                result = "导出成功！";
                            }
                            else
                            {
                                result = HoldConfig.GetInstance().WarningMessage;
                            }
                            break;
                        case 2:
                            {
                                HoldConfig.GetInstance().WarningMessage = "";

                                Excel4HoldFrontQuery.Export(file, LstHistoryHold, LstTodayHold, LstSummery, LstHistorySummery);
                                if (string.IsNullOrEmpty(HoldConfig.GetInstance().WarningMessage))
                                {
                                    result = "导出成功！";
                                }
                                else
                                {
                                    result = HoldConfig.GetInstance().WarningMessage;
                                }
                            }
                            break;
                        default:
                            result = "持仓查询模式未知。";
                            return false;
                    }
                }
                catch (System.Exception ex)
                {
                    result = ex.ToString();
                    return false;
                }

                return true;
            }
            #endregion

            #region 持仓明细Export2Excel
            if (CurrentTab == HoldTabID.Detail)
            {
                if (lstHoldDetail == null || lstHoldDetail.Count == 0)
                {
                    result = "没有可供导出的数据";
                    return false;
                }

                try
                {
                    HoldConfig.GetInstance().WarningMessage = "";

                    // Mode 0 uses the exporter's default call, and every other mode passes
                    // CalculateType.PerHoldVol.
                    if (holdQueryMode == 0)
                    {
                        Excel4HoldDetailQuery.Export(file, lstHoldDetail);
                    }
                    else
                    {
                        Excel4HoldDetailQuery.Export(file, lstHoldDetail, CalculateType.PerHoldVol);
                    }

                    if (string.IsNullOrEmpty(HoldConfig.GetInstance().WarningMessage))
                    {
                        result = "导出成功！";
                    }
                    else
                    {
                        result = HoldConfig.GetInstance().WarningMessage;
                    }
                }
                catch (System.Exception ex)
                {
                    result = ex.ToString();
                    return false;
                }

                return true;
            }
            #endregion

            #region 持仓汇总Export2Excel
            if (CurrentTab == HoldTabID.Summery)
            {
                if (lstSummery == null || lstSummery.Count == 0)
                {
                    result = "没有可供导出的数据";
                    return false;
                }

                try
                {
                    HoldConfig.GetInstance().WarningMessage = "";

                    Excel4HoldSummeryQuery.Export(file, lstSummery);
                    if (string.IsNullOrEmpty(HoldConfig.GetInstance().WarningMessage))
                    {
                        result = "导出成功！";
                    }
                    else
                    {
                        result = HoldConfig.GetInstance().WarningMessage;
                    }
                }
                catch (System.Exception ex)
                {
                    result = ex.ToString();
                    return false;
                }

                return true;
            }
            #endregion

            #region 现货交收查询Export2Excel
            if (CurrentTab == HoldTabID.Asset)
            {
                if (LstAsset == null || LstAsset.Count == 0)
                {
                    result = "没有可供导出的数据";
                    return false;
                }

                try
                {
                    // The asset tab uses AssetConfig's warning text, not HoldConfig's, so each
                    // tab's export reads the warning holder its exporter belongs to.
                    AssetConfig.GetInstance().WarningMessage = "";

                    Excel4AssetQuery.Export(file, LstAsset);
                    if (string.IsNullOrEmpty(AssetConfig.GetInstance().WarningMessage))
                    {
                        result = "导出成功！";
                    }
                    else
                    {
                        result = AssetConfig.GetInstance().WarningMessage;
                    }
                }
                catch (System.Exception ex)
                {
                    result = ex.ToString();
                    return false;
                }

                return true;
            }

            // Reached only when CurrentTab matches none of the four tabs above.
            result = "当前TAB未知。";
            return false;
            #endregion
        }

        /// <summary>
        /// Returns true if any of LstHold, the detail list, LstSummery or LstAsset has rows,
        /// whichever tab is current, so Export2Excel can still return false for the current tab.
        /// The today, history, total and history-summary lists are not checked.
        /// </summary>
        public override bool CanExport()
        {
            if (LstHold != null && LstHold.Count > 0)
            {
                return true;
            }

            if (lstHoldDetail != null && lstHoldDetail.Count > 0)
            {
                return true;
            }
            if (LstSummery != null && LstSummery.Count > 0)
            {
                return true;
            }
            if (LstAsset != null && LstAsset.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
