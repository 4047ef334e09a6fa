/*
 * Loads withdrawal-application rows for a grid on background tasks. Query first runs three limit
 * checks from ResultManager using the dictionary from MessageDialog.YshBuilder and stops at the
 * first failure with a dialog. Otherwise it builds a creation-time window, runs the
 * stored-procedure query and copies the result table. Callback then maps the rows to
 * KillApplyModel items on a second task and hands them to cs, which fills LstApply. The shared
 * loading flag is set once at the start, and every path that ends the load sets it back to false.
 */
namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Threading.Tasks;
    using System.Windows;
    using Privirio.SpotSale.CtrlContent.MessageDialog;
    using Privirio.SpotSale.EntrustAll.Model;
    using Privirio.SpotSale.ViewModelBase;
    using TORREBEX.Communication;
    using COM.XmlOperate;
    using COM.TradeCore;
    using Privirio.SpotSale.Pickup.Common;

    class KillApplyViewModel : DataGridViewModelBase
    {
        private object strInfo = null;
        /// <summary>
        /// Replaced on every Query by the result of YshBuilder; the indexer calls below throw
        /// KeyNotFoundException if any listed key is missing.
        /// </summary>
        private Dictionary<string, string> dic;

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            bool isSuccess = true;
            // Turned on before the task starts; the failure path, the null-response path and
            // Callback each turn it off again.
            AsyncLoadDataHandler(true);
            Task.Factory.StartNew(() =>
            {
                dic = MessageDialog.YshBuilder(dic, SecondBusinessType.Browser); //申商通获取信息（包括：黑名单，申商通系统日期等信息）
                // All three checks run while the array is built, even if an earlier one fails; the
                // loop below only finds the first false and reports it.
                bool[] Result = {
                                  ResultManager.GetInstance().ApplyNumIsOver(dic["applyLimit"], dic["excludeType"], dic["yshAccount"], dic["yshPwd"], dic["otherApplyLimit"],"1"),
                                  ResultManager.GetInstance().ApplyTimeIsOver(dic["otherApplyCutoffTime"], dic["applyCutoffTime"], dic["special"], dic["applyCutoffTimePre"]),
                                  ResultManager.GetInstance().AreaApplyNumIsOver(dic["applyLimit"], dic["excludeType"], dic["yshAccount"], dic["yshPwd"])
                                 };
                foreach (bool b in Result)
                {
                    if (!b)
                    {
                        isSuccess = false;
                        // Read from the shared ResultManager instance after all three checks have
                        // run, and replaced by a generic error text when empty.
                        string msg = ResultManager.GetInstance().msg;
                        if (string.IsNullOrEmpty(msg))
                        {
                            MessageDialog.Show("系统错误！");
                        }
                        else
                        {
                            MessageDialog.Show(msg);
                        }
                        // Stops after the first failed check, so the user sees only one dialog.
                        break;
                    }
                }
                if (!isSuccess)
                {
                    AsyncLoadDataHandler(false);
                }
                if (isSuccess)
                {

                    string tmp = " where 1 = 1 ";
                    // Keeps rows whose create_time, formatted as a 14-digit string, lies strictly
                    // between the two bounds; each bound joins a workday value, a time value and
                    // six zeros.
                    tmp += " and to_char(create_time,'yyyymmddhh24miss') > " + ViewModelLocator.GetInstance().dateManager.PreWorkSatrtday + ViewModelLocator.GetInstance().dateManager.SetStartTime + "000000";
                    tmp += " and to_char( create_time, 'yyyymmddhh24miss') < " + ViewModelLocator.GetInstance().dateManager.NextWorkday + ViewModelLocator.GetInstance().dateManager.SetEndTime + "000000";

                    // The base-class Condtion comes first, then the time window, then an apply_no
                    // clause: only '99' in market model, everything except '99' otherwise.
                    IT2ESBMessage esbmsg =
                        this.ESPclient.ExecuteStoredProcedure_Query(
                            "PRIVIRIO.QUERY_ENTRUST_INFO",
                             this.Condtion + tmp + (CommonTools.GetInstance().IsMarketModel ? " and m.apply_no = '99' " : " and m.apply_no <> '99' "),
                            ConstValue.ConstValues.Q_ENTRUST_INFO_THREAD, COM.XmlOperate.enumBizType.XML);
                    // A null response ends the load and leaves LstApply unchanged.
                    if (esbmsg == null)
                    {
                        AsyncLoadDataHandler(false);
                        return;
                    }

                    DataSet ds = AppHelper.MessageManager.GetInstance().AnalysisData(esbmsg);

                    // Clone copies only the schema, so the loop copies each row's values into a
                    // new table that is separate from the parsed DataSet.
                    DataTable dataTable = ds.Tables[0].Clone();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        DataRow r = dataTable.NewRow();
                        r.ItemArray = row.ItemArray;
                        dataTable.Rows.Add(r);
                    }
                    Callback(esbmsg, dataTable);
                }
            });
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            // Query does not use its argument, so passing null just reruns the full check-and-load
            // sequence.
            Query(null);
        }

        /// <summary>
        /// 投标查询回调
        /// </summary>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            AsyncLoadDataHandler(false);

            // cs runs after DealDt has finished; reading t.Result there rethrows any exception
            // from DealDt, wrapped in an AggregateException.
            Task.Factory.StartNew<ObservableCollection<KillApplyModel>>(() => DealDt(dataTable)).ContinueWith(cs);
        }

        /// <summary>
        /// 数据筛选
        /// </summary>
        private ObservableCollection<KillApplyModel> DealDt(DataTable dt)
        {
                var lst = new ObservableCollection<KillApplyModel>();
                foreach (DataRow row in dt.Rows)
                {
                    decimal amount, price;
                    // If either value fails to parse it stays 0. For example, amount 100 and price
                    // 2.5 give ApplyMoney 250, but an unparsable price gives 0.
                    decimal.TryParse(Convert.ToString(row["entrust_amount"]), out amount);
                    decimal.TryParse(Convert.ToString(row["entrust_price"]), out price);
                    // Index is read before the item is added, so rows are numbered 1, 2, 3 in
                    // table order.
                    lst.Add(new KillApplyModel
                    {
                        Index = lst.Count + 1,
                        MarketId = Convert.ToString(row["market_id"]),
                        ApplyNo = Convert.ToString(row["entrust_no"]),
                        TradeAccount = Convert.ToString(row["fund_account"]),
                        ProdCode = Convert.ToString(row["prod_code"]),
                        ProdName = Convert.ToString(row["prod_name"]),
                        ApplyDate = Convert.ToString(row["init_date"]),
                        ApplyStatus = Convert.ToString(row["entrust_status"]),
                        ApplyAmount = amount,
                        ApplyMoney = amount * price,
                        StartMatch = Convert.ToString(row["entrust_time"]),
                        EndMatch = dt.Columns.Contains("withdraw_time") ? Convert.ToString(row["withdraw_time"]) : ""
                    });
                }
                return lst;
        }

        #region 处理撤单数据

        #region 属性
        private ObservableCollection<KillApplyModel> lstApply;

        public ObservableCollection<KillApplyModel> LstApply
        {
            get { return lstApply; }
            set
            {
                // Raises the change notification only when a different collection reference is
                // assigned.
                if (lstApply != value)
                {
                    lstApply = value;
                    RaisePropertyChanged("LstApply");
                }
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 导出(覆盖父类)
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool Export2Excel(string file,out string result)
        {
            // Writes no file and returns true with a fixed message.
            result = "未做任何导出操作！";
            return true;
        }

        /// <summary>
        /// 控制是否可导出（未实现导出语言修改）
        /// </summary>
        public override bool CanExport()
        {
            // Export is blocked only when lang is "1"; every other value allows it.
            if ("1".Equals(ViewModelLocator.GetInstance().sysVersion.lang))
            {
                
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        # region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public KillApplyViewModel()
        {
            
        }

        # endregion
        #endregion

        /// <summary>
        /// 请求是否成功
        /// </summary>
        private void cs(Task<ObservableCollection<KillApplyModel>> t)
        {
            // Both branches store the result and clear the loading flag; only the "1" branch also
            // loads a KillApplyEnViewModel page under the key "KillApplyEn2".
            if ("1".Equals(ViewModelLocator.GetInstance().sysVersion.lang))
          {
            this.LstApply = t.Result;
            AsyncLoadDataHandler(false);
            M2ViewLoader.GetInstance().LoadPage(new KillApplyEnViewModel(), "KillApplyEn2");
          }
        else
        {
            this.LstApply = t.Result;
            AsyncLoadDataHandler(false);
        }
        }
    }
}
