/*
 * Runs a WPF query page for marketing records. It reads filter values from named page controls,
 * checks the print-date range, and exports the result grid to a file. LoadPage passes the page
 * controls to Class1.QueryGPWName and then calls Refresh, which sets the print-date boxes to a
 * one-month window ending today; Query later checks that window against a three-month limit.
 * QueryLuck puts a second set of filters into the inherited request list, and Export2Excel counts
 * the rows in LstDelivery before it exports.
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
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;

    public class MarketingDataViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File, ITradeFunc
    {
        public MarketingDataViewModel()
        {
            // Starting with an empty collection keeps LstDelivery non-null, because the
            // ListCollectionView that Export2Excel builds throws on a null source.
            ObservableCollection<MarketingDataModel> lstDelivery = new ObservableCollection<MarketingDataModel>();
            this.LstDelivery = lstDelivery;
        }

        /// <summary>
        /// Always returns true, so callers must read result. It holds the export's own message, or
        /// a notice that there is nothing to export.
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            result = "";
            // The view is used only to count the rows in LstDelivery. The export itself reads the
            // named grid from the page controls.
            ListCollectionView listCollectionView = new ListCollectionView(this.LstDelivery);
            ControlCollection controls = base.myPage.Controls;
            if (listCollectionView.Count != 0)
            {
                controls.ExportDataGrid(dgvName, file, out result);
            }
            else
            {
                // Reads "The exported content is empty." No file is written in this case.
                result = "导出的内容为空。";
            }
            return true;
        }

        public override bool Export2Excel(string file, out string result)
        {
            result = "";
            // Fixes the grid name for callers that pass only a file path.
            this.Export2Excel("dgvMarketingData", file, out result);
            return true;
        }

        public string GetUseFor()
        {
            // Key string that identifies this page's export use.
            return "tradequery_Marketing";
        }

        public override bool CanExport()
        {
            return true;
        }

        protected override void Query(object obj)
        {
            try
            {
                // If the base parameter check fails, only the wait cursor is cleared and nothing
                // is built.
                if (!base.CheckPara())
                {
                    base.myPage.Cursor = null;
                }
                else
                {
                    CompanionInf companionInf = new CompanionInf();
                    companionInf.itemid = base.myPage.Controls.GetString("txtCondQueryKey", "Text");
                    companionInf.productname = base.myPage.Controls.GetString("txtProductName", "Text");
                    companionInf.extensetime1 = base.myPage.Controls.GetString("txtTime3", "Text");
                    companionInf.extensetime2 = base.myPage.Controls.GetString("txtTime3_E", "Text");
                    companionInf.printtime1 = base.myPage.Controls.GetString("txtTime", "Text");
                    companionInf.printtime2 = base.myPage.Controls.GetString("txtTime_E", "Text");
                    companionInf.producttime1 = base.myPage.Controls.GetString("txtTime1", "Text");
                    companionInf.producttime2 = base.myPage.Controls.GetString("txtTime1_E", "Text");
                    companionInf.returntime1 = base.myPage.Controls.GetString("txtTime2", "Text");
                    companionInf.returntime2 = base.myPage.Controls.GetString("txtTime2_E", "Text");
                    companionInf.buyunit = base.myPage.Controls.GetString("cmbPurchase", "Text");
                    companionInf.printinfo = base.myPage.Controls.GetString("cmbIsPrint", "Text");
                    // Turns the combo text into a flag: "已打印" (printed) gives "1", "未打印" (not
                    // printed) gives "0", and any other text, such as an "all" choice, gives "".
                    companionInf.printinfo = (!companionInf.printinfo.Equals("已打印")) ? ((!companionInf.printinfo.Equals("未打印")) ? "" : "0") : "1";
                    // Only the print dates are parsed and range-checked; the other time pairs are
                    // copied as raw text. Text that does not parse makes Convert.ToDateTime throw,
                    // and the catch below ends the call with no message.
                    DateTime dateTime = Convert.ToDateTime(companionInf.printtime1);
                    DateTime dateTime2 = Convert.ToDateTime(companionInf.printtime2);
                    // The start must be within three months of now. The default start from
                    // Refresh, one month back, passes this check.
                    if (dateTime < DateTime.Now.AddMonths(-3))
                    {
                        MessageBox.Show("打印日期只能查询最近三个月数据");
                        base.myPage.Cursor = null;
                    }
                    else if (dateTime > dateTime2)
                    {
                        MessageBox.Show("打印日期结束不能小于开始日期");
                        base.myPage.Cursor = null;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Re-enables the filter grid and the query button once a query has finished.
        /// </summary>
        public override void RefreshCurrent()
        {
            try
            {
                base.myPage.InvokeControl("gridQuery", "IsEnabled", true);
                base.myPage.InvokeControl("btnQuery", "IsEnabled", true);
            }
            catch (Exception ex)
            {
            }
        }

        public void LoadPage()
        {
            try
            {
                // Runs before Refresh, so the lookup is loaded first and the default dates are
                // applied second.
                Class1.QueryGPWName(base.myPage.Controls);
                this.Refresh();
            }
            catch (Exception ex)
            {
            }
        }

        public void Refresh()
        {
            try
            {
                // Writes yyyy-MM-dd so the text parses again in Query. For example, a run today
                // sets the start one calendar month back and the end to today.
                base.myPage.Controls.SetString("txtTime", "Text", DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"));
                base.myPage.Controls.SetString("txtTime_E", "Text", DateTime.Now.ToString("yyyy-MM-dd"));
            }
            catch (Exception ex)
            {
            }
        }

        public void UnLoadPage()
        {
        }

        public ObservableCollection<MarketingDataModel> LstDelivery
        {
            get;
            set;
        }

        /// <summary>
        /// Builds the request from text boxes only. Each call replaces the inherited request list,
        /// so it always holds exactly one HotelQueryInf.
        /// </summary>
        public void QueryLuck()
        {
            try
            {
                HotelQueryInf hotelQueryInf = new HotelQueryInf();
                hotelQueryInf.itemid = base.myPage.Controls.GetString("txtCondQueryKey", "Text");
                hotelQueryInf.ware_name = base.myPage.Controls.GetString("txtProductName", "Text");
                hotelQueryInf.printtime1 = base.myPage.Controls.GetString("txtTime", "Text");
                hotelQueryInf.printtime2 = base.myPage.Controls.GetString("txtTime_E", "Text");
                hotelQueryInf.producttime2 = base.myPage.Controls.GetString("txtTime1_E", "Text");
                hotelQueryInf.customername = base.myPage.Controls.GetString("txtCustonerName", "Text");
                hotelQueryInf.orderno = base.myPage.Controls.GetString("txtOrderNumber", "Text");
                hotelQueryInf.customerno = base.myPage.Controls.GetString("txtCustomerNumber", "Text");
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

        private ObservableCollection<MarketingDataModel> DealDt(DataTable dt, bool initAll = true)
        {
            ObservableCollection<MarketingDataModel> result;
            ObservableCollection<MarketingDataModel> result2 = result = new ObservableCollection<MarketingDataModel>();
            return result;
        }

        /// <summary>
        /// Clears the rows by assigning a new empty collection, then sets the default print dates
        /// again.
        /// </summary>
        private void hs(Task<ObservableCollection<MarketingDataModel>> t)
        {
            ObservableCollection<MarketingDataModel> lstDelivery = new ObservableCollection<MarketingDataModel>();
            this.LstDelivery = lstDelivery;
            this.Refresh();
        }
    }
}
