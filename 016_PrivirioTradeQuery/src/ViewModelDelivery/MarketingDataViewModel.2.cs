/*
 * Fetches marketing data through a T2 query and shows it as a bindable list of MarketingDataModel
 * rows for a data grid, with Excel export. The constructor and the Query, RefreshCurrent and
 * Refresh commands all run QueryLuck again. A failed send or a null table clears the list and
 * hides the loading indicator. Otherwise DealDt maps every row on a background task, and the
 * continuation publishes the result. Column names come from a map built for the grid
 * dgvHangQueryMarketingData on first use and reused after that.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangT2;
using TORREBEX.Communication;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class MarketingDataViewModel : DataGridViewModelBase, IExport2FileWithName, ITradeFunc
    {
        public MarketingDataViewModel()
        {
            QueryLuck();
        }

        ObservableCollection<MarketingDataModel> lstDelivery;
        /// <summary>
        /// Notification is raised only when the reference changes, so assigning the same list or a
        /// second null does nothing visible.
        /// </summary>
        public ObservableCollection<MarketingDataModel> LstDelivery
        {
            get
            {
                return lstDelivery;
            }
            set
            {
                if (lstDelivery != value)
                {
                    lstDelivery = value;
                    OnPropertyChanged("LstDelivery");
                }
            }
        }





        #region 方法

        public void QueryLuck()
        {
            // Only the callback is passed. A false return means this branch resets the cached
            // table for the query, the list and the loading indicator.
            if (!T2Func.QueryMarketingData(Callback))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryMarketingData, null);
                LstDelivery = null;
                Visloading = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Maps field names to the columns of dgvHangQueryMarketingData. It is built once, when
        /// first needed, then reused by every later conversion.
        /// </summary>
        Dictionary<string, string> dic;
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable == null)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            // The rows are mapped off the calling thread, and the continuation sets the list and
            // ends the loading state when the mapping completes.
            Task.Factory.StartNew(() => DealDt(dataTable)).ContinueWith(t =>
            {
                LstDelivery = t.Result;
                Visloading = Visibility.Hidden;
            });

        }
        /// <summary>
        /// Returns an empty collection for a null or empty table. A table with rows gives one model
        /// per row, in table order.
        /// </summary>
        private ObservableCollection<MarketingDataModel> DealDt(DataTable dt, bool initAll = true)
        {
            ObservableCollection<MarketingDataModel> lst = new ObservableCollection<MarketingDataModel>();
            if (dt != null)
            {
                if (dic == null)
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.HangQueryMarketingData,
                        "dgvHangQueryMarketingData",
                        new List<string>
                        {
                            "UserId","UserName","ActualPrice","TransPrice","ActualTransPrice",
                            "GoodsPrice","GroupPrice","GoodsCode","GoodsName"
                        });

                foreach (DataRow dr in dt.Rows)
                {
                    MarketingDataModel row = new MarketingDataModel();
                    row.UserId = FormatterHelper.GetColStringValue(dt, dr, dic["UserId"]);
                    row.UserName = FormatterHelper.GetColStringValue(dt, dr, dic["UserName"]);
                    // Prices are stored exactly as read, with no division by 100, unlike the
                    // amounts in the holding-type view model.
                    row.ActualPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["ActualPrice"]);
                    row.TransPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["TransPrice"]);
                    row.ActualTransPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["ActualTransPrice"]);
                    row.GoodsPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["GoodsPrice"]);
                    row.GroupPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["GroupPrice"]);
                    row.GoodsCode = FormatterHelper.GetColStringValue(dt, dr, dic["GoodsCode"]);
                    row.GoodsName = FormatterHelper.GetColStringValue(dt, dr, dic["GoodsName"]);

                    lst.Add(row);
                }

            }
            return lst;
        }
        #endregion


        /// <summary>
        /// The caller supplies the grid name that controls which columns are exported. The override
        /// below always uses dgvHangQueryMarketingData.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryMarketingData, dgvName, LstDelivery, file, out result);
        }

        public override bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryMarketingData, "dgvHangQueryMarketingData", LstDelivery, file, out result);
        }
        /// <summary>
        /// Returns a fixed label naming what this view model is used for.
        /// </summary>
        public string GetUseFor()
        {
            return "营销管理";
        }


        #region ICommond 
        protected override void Query(object obj)
        {
            QueryLuck();
        }

        public override void RefreshCurrent()
        {
            QueryLuck();
        }




        /// <summary>
        /// Export needs a non-null list with at least one row.
        /// </summary>
        public override bool CanExport()
        {
            return LstDelivery != null && LstDelivery.Count > 0;
        }
        #endregion





        public void LoadPage()
        {

        }

        public void Refresh()
        {
            QueryLuck();
        }

        public void UnLoadPage()
        {

        }
    }
}
