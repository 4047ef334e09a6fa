/*
 * Shows the current day's entrusted orders and lets the user revoke a selection of them in one
 * batch. A query sends TS100221 with today's date, and Callback hands the returned DataTable to a
 * background task. There DealDt rewrites display columns and converts the rows to EntrustInfoModel
 * items. OnDealCompleted then publishes the list and its summary on the captured synchronization
 * context. DealDt and SubmitRevoke read and write the lists of the shared static instance from
 * GetEntrustRevokeVm, not those of the instance running them. SubmitRevoke sends one TS30007
 * request per selected order and lowers a summary count by the number accepted.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ComWnd;
using COM.Const;
using COM.Fun;
using COM.XmlOperate;
using COM.T2;
using COM.Model;
using COM.Interface;
using COM.SystemTools;
using DataBaseOperate;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    public partial class RevokeQueryViewModel:QueryViewModelBase, ITradeEntrust
    {
        #region 字段
        private Dictionary<string, string> dicEntrust = new Dictionary<string, string>();

        /// <summary>
        /// Shared instance, created on the first GetEntrustRevokeVm call; DealDt and SubmitRevoke
        /// work on its lists.
        /// </summary>
        private static RevokeQueryViewModel entrustVm;

        private UserCommand submitRevokeCmd;
        #endregion

        /// <summary>
        /// Returns the same instance on every call after the first.
        /// </summary>
        public static RevokeQueryViewModel GetEntrustRevokeVm()
        {
                if (entrustVm == null)
                    entrustVm = new RevokeQueryViewModel();

            return entrustVm;
        }
        #region 属性
        /// <summary>
        /// 当日委托查询列表绑定属性
        /// </summary>
        public ObservableCollection<EntrustInfoModel> entrustList;
        /// <summary>
        /// OnDealCompleted and Callback assign the backing field directly and raise notifications
        /// themselves.
        /// </summary>
        public ObservableCollection<EntrustInfoModel> LstEntrust
        {
            get
            {
                return entrustList;
            }
            set
            {
                entrustList = value;
                Notify("LstEntrust");
            }
        }

        /// <summary>
        /// 当日委托汇总列表绑定属性
        /// </summary>
        public ObservableCollection<EntrustInfoModel> LstSummery { get; set; }

        public UserCommand SubmitRevokeCmd
        {
            get { return submitRevokeCmd; }
        }
        #endregion

        /// <summary>
        /// Opens the left container with the revoke navigation bar only if GetCollapsedRevoke
        /// returns one and the container is closed; an open container keeps its current content.
        /// </summary>
        public override void LoadPage()
        {
            LeftContainerTitle = "撤销";
            RevokeNavigationBarVM navigationBarVM = NavigationBarViewModel.GetCollapsedRevoke();
            if(navigationBarVM != null)
            {
                if (LeftContainerOpen == false)
                {
                    LeftContainerOpen = true;
                    LeftContainer = navigationBarVM;
                    navigationBarVM.GetNavigationBarControl();
                }
            }
        }

        public override void RefreshCurrent()
        {
            // Goes through the base Refresh, so an invalid date range shows a message instead of
            // querying.
            Refresh();
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            EntrustQuery();//委撤查询
        }

        #region 功能函数
        public void RefreshEntrust()
        {
            EntrustQuery();
        }

        /// <summary>
        /// 委托查询（所有登录用户）
        /// </summary>
        private void EntrustQuery()
        {
            // Uses the date at call time, not StartDate or EndDate, so the page's range only
            // decides whether the query runs; the result arrives in Callback.
            EntrustData.TS100221(DateTime.Now.ToString("yyyyMMdd"), true, Callback);
        }

        /// <summary>
        /// 异步查询结果返回
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Only an error number equal to this code leads to processing; any other value is
            // handled as a failure.
            if (string.Equals(esbmsg.ErrNo,ErrorCode.STATEMENT_MERGE_ERRORCODES))
            {
                // Rows are processed on a pool thread. The continuation is scheduled on the
                // synchronization context current when Callback runs, and
                // FromCurrentSynchronizationContext throws if that thread has none.
                Task.Factory.StartNew<ObservableCollection<EntrustInfoModel>>(() =>
                {
                    return DealDt(dataTable);
                }).ContinueWith(this.OnDealCompleted, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // On failure the list becomes empty and the reply's message is shown; LstSummery
                // keeps its previous value.
                entrustList = new ObservableCollection<EntrustInfoModel>();
                Notify("CurPageSource");
                UserMessageBox.Show(esbmsg.ErrMessage);
            }
        }

        private ObservableCollection<EntrustInfoModel> DealDt(DataTable dt)
        {
            // Adding a column whose name already exists throws, so each call needs a table without
            // OldStatics.
            dt.Columns.Add("OldStatics", typeof(string));//12
            
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    // Prefixes EDate7 with a label chosen by Entst_Bs, for example code "2" with
                    // EDate7 "X" gives "卖出X"; codes not listed leave EDate7 unchanged.
                    switch (row["Entst_Bs"].ToString())
                    {
                        case "1"://证券买入
                            row["EDate7"] = "买入" + row["EDate7"];
                            break;
                        case "2"://证券卖出
                            row["EDate7"] = "卖出" + row["EDate7"];
                            break;
                        case "3"://回购
                            // For code "3" only AgreeDay 0, 14 and 28 add a prefix; any other
                            // AgreeDay leaves EDate7 as it is.
                            switch (row["AgreeDay"].ToString())
                            {
                                case "0":
                                    row["EDate7"] = "GC001" + row["EDate7"];
                                    break;
                                case "14":
                                    row["EDate7"] = "GC002" + row["EDate7"];
                                    break;
                                case "28":
                                    row["EDate7"] = "GC003" + row["EDate7"];
                                    break;
                            }
                            break;
                        case "6"://申购
                            row["EDate7"] = "新股申购" + row["EDate7"];
                            break;
                        case "7"://配售
                            row["EDate7"] = "配售" + row["EDate7"];
                            break;
                        case "8"://配股
                            row["EDate7"] = "配股" + row["EDate7"];
                            break;
                    }
                    // Lookups of bf2 and bf3 that miss their dictionary turn the field into an
                    // empty string.
                    if (LoginUserInfo.IsXY)
                    {
                        row["bf2"] = StaticInfo.DicMarket.ContainsKey(row["bf2"].ToString()) ? StaticInfo.DicMarket[row["bf2"].ToString()] : string.Empty;
                        row["bf3"] = StaticInfo.DicStatic.ContainsKey(row["bf3"].ToString()) ? StaticInfo.DicStatic[row["bf3"].ToString()] : string.Empty;
                        // For Entst_Bs "F", an Entst_Amt of "1" becomes 开 and any other value 平;
                        // Entst_Cd "1" becomes SPAN and any other value SMA.
                        if (row["Entst_Bs"].ToString().Equals("F"))
                        {
                            if (row["Entst_Amt"].ToString().Equals("1"))
                            {
                                row["Entst_Amt"] = "开";
                            }
                            else
                            {
                                row["Entst_Amt"] = "平";
                            }
                        }
                        if (row["Entst_Cd"].ToString().Equals("1"))
                        {
                            row["Entst_Cd"] = "SPAN";
                        }
                        else
                        {
                            row["Entst_Cd"] = "SMA";
                        }
                    }
                }
                catch
                {
                    // An exception skips the rest of that row but keeps edits made before it, then
                    // processing moves on to the next row.
                    continue;
                }
            }
            ObservableCollection<EntrustInfoModel> list = CommonBusinessService.StaticDatatableToList<EntrustInfoModel>(dt, 0);
            foreach (EntrustInfoModel item in list)
            {
                // Matches on the first earlier item with the same bf1 and sets isNew when States
                // differ; items with no match keep their default isNew.
                if (entrustVm.LstEntrust != null)
                {
                    for (int i = 0; i < entrustVm.LstEntrust.Count; i++)
                    {
                        if (item.bf1 == entrustVm.LstEntrust[i].bf1)
                        {
                            if (!string.Equals(item.States, entrustVm.LstEntrust[i].States))
                            {
                                item.isNew = true;
                                break;
                            }
                            else
                            {
                                item.isNew = false;
                                break;
                            }
                        }
                    }
                }

                // isDealed is false only for states "4", "6" and "A"; every other state, including
                // an empty one, sets it true.
                if (!string.Equals(item.States, "4") && !string.Equals(item.States, "6") && !string.Equals(item.States, "A"))
                {
                    item.isDealed = true;
                }
                else
                {
                    item.isDealed = false;
                }
                // ComeFrom 1 shows 本地, and any other value shows 远程.
                if(item.ComeFrom==1)
                {
                    item.ComeFrom_S = "本地";
                }
                else
                {
                    item.ComeFrom_S = "远程";
                }
                item.ClearingResult = "";
                item.FailStatus = 0;
                item.SendStatus = 0;
                // Records the state as received, before SubmitRevoke may change States to
                // WAITWITHDRAW.
                item.OldStatics = item.States;
            }
            return list;
        }
        private void OnDealCompleted(Task<ObservableCollection<EntrustInfoModel>> t)
        {
            // Result rethrows, wrapped in an AggregateException, if DealDt threw.
            entrustList = t.Result;
            // LstSummery is replaced without its own change notification; only LstEntrust is
            // notified.
            LstSummery = Summarize(entrustList);
            Notify("LstEntrust");
        }
        /// <summary>
        /// 批量撤单
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitRevoke(object obj)
        {
            ObservableCollection<EntrustInfoModel> items = obj as ObservableCollection<EntrustInfoModel>;
            // Orders are submitted in AccountComparison order, so a stop partway through depends
            // on that order.
            items.Sort(new AccountComparison());
            ObservableCollection<EntrustInfoModel> revokeLst = new ObservableCollection<EntrustInfoModel>();
            foreach (EntrustInfoModel revokeInfo in items)
            {
                string result = "";
                // Both values are parsed as Int64, and Parse throws on empty or non-numeric text.
                // With Ex10 "100" and BargainAmount "200" a message shows and the whole method
                // returns. Orders already sent stay sent, and the summary update below is skipped.
                if (Int64.Parse(revokeInfo.Ex10) < Int64.Parse(revokeInfo.BargainAmount))//全部成交
                {
                    UserMessageBox.Show(MWLanguage.CheDanInfo.BargainAll);
                    return;
                }
                // On success the item is shown as waiting for withdrawal; on failure the message
                // shows and the loop goes on with the next order.
                bool flag = EntrustData.TS30007(revokeInfo, out result);
                if (flag == true)
                {
                    revokeLst.Add(revokeInfo);
                    revokeInfo.States = StaticInfo.WAITWITHDRAW; //待撤 
                    revokeInfo.ReportResult = "正在撤单中...";
                }
                else
                {
                    UserMessageBox.Show(result);
                }
            }
            if(revokeLst.Count>0)
            {
                // Entry 2 of the shared summary must exist; with 10 reported and 3 accepted it
                // becomes 7.
                entrustVm.LstSummery[2].ReportedPro = entrustVm.LstSummery[2].ReportedPro - revokeLst.Count;
            }
        }
        #endregion
        /// <summary>
        /// 构造方法
        /// </summary>
        public RevokeQueryViewModel()
            : base()
        {
            dicEntrust = new Dictionary<string, string>();
            // Starts empty, so CanExport returns false before the first query finishes.
            entrustList = new ObservableCollection<EntrustInfoModel>();

            submitRevokeCmd = new UserCommand(SubmitRevoke);
        }


        #region 委托下单（暂时不用）
        /// <summary>
        /// 委托下单服务
        /// </summary>
        /// <param name="entrustModel">下单过以后返回的委托信息</param>
        /// <param name="isShowErrorDialog">是否显示错误对话框</param>
        /// <param name="resultStr">显示错误的字符串</param>
        /// <returns></returns>
        public bool DoEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog, out string resultStr)
        {
            // Returns success without sending any request.
            resultStr = "下单成功";
            return true;
        }
        #endregion

        #region 委托撤单
        /// <summary>
        /// 委托撤单
        /// </summary>
        /// <param name="entrustModel">要撤的委托单</param>
        /// <param name="isShowErrorDialog">是否显示错误信息框</param>
        /// <returns>返回true委托成功 false委托失败</returns>
        public bool DoRevokeEntrust(EntrustInfoModel entrustModel, bool isShowErrorDialog)
        {
            // Returns true without sending any request.
            return true;
        }
        #endregion

        #region 委托业务刷新通知器
        public void revokeRefresh()
        {

        }

        public void entrustRefresh()
        {

        }
        #endregion

        #region 导出Excel
        public override bool CanExport()
        {
            // Export is allowed only when the list holds at least one order.
            if (entrustList == null || entrustList.Count == 0)
                return false;
            return true;
        }
        public override Boolean Export2Excel(String file, out String result)
        {
            // Closes the left container before writing the file.
            LeftContainerOpen = false;
            // Writes the current list with only these named columns, in this order.
            var rv = Export2ExcelHelper.DataSource2Excel(entrustList, file,
                   "Entst_Bs", "Entst_Amt", "Entst_Prc", "Entst_Id", "Entst_Org", "Entst_Stat", "Bf20", "Bf1", 
                   "EDate5", "EDate4", "EDate7", "Exbf1");
            // The message is empty on success and a fixed text on failure.
            result = (rv ? string.Empty : "委托数据导出失败。");
            return rv;
        }
        #endregion
    }
}
