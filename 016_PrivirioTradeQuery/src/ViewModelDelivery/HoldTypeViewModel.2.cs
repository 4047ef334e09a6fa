/*
 * Loads holding-type records through a T2 query and shows them as a bindable list for a data grid,
 * with Excel export. The constructor, Query, RefreshCurrent and Refresh all call QueryLuck to send
 * the request. If the request cannot be sent, or the callback gets a null table, the list is set
 * to null and the loading indicator is hidden. Otherwise DealDt turns the rows into HoldTypeModel
 * objects on a background task, and its continuation publishes the list and hides the indicator.
 * The map from field names to columns is built on the first conversion and reused for later
 * queries.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangT2;
using TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class HoldTypeViewModel : DataGridViewModelBase, IExport2FileWithName, ITradeFunc
    {
        public HoldTypeViewModel()
        {
            QueryLuck();
        }


        ObservableCollection<HoldTypeModel> lstDelivery;
        /// <summary>
        /// Change notification fires only when a different instance is assigned, so assigning null
        /// when the list is already null raises nothing. CanExport reads this list, so a null or
        /// empty list disables export.
        /// </summary>
        public ObservableCollection<HoldTypeModel> LstDelivery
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
            // When the call returns false, this branch itself clears the table cached for this
            // query, the list and the loading indicator.
            if (!T2Func.QueryHoldTypeData("10", Callback))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryHoldType, null);
                LstDelivery = null;
                Visloading = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Maps each logical field name to the column name set up for the grid dgvHangHoldRT. It is
        /// null until the first DealDt call and is kept after that.
        /// </summary>
        Dictionary<string, string> dicHold;
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable == null)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            // The conversion runs on a task, and the continuation assigns its result and hides the
            // indicator once it has finished.
            Task.Factory.StartNew(() => DealDt(dataTable)).ContinueWith(t =>
              {
                  LstDelivery = t.Result;
                  Visloading = Visibility.Hidden;
              });

        }
        /// <summary>
        /// Always returns a collection, which is empty when dt is null or has no rows.
        /// </summary>
        private ObservableCollection<HoldTypeModel> DealDt(DataTable dt, bool initAll = true)
        {
            ObservableCollection<HoldTypeModel> lst = new ObservableCollection<HoldTypeModel>();
            if (dt != null)
            {
                if (dicHold == null)
                    dicHold = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryHoldType,
                        "dgvHangHoldRT",
                        new List<string>
                        {
                            "Index","StockCode","StockName","InitAmount","EnableSellAmount","CostPrice","CurrentPrice",
                            "MarketValue","HoldSource","TradeAccount"
                        });

                // Index is the 1-based position of the row in the table, so the third row gets
                // Index 3.
                int currentIndex = 0;

                foreach (DataRow dr in dt.Rows)
                {
                    currentIndex++;
                    HoldTypeModel row = new HoldTypeModel();
                    row.Index = currentIndex;
                    row.StockCode = FormatterHelper.GetColStringValue(dt, dr, dicHold["StockCode"]);
                    row.StockName = FormatterHelper.GetColStringValue(dt, dr, dicHold["StockName"]);
                    row.HoldSource = FormatterHelper.GetColStringValue(dt, dr, dicHold["HoldSource"]);
                    row.InitAmount = FormatterHelper.GetColIntValue(dt, dr, dicHold["InitAmount"]);
                    row.EnableSellAmount = FormatterHelper.GetColIntValue(dt, dr, dicHold["EnableSellAmount"]);
                    // These three amounts are divided by 100 as they are read, so a stored 12345
                    // becomes 123.45.
                    row.CostPrice = FormatterHelper.GetColDecimalValue(dt, dr, dicHold["CostPrice"]) / 100;
                    row.CurrentPrice = FormatterHelper.GetColDecimalValue(dt, dr, dicHold["CurrentPrice"]) / 100;
                    row.MarketValue = FormatterHelper.GetColDecimalValue(dt, dr, dicHold["MarketValue"]) / 100;
                    row.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dicHold["TradeAccount"]);

                    lst.Add(row);
                }

            }
            return lst;
        }
        #endregion


        /// <summary>
        /// Lets the caller choose the grid whose layout drives the export, while the override below
        /// always uses dgvHangHoldRT. Both export whatever LstDelivery holds at that moment.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryHoldType, dgvName, LstDelivery, file, out result);
        }

        public override bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryHoldType, "dgvHangHoldRT", LstDelivery, file, out result);
        }
        public string GetUseFor()
        {
            return "持仓类型查询";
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
        /// Export is allowed only when a list exists and has at least one row.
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
