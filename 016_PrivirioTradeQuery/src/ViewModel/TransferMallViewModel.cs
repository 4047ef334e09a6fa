/*
 * Queries transfer-to-mall records for the client's current date and shows them in a grid.
 * QueryTransferInfo refuses to start while a request is outstanding. Otherwise it clears the list
 * and hides the grid, then sends a request through QryBusinessHelper with Callback as the handler.
 * After sending, it marks the request as pending through _isSending and the returned flag.
 * Callback clears those flags first, then either pops up the error or fills _lstData from DealDt,
 * sets _result to 1 and shows the grid. CallbackMore appends rows, and GetMore re-runs the query
 * only while _hasMore is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.SpotSale.Pickup;
using Privirio.SpotSale.T2ESB;
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.ViewModelBase;
using COM.T2Com;
using COM.XmlOperate;
using COM.Model;
using COM.TradeCore;
using TORREBEX.Communication;
using DB.Database;
using COM.BizDataDic.BizBufferingDic;
using Privirio.Controls;
using COM.UserOperation;
using COM.Interface;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 外汇-转商城査询记录ViewModel
    /// </summary>
    public partial class TransferMallViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {     
       
        #region 实现属性
        /// <summary>
        /// 获取或设置集合数据
        /// </summary>
        public ObservableCollection<TransferMallModel> LstData
        {
            // Plain auto-property; the query code fills the _lstData field instead.
            set;
            get;
        }
         #endregion 实现属性

        /// <summary>
        /// 刷新当前数据
        /// </summary>
        public override void RefreshCurrent()
        {
            // A refresh reissues the full query, which clears existing rows first.
            QueryTransferInfo();
        }

        /// <summary>
        /// 获取更多信息
        /// </summary>
        public override void GetMore()
        {
            // Without more pages this returns; otherwise it runs the same query as a refresh.
            if (!this._hasMore)
            {
                return;
            }

            QueryTransferInfo();
        }
      
        /// <summary>
        /// 获取转商城数据
        /// </summary>
        private void QueryTransferInfo()
        {
            // Blocks only when a request is both being sent and not yet returned; Callback resets
            // both flags.
            if (_isSending && !_excuteQueryHasReturned)
            {
                MessageBox.Show(this._hostWin as System.Windows.Window, "正在查询中，请稍候！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            //转商城参数
            TransferMallModel model = new TransferMallModel();
            // Trade date for the request is the client clock formatted as eight digits, year,
            // month, day.
            model.TxDate = TORREBEX.Common.DateTimeHelper.ClientNow.ToString("yyyyMMdd"); //交易日期 格式 YYYYMMDD
            model.BsType = "0"; //买卖方向：0 买；1 卖
            // Customer number is sent as "0" in the query input.
            model._CusNo = "0";             //查询输入重新定义 客户号
            
            //调用转商城查询
            _lstData.Clear();
            // Grid stays hidden until a successful Callback makes it visible again.
            VisTransferMall = Visibility.Collapsed;
            // The assignments after this call mark the request as outstanding; Callback later
            // clears _isSending and sets the returned flag.
            QryBusinessHelper.QueryTransferMallData(model, Callback);    
            // _result stays 0 unless a successful Callback sets it to 1.
            _result = 0;
            InfoMessage = "";
            ExcuteQueryHasReturned = false;//执行查询未返回
            _isSending = true;
        }

        #region 查询
        /// <summary>
        /// 更多 查询回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // These returns come before the try, so the finally is skipped and _isSending is not
            // cleared on an error or a null table.
            if (esbmsg.RspCode != "000000") //如果有错误的情况：如权限不够
            {                
                return;
            }
            if (null == dataTable) //无数据
            {                
                return;
            }
            try
            {                
                ObservableCollection<TransferMallModel> items = DealDt(dataTable);
                foreach (var item in items)
                {
                    _lstData.Add(item);
                }                
            }
            finally
            {
                //执行后续工作               
                _excuteQueryHasReturned = true;
                // Counts the whole list, not just this page: 20 existing rows plus 5 new ones
                // report 25.
                InfoMessage = _lstData.Count == 0 ? "查询无数据" : String.Format("查询完毕，此次查到{0}条数据", _lstData.Count);
                _isSending = false;
            }
        }

       
        /// <summary>
        /// 转商城查询回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            _isLogin.SetState((IsLogin bz) =>
            {
                bz.code = esbmsg.RspCode;
                bz.msg = esbmsg.RspMsg;
            });            
            //执行后续工作               
            _excuteQueryHasReturned = true;
            // Flags are cleared before any check, so an error or empty result still lets the next
            // query start.
            _isSending = false;    

            if (esbmsg.RspCode != "000000")//如果有错误的情况
            {
                // The server's message is shown in a business message box and the list is left as
                // QueryTransferInfo cleared it.
                PopMsgBox.BizMsgBox(esbmsg.RspMsg);
                return;
            }

            if (null == dataTable)//无数据
            {
                // The grid stays collapsed and the list stays empty, with only the info text
                // updated.
                InfoMessage = "转商城查询无数据";
                return; 
            }

            // Cleared again so only this response's rows are shown, even if rows were added after
            // the request was sent.
            _lstData.Clear();
            ObservableCollection<TransferMallModel> items = DealDt(dataTable);
            foreach (var item in items)
            {
                _lstData.Add(item);
            }
            InfoMessage = String.Format("转商城查询获取成功");
            _result = 1;
            // Visible only on this success path.
            VisTransferMall = Visibility.Visible;
        }
  
        /// <summary>
        /// 按DataTable的数据构建可绑定到dataGrid的的数据
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns></returns>
        private ObservableCollection<TransferMallModel> DealDt(DataTable dt)
        {
            // count rises once per call, whatever the number of rows.
            count++;
            var obcRet = new ObservableCollection<TransferMallModel>();
            foreach (DataRow dr in dt.Rows)
            {
                // Columns are read by name, so a missing column makes the DataRow indexer throw;
                // DealTime joins TX_DATE and TX_TIME with no separator, e.g. "D" and "T" give
                // "DT".
                var model = new TransferMallModel()
                             {
                                 time = Convert.ToString(dr["UPDATE_TIME"]),//银行时间
                                 P_tim = Convert.ToString(dr["TRANS_DATE"]),//定价时间
                                 Seq_No = Convert.ToString(dr["SYS_SER_NO"]),//流水号
                                 Chg_amt = Convert.ToString(dr["VARIET_RATE"]),//品种费率
                                 BsType = Convert.ToString(dr["BUY_SELL_DIR"]),//买卖方向
                                 TotalAmount = Convert.ToString(dr["TRAN_AMT"]), //交易总额
                                 TotalFee = Convert.ToString(dr["BANK_TOT_FEE"]),//佣金总额
                                 DealFee = Convert.ToString(dr["FEE_TOT_AMT"]),//手续费总额
                                 DealTime = Convert.ToString(dr["TX_DATE"]) + Convert.ToString(dr["TX_TIME"]),   //交易日期
                                 Status = Convert.ToString(dr["STATUS"]),//交易状态
                             };              
                obcRet.Add(model);
            }
            return obcRet;
        }
        #endregion 查询

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <returns></returns>
        public override bool Export2Excel(string file,out string result)
        {
            string strResult;
            // Passes false as the second flag, unlike the today-order view model.
            bool flag = Export2Excel(file, true, false, out strResult);
            result = strResult;//作为返回结果信息
            return flag;
        }
        #region ExportHelper

        /// <summary>
        /// 是否可导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Export follows the _isCanExport flag, not whether _lstData has rows.
            return _isCanExport;
        }
        #endregion

        #region Pattern parttern

        /// <summary>
        /// 获取用途
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // Key is a fixed prefix plus JyLsh's string form, e.g.
            // "ForeignExchangeTransferMallQuery7" when that is "7".
            return string.Concat("ForeignExchangeTransferMallQuery", JyLsh.ToString());
        }
        #endregion Patter
    }
}
