/*
 * Runs a WPF query page for replacement call records, using the same pattern as the marketing
 * page. Query reads the status, key, product, header and call-date filters from the page controls,
 * fixes the call type at "003", and rejects call dates older than three months or a start later
 * than the end. QueryLuck puts the same key, product and date filters into the inherited request
 * list. Export2Excel lets the grid be exported only when LstDelivery holds a row with its check
 * flag set.
 */
namespace Privirio.Trade.Query.ViewModelDelivery
{
    using COM.Framework;
    using COM.Interface;
    using COM.Model;
    using COM.XmlOperate;
    using Privirio.SpotSale.ViewModelBase;
    using TORREBEX.Communication;
    using TORREBEX.WPF.Controls;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public class ReplacementRecord : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        public ReplacementRecord()
        {
            // Starting with an empty collection keeps LstDelivery non-null for the LINQ filter in
            // Export2Excel.
            ObservableCollection<ReplacementRecordModel> lstDelivery = new ObservableCollection<ReplacementRecordModel>();
            this.LstDelivery = lstDelivery;
        }

        /// <summary>
        /// Always returns true; the outcome is reported through result.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            result = "";
            // Deferred LINQ query. It is evaluated when Count runs, so it sees the check flags as
            // they stand at export time.
            IEnumerable<ReplacementRecordModel> source = from u in this.LstDelivery
            where u.check
            select u;
            if (source.Count<ReplacementRecordModel>() > 0)
            {
                ControlCollection controls = base.myPage.Controls;
                controls.ExportDataGrid("dgvSearchRecord", file, out result);
            }
            else
            {
                // Reads "No rows selected for export". The export is skipped when no row is
                // checked.
                result = "未选择要导出的行";
            }
            return true;
        }

        public override bool Export2Excel(string file, out string result)
        {
            result = "";
            this.Export2Excel("dgvSearchRecord", file, out result);
            return true;
        }

        public string GetUseFor()
        {
            // Key string that identifies this page's export use.
            return "tradequery_Replacement";
        }

        public override bool CanExport()
        {
            return true;
        }

        protected override void Query(object obj)
        {
            try
            {
                if (!base.CheckPara())
                {
                    base.myPage.Cursor = null;
                }
                else
                {
                    CompanionInf companionInf = new CompanionInf();
                    // Status and header come from SelectedValue, the bound value, while the
                    // free-text filters come from Text.
                    companionInf.status_cd = base.myPage.Controls.GetString("cmbStatusCode", "SelectedValue");
                    companionInf.itemid = base.myPage.Controls.GetString("txtCondQueryKey", "Text");
                    companionInf.productname = base.myPage.Controls.GetString("txtProductName", "Text");
                    companionInf.calltime1 = base.myPage.Controls.GetString("txtTime", "Text");
                    companionInf.calltime2 = base.myPage.Controls.GetString("txtTime_E", "Text");
                    companionInf.collision_old = base.myPage.Controls.GetString("cmbHeader", "SelectedValue");
                    // The same fixed call type is set in QueryLuck, so both request builders
                    // filter on one category.
                    companionInf.calltype = "003";
                    // Each call date is parsed where it is compared. Text that does not parse
                    // throws, and the catch below ends the call silently.
                    if (Convert.ToDateTime(companionInf.calltime1) < DateTime.Now.AddMonths(-3))
                    {
                        MessageBox.Show("通话日期只能查询最近三个月数据");
                        base.myPage.Cursor = null;
                    }
                    else if (Convert.ToDateTime(companionInf.calltime1) > Convert.ToDateTime(companionInf.calltime2))
                    {
                        MessageBox.Show("通话日期结束时间大于开始时间");
                        base.myPage.Cursor = null;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public override void RefreshCurrent()
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rows that the checked-row filter in Export2Excel reads. The constructor starts the
        /// collection empty.
        /// </summary>
        public ObservableCollection<ReplacementRecordModel> LstDelivery
        {
            get;
            set;
        }

        /// <summary>
        /// Each call replaces the inherited request list with one holding only this HotelQueryInf.
        /// The list carries the key, product, call-date range and call type.
        /// </summary>
        public void QueryLuck()
        {
            try
            {
                HotelQueryInf hotelQueryInf = new HotelQueryInf();
                hotelQueryInf.itemid = base.myPage.Controls.GetString("txtCondQueryKey", "Text");
                hotelQueryInf.ware_name = base.myPage.Controls.GetString("txtProductName", "Text");
                hotelQueryInf.calltime1 = base.myPage.Controls.GetString("txtTime", "Text");
                hotelQueryInf.calltime2 = base.myPage.Controls.GetString("txtTime_E", "Text");
                hotelQueryInf.calltype = "003";
                this.request = new List<object>();
                this.request.Add(hotelQueryInf);
            }
            catch (Exception ex)
            {
            }
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private ObservableCollection<ReplacementRecordModel> DealDt(DataTable dt, bool initAll = true)
        {
            ObservableCollection<ReplacementRecordModel> result;
            ObservableCollection<ReplacementRecordModel> result2 = result = new ObservableCollection<ReplacementRecordModel>();
            return result;
        }

        /// <summary>
        /// Clears the rows by assigning a new empty collection.
        /// </summary>
        private void ih(Task<ObservableCollection<ReplacementRecordModel>> t)
        {
            ObservableCollection<ReplacementRecordModel> lstDelivery = new ObservableCollection<ReplacementRecordModel>();
            this.LstDelivery = lstDelivery;
        }
    }
}
