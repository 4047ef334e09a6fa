/*
 * Loads the integral (积分) totals and the integral record list for the account in
 * GlobalData.Account. The constructor, Query and RefreshCurrent each send the same two separate
 * requests, and because the replies update different properties they may arrive in either order.
 * HangQueryAllIntegral's callback reads JiFenAllAmount and HistoryJiFen from the first row of its
 * result. QueryLuck's Callback turns the record table into DeliveryIntegralRecordModel rows on a
 * background task and then assigns LstDelivery. Each callback first hands its raw table to
 * T2Helper.ChangeCMDDateTable under its function constant, and a failed send hands over null
 * instead. Export writes lstDelivery using the HangQueryIntegralRecord column layout.
 */
using COM.T2;
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using COM.XmlOperate;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.Trade.HangT2;
using COM.Model;
using COM.Interface;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 中奖信息ViewModel
    /// </summary>
    class DeliveryIntegralModel : DataGridViewModelBase,  IExport2FileWithName, IExport2File
    {
        #region 属性
        /// <summary>
        /// datagrid数据
        /// </summary>
        private ObservableCollection<DeliveryIntegralRecordModel> lstDelivery;
        /// <summary>
        /// 提货积分合计
        /// </summary>
        public decimal jiFenAllAmount;
        /// <summary>
        /// 历史提货积分合计
        /// </summary>
        public decimal historyJiFen;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public DeliveryIntegralModel()
        {
            // Both requests are sent as soon as the view model is created, so data starts loading
            // before any user action.
            HangQueryAllIntegral();
            QueryLuck();
        }
        #endregion

        #region IExport2FileWithName 成员
        
        /// <summary>
        /// 导出
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            // This overload lets the caller pick the grid layout name that decides which columns
            // are exported.
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryIntegralRecord, dgvName, lstDelivery, file, out result);
        }
        /// <summary>
        /// 导出
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            // The parameterless form always exports with the "dgvHangQueryIntegralRecord" layout.
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryIntegralRecord, "dgvHangQueryIntegralRecord", lstDelivery, file, out result);
        }
        /// <summary>
        /// 获取modol英文名称
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // A fixed export name is returned here, unlike views that read theirs from settings.
            return "积分";
        }

        #endregion

        #region IExport2File 成员

        public override bool CanExport()
        {
            // Export is possible only after a non-empty record list has been loaded.
            return (this.lstDelivery != null) && (this.lstDelivery.Count > 0);
        }
        #endregion
        protected override void Query(object obj)
        {
            // The search command runs both queries again; obj is not read.
            HangQueryAllIntegral();
            QueryLuck();
        }
        public override void RefreshCurrent()
        {
            HangQueryAllIntegral();
            QueryLuck();
        }
        /// <summary>
        /// datagrid数据
        /// </summary>
        public ObservableCollection<DeliveryIntegralRecordModel> LstDelivery
        {
            get { return lstDelivery; }
            set
            {
                if (lstDelivery != value)
                {
                    lstDelivery = value;
                    this.OnPropertyChanged("LstDelivery");
                }
            }
        }
        /// <summary>
        /// 提货积分合计
        /// </summary>
        public decimal JiFenAllAmount
        {
            get { return jiFenAllAmount; }
            set
            {
                // Decimal comparison by value means that setting an equal total raises no
                // notification.
                if (jiFenAllAmount != value)
                {
                    jiFenAllAmount = value;
                    this.OnPropertyChanged("JiFenAllAmount");
                }
            }
        }
        /// <summary>
        /// 历史提货积分合计
        /// </summary>
        public decimal HistoryJiFen
        {
            get { return historyJiFen; }
            set
            {
                if (historyJiFen != value)
                {
                    historyJiFen = value;
                    this.OnPropertyChanged("HistoryJiFen");
                }
            }
        }

        #region 可提金额
        /// <summary>
        /// 查询
        /// </summary>
        public void HangQueryAllIntegral()
        {
            // Called with the account and an empty string as the last argument; the callback fills
            // both totals.
            if (!T2Func.QueryAllIntegral(GlobalData.Account, new OnReceivedDataTableDelegate(CallbackAllIntegral), ""))
            {
                // When the request cannot be sent, the stored table is cleared and both totals go
                // back to 0.
                T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryAllIntegral, null);
                JiFenAllAmount = 0M;
                HistoryJiFen = 0M;
            }
        }
        /// <summary>
        /// 查询返回
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackAllIntegral(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The raw table is stored before parsing, even when it is null or empty.
            T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryAllIntegral, dataTable);
            // An empty reply leaves the earlier totals unchanged; only a row with values
            // overwrites them.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // A missing column or a blank value is skipped, which keeps Convert.ToDecimal away
                // from an empty string; a value of "1250.5" becomes 1250.5M.
                if (dataTable.Columns.Contains("total_integral"))
                {
                    string total_integral = dataTable.Rows[0]["total_integral"].ToString();
                    if (total_integral != "")
                    {
                        JiFenAllAmount = Convert.ToDecimal(total_integral);
                    }
                }
                if (dataTable.Columns.Contains("his_integral"))
                {
                    string his_integral = dataTable.Rows[0]["his_integral"].ToString();
                    if (his_integral != "")
                    {
                        HistoryJiFen = Convert.ToDecimal(his_integral);
                    }
                }
            }
        }
        #endregion

        #region 中奖记录
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryLuck()
        {
            // The records are requested from offset 0, the first page.
            if (!T2Func.QueryIntegralRecord(GlobalData.Account, new OnReceivedDataTableDelegate(Callback), 0))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryIntegralRecord, null);
                LstDelivery = null;
                Visloading = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 查询返回
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryIntegralRecord, dataTable);
            // A null or empty reply clears the list and hides loading straight away, without
            // starting a task.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            // Row conversion runs on a task; the continuation assigns the list and hides loading
            // once DealDt returns.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                return (DealDt(dataTable));
            }).ContinueWith(t =>
            {
                LstDelivery = t.Result;
                Visloading = Visibility.Hidden;
            });
        }
        /// <summary>
        /// The column mapping for the record grid is built on the first DealDt call and reused
        /// afterwards.
        /// </summary>
        Dictionary<string, string> dic;
        /// <summary>
        /// 处理查询结果集
        /// </summary>
        /// <param name="dt">查询结果集</param>
        /// <param name="initAll"></param>
        /// <returns></returns>
        private ObservableCollection<DeliveryIntegralRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            // This local shadows the field; every call returns a new collection.
            ObservableCollection<DeliveryIntegralRecordModel> lstDelivery = new ObservableCollection<DeliveryIntegralRecordModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // The "no" entry is requested, but Number below comes from a running counter
                    // rather than from a column.
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.HangQueryIntegralRecord, "dgvHangQueryIntegralRecord", new List<string>() { "no", "StockCode", "StockName", "Integral" });
                }
                // With initAll true (the default, which Callback uses) numbering starts at 1. With
                // false it continues from index, so an index of 20 gives 21, 22 and so on.
                int idx = initAll ? 0 : this.index;
                foreach (DataRow dr in dt.Rows)
                {
                    idx++;
                    DeliveryIntegralRecordModel deliveryModel = new DeliveryIntegralRecordModel();
                    deliveryModel.Number = idx;
                    deliveryModel.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                    deliveryModel.StockName = FormatterHelper.GetColStringValue(dt, dr, dic["StockName"]);
                    deliveryModel.Integral = FormatterHelper.GetColDecimalValue(dt, dr, dic["Integral"]);
                    lstDelivery.Add(deliveryModel);
                }
            }
            return lstDelivery;
        }
        #endregion

    }
}
