/*
 * Backs a history query screen for transfer-mall records: it sends a paged request through the
 * shared T2Sender, turns each returned DataTable into TransferMallModel rows in LstData, and can
 * write those rows back out to an Excel file. A first load replaces the list through Callback,
 * while GetMore sets the page number on the same request and appends through CallbackMore. Both
 * callbacks hand the work to the UI dispatcher before touching LstData, and DealDt is their shared
 * row mapper.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Privirio.SpotSale.ViewModelBase;
using COM.ComFun;
using TORREBEX.Communication;
using COM.Model;
using COM.Interface;
using COM.TradeCore;
using Privirio.Trade.Query.Model;
using Privirio.Trade.View.PickupControl;


namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// HistoryTransferViewModel
    /// </summary>
    internal class HistoryTransferViewModel : DatagridWithDateViewModel, IExport2FileWithName, IExport2File
    {
        #region 查询相关
        /// <summary>
        /// One sender serves every request here, so the page number written in GetMore stays on its
        /// Request for later sends.
        /// </summary>
        private T2Sender t2 = new T2Sender("1258");
        public ObservableCollection<TransferMallModel> LstData { get; set; } = new ObservableCollection<TransferMallModel>();
        public string GetUseFor()
        {
            // Builds the export file name from a fixed prefix, the current MenuTitleName and an
            // ".xls" extension.
            return "转让商城明细" + MenuTitleName + ".xls";
        }

        public override bool CanExport()
        {
            // Export is offered only when at least one row has been loaded.
            if (this.LstData.Any())
                return true;
            return false;
        }

        public override bool Export2Excel(string file, out string result)
        {
            DataTable table = new DataTable();
            List<T2ResultHelper.T2Field> t2Fields;
            // The table's columns come from the sender's result-field schema, so each row below
            // must supply its values in that column order.
            t2.GetResultFields(ref table, out t2Fields);

            table.Clear();
            foreach (var item in LstData)
            {
                // Values are passed by position, so their order must match the schema's columns;
                // passing more values than there are columns makes Rows.Add throw.
                table.Rows.Add(item.TradeId = item.TradeId,item.ExchangePledgeCode = item.ExchangePledgeCode, item.ExchangeTradeCode = item.ExchangeTradeCode,
                item.ProductName = item.ProductName, item.PledgeQty = item.PledgeQty, item.TradeWarehouse = item.TradeWarehouse,
                item.TradeType = item.TradeType, item.Status = item.Status, item.FundObtainMode = item.FundObtainMode, item.SettleDate = item.SettleDate,
                item.FundEndDate = item.FundEndDate, item.ApplyDateTime = item.ApplyDateTime, item.ConfirmDateTime = item.ConfirmDateTime,
                item.ReviewTime = item.ReviewTime, item.ProcessDate = item.ProcessDate, item.ErrMsg = item.ErrMsg);
            }

            try
            {
                result = GenericExport.ExportExcelFromDataTable(file, table);
                // A non-empty result string from the exporter is read as an error message and
                // reported as failure.
                if (result.Length > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception is turned into a failed export, with its message as the result.
                result = e.Message;
                return false;
            }
        }
        #endregion
        #region 加载历史数据


        public override async void RefreshCurrent()
        {
            // The request id given here is the same one the sender was built with.
            await PerformActionWithCheckAsync(async () =>
            {
                int timeout = await t2.PushRequestAsync(ToT2);
            }, "1258");
        }

        void QueryHistoryData()
        {

            var ToEsb = t2.SendRequest(ToT2);
            // A null return means no request went out, so no callback is registered.
            if (ToEsb != null)
            {
                WebHelper.Instance.QueryDataTableCallback(ToEsb, Callback);
            }
        }


        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The collection is bound to the UI, so it is refilled on the dispatcher thread rather
            // than on the callback's thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                LstData.Clear();
                foreach (var item in DealDt(dataTable))
                {
                    LstData.Add(item);
                }
            }));

        }

        private ObservableCollection<TransferMallModel> DealDt(DataTable dt)
        {
            ObservableCollection<TransferMallModel> templist = new ObservableCollection<TransferMallModel>();
            foreach (DataRow dr in dt.Rows)
            {

                // Every listed column must exist in the table, or the indexer throws; a DBNull
                // cell becomes an empty string before conversion.
                templist.Add(new TransferMallModel()
                {
                    TradeId = dr["TradeId"].ToString(),
                    ExchangePledgeCode = dr["ExchangePledgeCode"].ToString(),
                    ExchangeTradeCode = dr["ExchangeTradeCode"].ToString(),
                    ProductName = dr["ProductName"].ToString(),
                    PledgeQty = dr["PledgeQty"].ToString().ToNullFormatDecimal(),
                    TradeWarehouse = dr["TradeWarehouse"].ToString(),
                    TradeType = dr["TradeType"].ToString(),
                    Status = dr["Status"].ToString(),
                    FundObtainMode = dr["FundObtainMode"].ToString(),
                    SettleDate = dr["SettleDate"].ToString().ToDateFormat(),
                    FundEndDate = dr["FundEndDate"].ToString().ToDateFormat(),
                    ApplyDateTime = dr["ApplyDateTime"].ToString().ToNullFormatDateTime(),
                    ConfirmDateTime = dr["ConfirmDateTime"].ToString().ToNullFormatDateTime(),
                    ReviewTime = dr["ReviewTime"].ToString().ToNullFormatDateTime(),
                    ProcessDate = dr["ProcessDate"].ToString().ToNullFormatDateTime(),
                    ErrMsg = dr["ErrMsg"].ToString(),

                });
            }

            return templist;
        }
        #endregion

        #region 获取更多
        public override void GetMore()
        {
            // A NextPage of zero or less means no further page is available.
            if (NextPage > 0)
            {
                t2.Request.SetFieldValue("pageno", NextPage.ToString() + "");
                var ToEsb = t2.SendRequest(ToT2);
                if (ToEsb != null)
                {
                    WebHelper.Instance.QueryDataTableCallback(ToEsb, CallbackMore);
                }
            }
            else
            {
                Growl.Warning("已加载全部数据");
            }
        }
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Rows are appended rather than replacing the list, so earlier pages stay visible.
                foreach (var item in DealDt(dataTable))
                {
                    LstData.Add(item);
                }
            }));

        }
        #endregion
    }
}
