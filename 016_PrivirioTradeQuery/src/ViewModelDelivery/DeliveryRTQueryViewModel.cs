/*
 * Shows holdings from the Galriro.SpotSale.T2 hold query in a grid and exports them to Excel. The
 * constructor, Query, RefreshCurrent and Refresh all call QueryLuck, which asks for the first page
 * with a fixed "10" argument. Callback stores the raw table through COM.T2.T2Helper, sets isLast
 * from the page size and replaces LstDelivery with the HoldModel rows that DealholdDt builds.
 * DealholdDt numbers the rows from 1, maps thirteen named fields through a column dictionary and
 * picks each row's foreground from its FloatValue. DealDt maps a delivery record table to
 * DeliveryRecordModel rows instead. DealDt and DealholdDt share one dic field, which is filled by
 * whichever of them runs first.
 */
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.ViewModelBase;
using System.Collections.ObjectModel;
using Galriro.SpotSale.T2;
using TORREBEX.Communication;
using System.Data;
using COM.XmlOperate;
using System.Collections.Generic;
using COM.Interface;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    /// <summary>
    /// 提货持仓
    /// </summary>
    public class DeliveryRTQueryViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File, ITradeFunc
    {
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public DeliveryRTQueryViewModel()
        {
            // The holdings query is sent on construction, so the grid starts loading at once.
            QueryLuck();
        }
        #endregion
        #region 属性

        /// <summary>
        /// datagrid显示
        /// </summary>
        private ObservableCollection<HoldModel> lstDelivery;

        #endregion

        #region IExport2FileWithName 成员

        /// <summary>
        /// This overload lets the caller choose the grid layout, while the function constant stays
        /// fixed to the hold query.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            return ExcelHelper.GetExprotLst(Galriro.SpotSale.T2.T2FuncCons.QueryHold, dgvName, lstDelivery, file, out result);
        }

        /// <summary>
        /// 导出
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            // The default export uses the "dgvHangDeliverHold" layout, the same one DealholdDt
            // maps columns from.
            return ExcelHelper.GetExprotLst(Galriro.SpotSale.T2.T2FuncCons.QueryHold, "dgvHangDeliverHold", lstDelivery, file, out result);
        }

        /// <summary>
        /// 获取modol英文名称
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // A fixed export name is returned rather than one read from settings.
            return "提货";
        }
        #endregion

        #region IExport2File 成员

        public override bool CanExport()
        {
            // Export is enabled only when the holdings list has at least one row.
            return (this.lstDelivery != null) && (this.lstDelivery.Count > 0);
        }

        protected override void Query(object obj)
        {
            // The search command ignores obj and simply runs the holdings query again.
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
            // The refresh button runs the same query as construction and search.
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


        public ObservableCollection<HoldModel> LstDelivery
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
            // Offset 0 asks for the first page. If the send fails, the list is cleared and loading
            // hidden, since no callback will come.
            if (!Galriro.SpotSale.T2.T2Func.QueryHold("10", new OnReceivedDataTableDelegate(Callback), 0))
            {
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
            // The raw table is stored under the hold query's constant before any checks, so a null
            // reply is stored as well.
            COM.T2.T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryHold, dataTable);
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                LstDelivery = null;
                isLast = true;
                Visloading = Visibility.Hidden;
                return;
            }
            // A page shorter than OnceQueryAmount marks the end; if OnceQueryAmount were 50, 12
            // rows set isLast true and 50 rows set it false.
            if (dataTable.Rows.Count < COM.T2.T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // The collection is replaced whole. This view offers no way to append further pages.
            LstDelivery = DealholdDt(dataTable);
            Visloading = Visibility.Hidden;
        }
        /// <summary>
        /// Column mapping shared by DealholdDt and DealDt; it is built once by whichever method
        /// first finds it null.
        /// </summary>
        Dictionary<string, string> dic;
        /// <summary>
        /// 处理查询结果集
        /// </summary>
        /// <param name="dt">查询结果集</param>
        /// <returns></returns>
        private ObservableCollection<HoldModel> DealholdDt(DataTable dt, bool initSum = true)
        {
            // Each call returns a new collection; initSum is not read.
            ObservableCollection<HoldModel> lstPickupHold = new ObservableCollection<HoldModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    dic = FormatterHelper.GetT2OutParaDic(Galriro.SpotSale.T2.T2FuncCons.QueryHold, "dgvHangDeliverHold",
                        new List<string>() { "Index", "StockCode", "StockName", "InitAmount", "EnableSellAmount","EnableDeliveAmount", "CostPrice", 
                            "CurrentPrice", "MarketValue", "FloatValue", "FloatRate", "ShareholderCode", "TradeAccount"});
                }
                // Numbering restarts at 1 on every call, so Index shows the row's position in this
                // reply.
                int idx = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    idx++;
                    HoldModel holdModel = new HoldModel();
                    holdModel.Index = idx;
                    holdModel.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                    holdModel.StockName = FormatterHelper.GetColStringValue(dt, dr, dic["StockName"]);
                    holdModel.InitAmount = FormatterHelper.GetColIntValue(dt, dr, dic["InitAmount"]);
                    holdModel.EnableSellAmount = FormatterHelper.GetColIntValue(dt, dr, dic["EnableSellAmount"]);
                    holdModel.CostPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["CostPrice"]);
                    // CurrentPrice is kept as text with three decimals, so 12.5 becomes "12.500".
                    holdModel.CurrentPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["CurrentPrice"]).ToString("0.000");
                    holdModel.MarketValue = FormatterHelper.GetColDecimalValue(dt, dr, dic["MarketValue"]);
                    holdModel.FloatValue = FormatterHelper.GetColDecimalValue(dt, dr, dic["FloatValue"]);
                    holdModel.FloatRate = FormatterHelper.GetColDecimalValue(dt, dr, dic["FloatRate"]);
                    holdModel.ShareholderCode = FormatterHelper.GetColStringValue(dt, dr, dic["ShareholderCode"]);
                    holdModel.EnableDeliveAmount = FormatterHelper.GetColIntValue(dt, dr, dic["EnableDeliveAmount"]);
                    holdModel.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]);
                    // The row colour comes from FloatValue through SpotSellConvert.Int2Foreground,
                    // so rows differ by their floating value.
                    holdModel.RowForeground = PRIVIRIO.Controls.Converter.SpotSellConvert.Int2Foreground(holdModel.FloatValue);
                    lstPickupHold.Add(holdModel);
                }
            }
            return lstPickupHold;
        }
        /// <summary>
        /// 处理查询结果集
        /// </summary>
        /// <param name="dt">查询结果集</param>
        /// <param name="initAll">是否初始化合计</param>
        /// <returns></returns>
        private ObservableCollection<DeliveryRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            // Maps a delivery record table into DeliveryRecordModel rows with the same numbering
            // rule as the other delivery lists.
            ObservableCollection<DeliveryRecordModel> lstDelivery = new ObservableCollection<DeliveryRecordModel>();
            if (dt != null)
            {
                if (dic == null)
                {
                    // The record layout is requested only when dic is still null.
                    dic = FormatterHelper.GetT2OutParaDic(Privirio.Trade.HangT2.T2FuncCons.HangQueryDeliveryRecord, "dgvHangDeliveryQuery", new List<string>() { "PickapplyNo", "StockCode", "StockName", "Amount", "PickWay", "ApplyTime", "Status", "Phone", "ReceiveAddress", "Name" });
                }
                // With initAll false, numbering continues after index; otherwise it starts at 1.
                int idx = initAll ? 0 : this.index;
                foreach (DataRow dr in dt.Rows)
                {
                    idx++;

                    DeliveryRecordModel deliveryModel = new DeliveryRecordModel();
                    deliveryModel.Index = idx;
                    deliveryModel.PickapplyNo = FormatterHelper.GetColStringValue(dt, dr, dic["PickapplyNo"]);
                    deliveryModel.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                    deliveryModel.StockName = FormatterHelper.GetColStringValue(dt, dr, dic["StockName"]);
                    deliveryModel.Amount = FormatterHelper.GetColDecimalValue(dt, dr, dic["Amount"]);
                    deliveryModel.PickWay = FormatterHelper.GetColStringValue(dt, dr, dic["PickWay"]);
                    deliveryModel.ApplyTime = FormatterHelper.GetColStringValue(dt, dr, dic["ApplyTime"]);
                    deliveryModel.Status = FormatterHelper.GetColStringValue(dt, dr, dic["Status"]);
                    deliveryModel.Phone = FormatterHelper.GetColStringValue(dt, dr, dic["Phone"]);
                    deliveryModel.ReceiveAddress = FormatterHelper.GetColStringValue(dt, dr, dic["ReceiveAddress"]);
                    deliveryModel.Name = FormatterHelper.GetColStringValue(dt, dr, dic["Name"]);
                    lstDelivery.Add(deliveryModel);
                }
            }
            return lstDelivery;
        }

        #endregion
    }
}
