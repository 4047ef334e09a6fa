/*
 * Backs a WPF lock-position record screen. It turns two cached status tables into display lists
 * and code-to-text maps, sends lock and unlock record queries, and converts the DataTable results
 * into LockedHoldModel and UnLockedHoldModel collections exposed as ListLock and ListUnLock. A
 * lock-query result fills both lists: DealLockDt parses the rows on a background task and starts a
 * second task that parses the same rows as unlock records, and each continuation assigns its own
 * list. The status maps built in the constructor must exist before any result is parsed, because
 * both parsers look codes up in them. LoadPage publishes the instance through a static field and
 * registers ProcessMessage with MessageAgent, and UnLoadPage removes that registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using COM.Interface;
using COM.Model;
using DB.MSSQL;
using COM.XmlOperate;
using COM.T2;
using COM.Msg;
using Microsoft.Win32;
using System.Windows.Controls;
using PRIVIRIO.Controls;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 功能说明：锁仓记录查询
    /// </summary>
    public partial class LockRecordViewModel : QueryViewModelBase
    {
        private string mLockedNo; //锁仓指令号
        /// <summary>
        /// RefreshData writes this field directly instead of going through a property.
        /// </summary>
        private string mLockedStatus; //锁仓状态
        /// <summary>
        /// Returns whichever instance last ran LoadPage, or null if LoadPage has not run yet,
        /// because the static field is only assigned there.
        /// </summary>
        public static LockRecordViewModel GetLockRecordVm()
        {
            return lockRecordVm;
        }
        private static LockRecordViewModel lockRecordVm;
        //锁仓状态
        private Dictionary<string, string> dicLock;
        //解锁状态
        private Dictionary<string, string> dicUnLock;
        //锁仓指令号
        private string lockedNo;
        //允许解锁指令数
        public string canUnLockAmount;
        //锁仓记录列表
        private ObservableCollection<LockedHoldModel> listLock;
        //解锁记录列表
        private ObservableCollection<UnLockedHoldModel> listUnLock;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LockRecordViewModel()
        {
            //获取锁仓状态
            GetLockedStatus();

            // This sample row lasts only until the RefreshData call at the end of the constructor,
            // which replaces ListUnLock with an empty collection.
            ListUnLock = new ObservableCollection<UnLockedHoldModel>();
            ListUnLock.Add(new UnLockedHoldModel { UnLockedNo = "0", TradeAccount = "0", ContractCode = "购买", FromPostionCode = "卖出", LockCode = "S" });
            // Two extra menu buttons whose keys, "add" and "delete", are the values ExButtonClick
            // matches after upper-casing them.
            ExButton = new ObservableCollection<ButtonInfoModel>();
            ExButton.Add(new ButtonInfoModel() { ButtonText = "添加", Key = "add" });
            ExButton.Add(new ButtonInfoModel() { ButtonText = "删除", Key = "delete" });
            // Runs last so that the constructor leaves LockedNo and LockCode empty and both record
            // lists empty, after GetLockedStatus has filled the status maps.
            RefreshData();
        }
        #endregion

        /// <summary>
        /// 获取锁仓状态
        /// </summary>
        private void GetLockedStatus()
        {
            // ListLockedStatus is always recreated here, even when the cache returns no rows, so
            // the lock-status list is empty rather than null in that case.
            this.ListLockedStatus = new List<string>();
            dicLock = new Dictionary<string, string>();

            //加载锁仓记录
            DataTable dtLockStatus = GetCacheState("HOLD_LOCK_STATE");
            // Each status table is read as value_member (the code used as the key) and
            // display_member (the text shown to the user).
            if (dtLockStatus != null && dtLockStatus.Rows.Count > 0)
            {
                // The empty-string key stands for "全部", so a status text of "全部" maps to an empty
                // code. Dictionary.Add throws ArgumentException if the table repeats a
                // value_member or contains an empty one.
                dicLock.Add("", "全部");
                this.ListLockedStatus.Add("全部");
                string strEnum = string.Empty;
                string strText = string.Empty;
                for (int i = 0; i < dtLockStatus.Rows.Count; i++)
                {
                    strEnum = DataConvert.ToString(dtLockStatus.Rows[i]["value_member"]);
                    strText = DataConvert.ToString(dtLockStatus.Rows[i]["display_member"]);
                    dicLock.Add(strEnum, strText);
                    this.ListLockedStatus.Add(strText);
                }
            }
            //加载解锁记录

            dicUnLock = new Dictionary<string, string>();

            // Unlike the lock list, ListUnLockStatus is only created inside this branch. If the
            // unlock table is missing or empty, dicUnLock stays empty and DealUnLockDt then
            // discards every row it receives.
            DataTable dtUnLockStatus = GetCacheState("HOLD_UNLOCK_STATE");
            if (dtUnLockStatus != null && dtUnLockStatus.Rows.Count > 0)
            {
                this.ListUnLockStatus = new List<string>();
                // Because of this empty key, an unlock row whose srelease_state is blank still
                // passes the ContainsKey filter in DealUnLockDt and is shown as "全部".
                dicUnLock.Add("", "全部");
                this.ListUnLockStatus.Add("全部");
                string strEnum = string.Empty;
                string strText = string.Empty;
                for (int i = 0; i < dtUnLockStatus.Rows.Count; i++)
                {
                    strEnum = DataConvert.ToString(dtUnLockStatus.Rows[i]["value_member"]);
                    strText = DataConvert.ToString(dtUnLockStatus.Rows[i]["display_member"]);
                    dicUnLock.Add(strEnum, strText);
                    this.ListUnLockStatus.Add(strText);
                }
            }
        }

        public void LoadPage()
        {
            // Stores this instance in the static field so that GetLockRecordVm can return it to
            // other code.
            LockRecordViewModel.lockRecordVm = this;

            //添加消息过滤
            MessageAgent.Instance.AddMessageFilter(ProcessMessage);
        }

        //刷新页面
        public void RefreshPanel()
        {
            // RefreshCommand runs first. RefreshData then runs after it, so the panel ends with
            // empty criteria and empty lists.
            RefreshCommand(null);
            RefreshData();
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void RefreshData()
        {
            // Resets the query criteria and swaps in new empty collections instead of clearing the
            // old ones, so anything still holding the previous collection keeps its old contents.
            this.LockedNo = "";
            this.mLockedStatus = "";
            this.LockCode = "";
            this.ListLock = new ObservableCollection<LockedHoldModel>();
            this.ListUnLock = new ObservableCollection<UnLockedHoldModel>();
        }

        //刷新
        public void Refresh() {
            // Registers the same handler that LoadPage registers.
            MessageAgent.Instance.AddMessageFilter(this.ProcessMessage);
        }

        //离开当前页面
        public void UnLoadPage() {
            MessageAgent.Instance.RemoveMessageFilter(this.ProcessMessage);
        }

        //刷新当前页面
        public override void RefreshCurrent()
        {
            RefreshData();
        }

        #region 锁仓记录查询和解锁记录查询
        /// <summary>
        /// 锁仓记录查询
        /// </summary>
        /// <param name="lockedNo">锁仓指令号</param>
        /// <param name="lockedStatus">锁仓状态</param>
        public void LockPositionQuery(string lockedNo, string lockedStatus)
        {
            // lockedNo must not be null, because Trim is called on it. The status arrives as
            // display text such as "全部" and is converted back to its code through the
            // HOLD_LOCK_STATE cache before the query is sent.
            string strLockedNo = lockedNo.Trim();
            string strLockedStatus = ConvertEnumTextToEnumValue("HOLD_LOCK_STATE", lockedStatus);

            //查询锁仓记录
            QueryLockRecord(strLockedNo, strLockedStatus);
        }

        /// <summary>
        /// 解锁记录查询
        /// </summary>
        public void LockUnListQuery(string lockedNo, string lockUnStatus)
        {
            // Unlike the lock query, the unlock status is passed on as it was received, with no
            // conversion from text to code.
            string strLockedNo = lockedNo.Trim();

            //查询解锁记录
            QueryUnLockRecord(strLockedNo, lockUnStatus);
        }

        /// <summary>
        /// 锁仓记录查询回调
        /// </summary>
        private void CallbackLockListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            //结果数据为空或失败
            if (!esbmsg.IsSuccess || null == dataTable || dataTable.Rows.Count == 0)
            {
                // A failed call, a null table or a zero-row table all clear both lists. Both are
                // cleared because a successful lock query also fills ListUnLock.
                this.ListLock = new ObservableCollection<LockedHoldModel>();
                this.ListUnLock = new ObservableCollection<UnLockedHoldModel>();
                MessageShow.Message(esbmsg.Msg, MsgBoxButton.Error, "查询锁仓记录失败:");
                return;
            }
            // Parsing runs on a thread-pool task, and mt assigns the result to ListLock when it
            // finishes. If DealLockDt throws, reading t.Result in mt rethrows the error as an
            // AggregateException.
            Task.Factory.StartNew(() => DealLockDt(dataTable)).ContinueWith(mt);
        }

        /// <summary>
        /// 锁仓记录处理完成
        /// </summary>
        private void mt(Task<ObservableCollection<LockedHoldModel>> t)
        {
            // Receives the collection from DealLockDt, which may be empty when every row was
            // filtered out.
            this.ListLock = t.Result;
        }

        /// <summary>
        /// 解锁记录处理完成
        /// </summary>
        private void mu(Task<ObservableCollection<UnLockedHoldModel>> t)
        {
            // Receives the collection from DealUnLockDt. That method returns a new empty
            // collection when no row matched a known unlock state.
            this.ListUnLock = t.Result;
        }

        /// <summary>
        /// 处理查询锁仓记录回调的数据
        /// </summary>
        private ObservableCollection<LockedHoldModel> DealLockDt(DataTable dt)
        {
            //解锁记录
            Task.Factory.StartNew(() => DealUnLockDt(dt)).ContinueWith(mu);

            ObservableCollection<LockedHoldModel> list = new ObservableCollection<LockedHoldModel>();
            LockedHoldModel lockedHoldModel;
            foreach (DataRow row in dt.Rows)
            {
                lockedHoldModel = new LockedHoldModel();
                //是否可以编辑
                lockedHoldModel.IsCanEdit = false;
                //锁仓指令号
                lockedHoldModel.LockedNo = DataConvert.ToString(row["smanager_code"]);
                //交易账户
                lockedHoldModel.TradeAccount = Convert.ToString(row["sfirm_id"]);

                //持仓数量
                lockedHoldModel.Position = DataConvert.ToString(row["namount"]);
                //已解锁持仓数
                lockedHoldModel.UnLockedAmount = DataConvert.ToString(row["known_release_namount"]);

                //未解锁持仓数
                lockedHoldModel.LockedAmount = DataConvert.ToString(row["nnot_release_namount"]);
                // A missing not-yet-released amount is treated as "0". The next check then drops
                // the row. Only the exact text "0" is dropped, so a value such as "0.00" would be
                // kept.
                if (string.IsNullOrEmpty(lockedHoldModel.LockedAmount))
                {
                    lockedHoldModel.LockedAmount = "0";
                }
                if (lockedHoldModel.LockedAmount == "0")
                {
                    continue;//过滤掉所有锁仓和解锁都完成的数据
                }
                //锁仓方向
                lockedHoldModel.LockCode = Convert.ToString(row["sside"]).Trim() == "1" ? "B" : "S";

                // LockSide comes from an indexer lookup with no ContainsKey guard, unlike the
                // dicTradeSide lookup in DealUnLockDt.
                lockedHoldModel.LockSide = DicTradeSide[Convert.ToString(row["sside"]).Trim()];

                //锁仓状态编码
                lockedHoldModel.LockStatus = DataConvert.ToString(row["slstate"]);

                //锁仓状态
                if (dicLock.ContainsKey(Convert.ToString(row["slstate"]).Trim()))
                {
                    lockedHoldModel.LockedStatus = dicLock[Convert.ToString(row["slstate"]).Trim()];
                }
                else
                {
                    lockedHoldModel.LockedStatus = Convert.ToString(row["slstate"]).Trim();
                }

                //更新时间
                lockedHoldModel.UpdateTime = Convert.ToString(row["scleared_date"]);

                //锁仓时间
                lockedHoldModel.LockedTime = Convert.ToString(row["slock_time"]);

                //合约编码
                lockedHoldModel.ContractCode = Convert.ToString(row["scode"]);

                //锁仓类型
                lockedHoldModel.LockedType = Convert.ToString(row["slock_type"]);
                // This check and the similar ones below make sure each optional text field holds
                // an empty string, never null.
                if (string.IsNullOrEmpty(lockedHoldModel.LockedType))
                {
                    lockedHoldModel.LockedType = "";
                }

                //锁仓确认子系统
                lockedHoldModel.ConfirmSubSystem = Convert.ToString(row["sconfirm_subsystem"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ConfirmSubSystem))
                {
                    lockedHoldModel.ConfirmSubSystem = "";
                }

                //锁仓确认操作员
                lockedHoldModel.ConfirmOper = Convert.ToString(row["sconfirm_oper"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ConfirmOper))
                {
                    lockedHoldModel.ConfirmOper = "";
                }
                //锁仓确认事件
                lockedHoldModel.ConfirmEvent = Convert.ToString(row["sconfirm_event"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ConfirmEvent))
                {
                    lockedHoldModel.ConfirmEvent = "";
                }

                //锁仓确认时间
                if (string.IsNullOrEmpty(Convert.ToString(row["sconfirm_time"])))
                {
                    lockedHoldModel.ConfirmTime = "";
                }
                else
                {
                    lockedHoldModel.ConfirmTime = Convert.ToString(row["sconfirm_time"]);
                }

                //锁仓申请子系统
                lockedHoldModel.ApplySubSystem = Convert.ToString(row["sapply_subsystem"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ApplySubSystem))
                {
                    lockedHoldModel.ApplySubSystem = "";
                }

                //锁仓申请操作员
                lockedHoldModel.ApplyOper = Convert.ToString(row["sapply_oper"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ApplyOper))
                {
                    lockedHoldModel.ApplyOper = "";
                }

                //锁仓申请事件
                lockedHoldModel.ApplyEvent = Convert.ToString(row["sapply_event"]);
                if (string.IsNullOrEmpty(lockedHoldModel.ApplyEvent))
                {
                    lockedHoldModel.ApplyEvent = "";
                }

                //锁仓申请时间
                if (string.IsNullOrEmpty(Convert.ToString(row["sapply_time"])))
                {
                    lockedHoldModel.ApplyTime = "";
                }
                else
                {
                    lockedHoldModel.ApplyTime = Convert.ToString(row["sapply_time"]);
                }

                //备注
                lockedHoldModel.Remark = Convert.ToString(row["sremark"]);
                if (string.IsNullOrEmpty(lockedHoldModel.Remark))
                {
                    lockedHoldModel.Remark = "";
                }
                list.Add(lockedHoldModel);
            }
            // When every row was skipped, the user sees an information message, and the empty list
            // is still returned so that mt also assigns it.
            if (list.Count == 0)
            {
                this.ListLock = new ObservableCollection<LockedHoldModel>();
                MessageShow.Message("锁仓查询", MsgBoxButton.Info);
                return list;
            }
            return list;
        }

        /// <summary>
        /// 解锁记录查询回调
        /// </summary>
        private void CallbackUnLockListQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            //本地清空
            ListUnLock = new ObservableCollection<UnLockedHoldModel>();

            //结果数据为空或失败
            if (!esbmsg.IsSuccess || null == dataTable || dataTable.Rows.Count == 0)
            {
                // Failure covers an unsuccessful reply, a null table and a zero-row table alike.
                MessageShow.Message(esbmsg.Msg + "查询解锁记录失败:", MsgBoxButton.Error, "查询解锁记录失败:");
                return;
            }
            // Unlike the lock callback, parsing here runs synchronously on the callback's thread.
            ListUnLock = DealUnLockDt(dataTable);
        }

        /// <summary>
        /// 处理查询解锁记录回调的数据
        /// </summary>
        private ObservableCollection<UnLockedHoldModel> DealUnLockDt(DataTable dt)
        {
            ObservableCollection<UnLockedHoldModel> list = new ObservableCollection<UnLockedHoldModel>();
            UnLockedHoldModel unLockedHoldModel;
            foreach (DataRow row in dt.Rows)
            {
                // A row is kept only if its trimmed release state is a key of dicUnLock, so rows
                // with states missing from the HOLD_UNLOCK_STATE cache are left out.
                if (dicUnLock.ContainsKey(Convert.ToString(row["srelease_state"]).Trim()))
                {
                    unLockedHoldModel = new UnLockedHoldModel();
                    //交易账户
                    unLockedHoldModel.TradeAccount = Convert.ToString(row["sfirm_id"]).Trim();
                    //锁仓方向
                    if (dicTradeSide.ContainsKey(Convert.ToString(row["slock_sside"]).Trim()))
                    {
                        unLockedHoldModel.FromPostionCode = dicTradeSide[Convert.ToString(row["slock_sside"]).Trim()];
                    }
                    else
                    {
                        unLockedHoldModel.FromPostionCode = Convert.ToString(row["slock_sside"]).Trim();
                    }
                    //合约编码
                    unLockedHoldModel.ContractCode = Convert.ToString(row["scode"]).Trim();
                    //锁仓方向编码
                    unLockedHoldModel.LockCode = Convert.ToString(row["slock_sside"]).Trim() == "1" ? "B" : "S";
                    //解锁数量
                    unLockedHoldModel.UnLockedAmount = Convert.ToString(row["srequest_namount"]).Trim();
                    //已解锁数量
                    /*如果该指令的已解锁数量有值，则该查询结果的已解锁数量就以正常值取出显示,否则该
                        查询结果的解锁数量和已解锁数量都为0，因为这样的推送为重新申请解锁的结果*/
                    if (!String.IsNullOrEmpty(Convert.ToString(row["snormal_release_namount"]).Trim()))
                    {
                        unLockedHoldModel.HaveUnLockedAmount = Convert.ToString(row["snormal_release_namount"]).Trim();
                    }
                    //解锁指令号
                    unLockedHoldModel.UnLockedNo = Convert.ToString(row["srelease_id"]).Trim();
                    //优先级
                    unLockedHoldModel.Priority = Convert.ToString(row["srelease_priority"]).Trim();
                    //优先级
                    if (Convert.ToString(row["srelease_priority"]).Trim() == "0")
                    {
                        unLockedHoldModel.Priority = "灾备解锁";
                    }
                    if (Convert.ToString(row["srelease_priority"]).Trim() == "1")
                    {
                        unLockedHoldModel.Priority = "风险解锁";
                    }
                    if (Convert.ToString(row["srelease_priority"]).Trim() == "2")
                    {
                        unLockedHoldModel.Priority = "普通解锁";
                    }
                    //解锁状态
                    unLockedHoldModel.UnLockedStatus = dicUnLock[Convert.ToString(row["srelease_state"]).Trim()];
                    //解锁状态编码
                    unLockedHoldModel.UnLockedStatusCode = Convert.ToString(row["srelease_state"]).Trim();
                    //解锁时间
                    if (Convert.ToString(row["srelease_time"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.UnLockedTime = Convert.ToString(row["srelease_time"]).Trim();
                    }
                    //解锁确认子系统
                    if (Convert.ToString(row["srelease_sub_system"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = Convert.ToString(row["srelease_sub_system"]).Trim();
                    }

                    // The checks are independent ifs on the same trimmed value, so at most one of
                    // them matches.
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "c")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "CTP交易子系统";
                    }

                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "r")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "实时风控子系统";
                    }
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "a")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "自动平仓子系统";
                    }
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "j")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "竞价平仓子系统";
                    }
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "d")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "灾备子系统";
                    }
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "s")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "策略配置订阅系统";
                    }
                    if (Convert.ToString(row["srelease_sub_system"]).Trim() == "w")
                    {
                        unLockedHoldModel.ReleaseConfirmSubSystem = "微信预警系统";
                    }

                    //解锁确认操作员
                    if (Convert.ToString(row["srelease_oper"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseConfirmOper = Convert.ToString(row["srelease_oper"]).Trim();
                    }

                    //解锁确认事件
                    if (Convert.ToString(row["srelease_event"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseConfirmEvent = Convert.ToString(row["srelease_event"]).Trim();
                    }

                    //解锁确认时间
                    if (Convert.ToString(row["srelease_confirm_time"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseConfirmTime = Convert.ToString(row["srelease_confirm_time"]).Trim();
                    }

                    //解锁申请子系统
                    if (Convert.ToString(row["srequest_sub_system"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = Convert.ToString(row["srequest_sub_system"]).Trim();
                    }

                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "j")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "竞价平仓子系统";
                    }
                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "r")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "实时风控子系统";
                    }
                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "a")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "自动平仓子系统";
                    }
                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "c")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "CTP交易子系统";
                    }
                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "s")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "策略配置订阅系统";
                    }
                    if (Convert.ToString(row["srequest_sub_system"]).Trim() == "t")
                    {
                        unLockedHoldModel.ReleaseApplySubSystem = "竟价TWAP平仓子系统";
                    }

                    //解锁申请操作员
                    if (Convert.ToString(row["srequest_oper"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseApplyOper = Convert.ToString(row["srequest_oper"]).Trim();
                    }

                    //解锁申请事件
                    if (Convert.ToString(row["srequest_event"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseApplyEvent = Convert.ToString(row["srequest_event"]).Trim();
                    }

                    //解锁申请时间
                    if (Convert.ToString(row["srequest_time"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.ReleaseApplyTime = Convert.ToString(row["srequest_time"]).Trim();
                    }

                    //备注
                    if (Convert.ToString(row["sremark"]).Trim().Length > 0)
                    {
                        unLockedHoldModel.Remark = Convert.ToString(row["sremark"]).Trim();
                    }
                    list.Add(unLockedHoldModel);
                }
            }
            if (list.Count == 0)
            {
                // Returns a new empty collection rather than the list it built. When called from
                // DealLockDt, this message can appear alongside the lock-query message.
                MessageShow.Message("解锁查询", MsgBoxButton.Info);
                return new ObservableCollection<UnLockedHoldModel>();
            }
            return list;
        }
        #endregion

        #region 锁仓记录解锁
        /// <summary>
        /// 解锁
        /// </summary>
        public bool UnLockHold(string tradeAccount, decimal lockedAmount, string lockedNo, out string strMsg)
        {
            // Sends the unlock request through QueryUnLockHoldPosition and passes back its strMsg.
            // The method then returns true whatever the request produced.
            QueryUnLockHoldPosition(tradeAccount, lockedAmount, lockedNo, out strMsg);
           
                return true;
        }

        #endregion

        #region 按钮请求

        public void ButtonClick(int buttonID) {
            // Button 0 clears the criteria and lists through RefreshData. Button 1 and any other
            // ID do nothing.
            switch (buttonID)
            {
                case 0:
                    RefreshData();
                    break;
                case 1:
                    break;
                default:
                    break;
            }
            
        }
        /// <summary>
        /// The PropertyChanged.Fody DoNotCheckEquality attribute tells the weaver to skip the
        /// equality check, so a change notification is raised even when the same value is assigned
        /// again.
        /// </summary>
        [PropertyChanged.DoNotCheckEquality]
        /// <summary>
        /// 锁仓指令号
        /// </summary>
        public string LockedNo
        {
            get
            {
                return lockedNo;
            }

            set
            {
                // Reads and writes the lockedNo field declared above. RefreshData resets it to an
                // empty string through this property.
                lockedNo = value;
            }
        }

        /// <summary>
        /// 锁仓状态编码
        /// </summary>
        public string LockedCode
        {
            get;set;
        }

        /// <summary>
        /// LockCode holds a side letter such as "B" or "S", like the model's LockCode. RefreshData
        /// resets it to an empty string.
        /// </summary>
        [PropertyChanged.DoNotCheckEquality]
        /// <summary>
        /// 锁仓方向
        /// </summary>
        public string LockCode
        {
            get;set;
        }

        [PropertyChanged.DoNotCheckEquality]
        /// <summary>
        /// 允许解锁指令数
        /// </summary>
        public string CanUnLockAmount
        {
            get
            {
                return canUnLockAmount;
            }

            set
            {
                // The public field canUnLockAmount is the backing store, so code that writes the
                // field directly does not go through this setter.
                canUnLockAmount = value;
            }
        }

        /// <summary>
        /// 解锁指令数
        /// </summary>
        public int UnLockAmount
        {
            get;set;
        }

        /// <summary>
        /// 允许锁仓持仓数量
        /// </summary>
        public string LockedNum
        {
            get;set;
        }

        /// <summary>
        /// 锁仓状态列表
        /// </summary>
        public List<string> ListLockedStatus
        {
            // Filled with "全部" followed by each display_member of the HOLD_LOCK_STATE cache, in
            // table order.
            get;set;
        }

        /// <summary>
        /// 解锁状态列表
        /// </summary>
        public List<string> ListUnLockStatus
        {
            // Null until GetLockedStatus finds at least one HOLD_UNLOCK_STATE row.
            get; set;
        }

        /// <summary>
        /// 锁仓记录下标
        /// </summary>
        public int Index
        {
            get; set;
        }

        [PropertyChanged.DoNotCheckEquality]
        /// <summary>
        /// 解锁记录下标
        /// </summary>
        public int IndexUn
        {
            get; set;
        }

        /// <summary>
        /// Whole new collections are assigned here, both after each query and in RefreshData,
        /// rather than the existing collection being changed.
        /// </summary>
        [PropertyChanged.DoNotCheckEquality]
        /// <summary>
        /// 锁仓记录列表
        /// </summary>
        public ObservableCollection<LockedHoldModel> ListLock
        {
            get
            {
                return listLock;
            }

            set
            {
                listLock = value;
            }
        }

        /// <summary>
        /// 解锁记录列表
        /// </summary>
        public ObservableCollection<UnLockedHoldModel> ListUnLock
        {
            get
            {
                return listUnLock;
            }

            set
            {
                listUnLock = value;
            }
        }
        #endregion

        #region IMainModuleButton 成员

        /// <summary>
        /// 功能描述:是否可导出
        /// 返回  值:是否可导出
        /// </summary>
        public bool CanExport()
        {
            // Returns true unconditionally.
            return true;
        }

        /// <summary>
        /// 功能描述:是否可过虑
        /// </summary>
        public bool CanFilter()
        {
            return true;
        }

        /// <summary>
        /// 功能描述:选择菜单点击
        /// 参数说明: 1：添加，2：删除,3:导出
        /// </summary>
        public void ExButtonClick(string key)
        {
            // key must not be null. The match ignores case through ToUpper, so both "add" and
            // "ADD" reach the first case. Each case only breaks.
            switch (key.ToUpper())
            {
                //点击【添加】弹出形如【开平仓】界面
                case "ADD":
                    break;
                //选择放入【可选商品】一侧的预设模板名称，点击【删除】弹出对话框提示【是否确认删除? 】点击【确定】则删除成功
                case "DELETE":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 功能描述:导出文件
        /// </summary>
        public bool Export2Excel(string file, out string result)
        {
            /* 界面选择数据导出，不需要分页
             * 导出时读取 this.ListLock（当前页面显示的数据）
             */
            // 导出模块名称：锁仓记录查询
            result = string.Empty;

            // The delegate reads ListLock when the export calls it, so the file contains whatever
            // lock rows are on screen at that moment, not the unlock list.
            ExportExcel("锁仓记录查询", new List<ObtainListData>{
                () => {
                    return this.ListLock.ToDataTable();
                }
            },
            file);

            // result stays empty and the method returns true, whatever ExportExcel does.
            return true;
        }

        /// <summary>
        /// 功能描述:适配器
        /// </summary>
        public object GetAdapter()
        {
            // Returns null unconditionally. GetExButtons and GetFilters below do the same.
            return null;
        }

        /// <summary>
        /// 功能描述:选择菜单集合
        /// </summary>
        public Dictionary<string, string> GetExButtons()
        {
            return null;
        }

        /// <summary>
        /// 功能描述:过虑名称集合
        /// </summary>
        public Dictionary<string, string> GetFilters()
        {
            return null;
        }

        /// <summary>
        /// 功能描述:过虑赋值
        /// </summary>
        public void SetFilterValue(Dictionary<string, string> dic)
        {
        }

        /// <summary>
        /// 功能描述:导出文件的默认名称
        /// </summary>
        public string FileDefaulName()
        {
            // A fixed default file name for exports.
            return "锁仓记录";
        }
        #endregion
    }
}
