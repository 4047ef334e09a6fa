/*
 * Lists delivery (提货) records in a grid and exports them to Excel. The constructor, Query,
 * RefreshCurrent and Refresh all call QueryLuck, which requests the records from offset 0. The
 * reply carries the real record table packed as a byte array in the "items" column of its first
 * row. Callback unpacks it with T2Operate.GetDtFromByteArray, stores the unpacked table through
 * T2Helper, then maps it to DeliveryRecordModel rows on a background task and assigns LstDelivery.
 * The whole list is replaced on every query, and no further pages are fetched.
 */
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.ViewModelBase;
using System.Collections.ObjectModel;
using TORREBEX.Communication;
using System.Data;
using COM.XmlOperate;
using System.Collections.Generic;
using COM.Interface;
using Privirio.Trade.HangT2;
using COM.T2;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 提货记录
    /// </summary>
    public class DeliveryRTQueryViewModelQuery : DataGridViewModelBase, IExport2FileWithName, IExport2File, ITradeFunc
    {

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public DeliveryRTQueryViewModelQuery()
        {
            // The record query is sent on construction, so data starts loading at once.
            QueryLuck();
        }
        #endregion

        #region 属性

        /// <summary>
        /// datagrid显示
        /// </summary>
        private ObservableCollection<DeliveryRecordModel> lstDelivery;

        #endregion

        #region IExport2FileWithName 成员

        /// <summary>
        /// 导出
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            // Lets the caller pick the grid layout that decides which columns are exported.
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryDeliveryRecord, dgvName, lstDelivery, file, out result);
        }
        /// <summary>
        /// 导出
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            // The default export uses "dgvHangDeliveryQuery", the same layout DealDt maps columns
            // from.
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryDeliveryRecord, "dgvHangDeliveryQuery", lstDelivery, file, out result);
        }

        /// <summary>
        /// 获取modol英文名称
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // A fixed export name is returned.
            return "提货";
        }
        #endregion

        #region IExport2File 成员

        public override bool CanExport()
        {
            // Export is enabled only after at least one record has been loaded.
            return (this.lstDelivery != null) && (this.lstDelivery.Count > 0);
        }

        protected override void Query(object obj)
        {
            // obj is ignored; the search command just sends the query again.
            QueryLuck();
        }
        public override void RefreshCurrent()
        {
            QueryLuck();
        }
        #endregion

        #region 页面加载和卸载
        /// <summary>
        /// 页面加载
        /// </summary>
        public void LoadPage()
        {
        }
        /// <summary>
        /// 刷新按钮调用
        /// </summary>
        public void Refresh()
        {
            // The refresh button sends the same query as construction.
            QueryLuck();
        }
        /// <summary>
        /// 页面卸载
        /// </summary>
        public void UnLoadPage()
        {
        }

        #endregion

        #region 属性
        public ObservableCollection<DeliveryRecordModel> LstDelivery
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
        #endregion

        #region 中奖记录
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryLuck()
        {
            // If the request cannot be sent, the stored table is cleared, the list emptied and
            // loading hidden, since no callback will follow.
            if (!T2Func.QueryDeliveryRecord(new OnReceivedDataTableDelegate(Callback), 0))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryDeliveryRecord, null);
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
            // When the outer reply is empty, nothing is stored through T2Helper; the list is only
            // cleared.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            // Only the first row's "items" value is unpacked. The cast requires that value to be a
            // byte array, and any other type throws InvalidCastException.
            DataTable dataTableDT = T2Operate.GetDtFromByteArray((byte[])dataTable.Rows[0]["items"]);
            // The unpacked table, not the outer reply, is what gets stored under the record
            // constant.
            COM.T2.T2Helper.ChangeCMDDateTable(Privirio.Trade.HangT2.T2FuncCons.HangQueryDeliveryRecord, dataTableDT);
            // The packed table can itself be empty even when the outer reply has a row, so it is
            // checked separately.
            if (dataTableDT == null || dataTableDT.Rows.Count <= 0)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            
            // Mapping runs on a task, and the continuation assigns the list and hides loading when
            // it finishes.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                return (DealDt(dataTableDT));
            }).ContinueWith(t =>
            {
                LstDelivery = t.Result;
                Visloading = Visibility.Hidden;
            });
        }
        /// <summary>
        /// Column mapping for the record grid, built on the first DealDt call and reused
        /// afterwards.
        /// </summary>
        Dictionary<string, string> dic;
        /// <summary>
        /// 处理查询结果集
        /// </summary>
        /// <param name="dt">查询结果集</param>
        /// <param name="initAll">是否初始化合计</param>
        /// <returns></returns>
        private ObservableCollection<DeliveryRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            // This local shadows the field; each call returns a new collection.
            ObservableCollection<DeliveryRecordModel> lstDelivery = new ObservableCollection<DeliveryRecordModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // Twelve fields are mapped, including ImsNo and Remark. A field the layout
                    // lacks makes the dictionary lookups below throw.
                    dic = FormatterHelper.GetT2OutParaDic(Privirio.Trade.HangT2.T2FuncCons.HangQueryDeliveryRecord, "dgvHangDeliveryQuery", 
                        new List<string>() { "PickapplyNo", "ImsNo", "StockCode", "StockName", "Amount", "PickWay", "ApplyTime", "Status", "Phone", "ReceiveAddress", "Name", "Remark" });
                }
                // Callback uses the default initAll, so rows are numbered 1, 2, 3 and so on;
                // passing false would continue from index.
                int idx = initAll ? 0 : this.index;
                foreach (DataRow dr in dt.Rows)
                {
                    idx++;
                    DeliveryRecordModel deliveryModel = new DeliveryRecordModel();
                    deliveryModel.Index = idx;
                    deliveryModel.PickapplyNo = FormatterHelper.GetColStringValue(dt, dr, dic["PickapplyNo"]);
                    deliveryModel.ImsNo = FormatterHelper.GetColStringValue(dt, dr, dic["ImsNo"]);
                    deliveryModel.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                    deliveryModel.StockName = FormatterHelper.GetColStringValue(dt, dr, dic["StockName"]);
                    deliveryModel.Amount = FormatterHelper.GetColDecimalValue(dt, dr, dic["Amount"]);
                    deliveryModel.PickWay = FormatterHelper.GetColStringValue(dt, dr, dic["PickWay"]);
                    deliveryModel.ApplyTime = FormatterHelper.GetColStringValue(dt, dr, dic["ApplyTime"]);
                    deliveryModel.Status = FormatterHelper.GetColStringValue(dt, dr, dic["Status"]);
                    deliveryModel.Phone = FormatterHelper.GetColStringValue(dt, dr, dic["Phone"]);
                    deliveryModel.ReceiveAddress = FormatterHelper.GetColStringValue(dt, dr, dic["ReceiveAddress"]);
                    deliveryModel.Name = FormatterHelper.GetColStringValue(dt, dr, dic["Name"]);
                    deliveryModel.Remark = FormatterHelper.GetColStringValue(dt, dr, dic["Remark"]);
                    lstDelivery.Add(deliveryModel);
                }
            }
            return lstDelivery;
        }
        #endregion
    }
}
