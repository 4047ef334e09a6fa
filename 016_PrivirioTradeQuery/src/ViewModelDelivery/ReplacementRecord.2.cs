/*
 * Loads replacement records for the current user, GlobalData.UserId, through a T2 query and shows
 * them as a bindable list with Excel export. The constructor, Query and RefreshCurrent all run
 * QueryLuck again. The callback first stores the received table through
 * T2Helper.ChangeCMDDateTable. It then clears the list when the table is null or empty, or else
 * converts the rows on a background task and publishes them. Unlike the other two view models
 * here, this class does not implement ITradeFunc.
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
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.Trade.Query.ViewModelDelivery
{
    public class ReplacementRecord : DataGridViewModelBase, IExport2FileWithName
    {
        public ReplacementRecord()
        {
            QueryLuck();
        }


        ObservableCollection<ReplacementRecordModel> lstDelivery;
        /// <summary>
        /// Notification fires only when a different reference is assigned.
        /// </summary>
        public ObservableCollection<ReplacementRecordModel> LstDelivery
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
            // The request is scoped to the current user id. On a false return, this branch clears
            // the cached table, the list and the loading indicator.
            if (!T2Func.QueryReplacementRecord(GlobalData.UserId, Callback))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryReplacementRecord, null);
                LstDelivery = null;
                Visloading = Visibility.Hidden;
            }
        }

        Dictionary<string, string> dic;
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The table is stored before the check, so a null or empty result also replaces
            // whatever table was cached earlier.
            T2Helper.ChangeCMDDateTable(T2FuncCons.HangQueryReplacementRecord, dataTable);
            // An empty table leaves the list null rather than empty, and CanExport returns false
            // in both cases.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                LstDelivery = null;
                Visloading = Visibility.Hidden;
                return;
            }
            Task.Factory.StartNew(() => DealDt(dataTable)).ContinueWith(t =>
              {
                  LstDelivery = t.Result;
                  Visloading = Visibility.Hidden;
              });

        }
        private ObservableCollection<ReplacementRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            ObservableCollection<ReplacementRecordModel> lst = new ObservableCollection<ReplacementRecordModel>();
            if (dt != null)
            {
                // Maps field names to the columns of dgvHangQueryReplacementRecord. It is created
                // on the first conversion and reused after that.
                if (dic == null)
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.HangQueryReplacementRecord,
                        "dgvHangQueryReplacementRecord",
                        new List<string>
                        {
                            "ApplyNo","GoodsCode","GoodsName","Amount","Status","ApplyDate"
                        });


                int currentIndex = initAll ? 0 : index;

                foreach (DataRow dr in dt.Rows)
                {
                    currentIndex++;
                    ReplacementRecordModel row = new ReplacementRecordModel();
                    row.ApplyNo = FormatterHelper.GetColStringValue(dt, dr, dic["ApplyNo"]);
                    row.GoodsCode = FormatterHelper.GetColStringValue(dt, dr, dic["GoodsCode"]);
                    row.GoodsName = FormatterHelper.GetColStringValue(dt, dr, dic["GoodsName"]);
                    // Amount is read as a decimal with no scaling applied.
                    row.Amount = FormatterHelper.GetColDecimalValue(dt, dr, dic["Amount"]);
                    row.Status = FormatterHelper.GetColStringValue(dt, dr, dic["Status"]);
                    // The raw date string is passed through FormatterHelper.DealDate before it is
                    // stored.
                    row.ApplyDate = FormatterHelper.DealDate(FormatterHelper.GetColStringValue(dt, dr, dic["ApplyDate"]));

                    lst.Add(row);
                }

            }
            return lst;
        }
        #endregion


        /// <summary>
        /// Exports the current LstDelivery using the layout of the grid the caller names. The
        /// override below always uses dgvHangQueryReplacementRecord.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryReplacementRecord, dgvName, LstDelivery, file, out result);
        }

        public override bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.HangQueryReplacementRecord, "dgvHangQueryReplacementRecord", LstDelivery, file, out result);
        }
        public string GetUseFor()
        {
            return "置换";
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
        /// Export is possible only once a non-empty list has been published.
        /// </summary>
        public override bool CanExport()
        {
            return LstDelivery != null && LstDelivery.Count > 0;
        }
        #endregion



    }
}
