/*
 * Shows a stock's bars in a paged window. The constructor stores the stock, period and bars, sets
 * 50 rows per page, fills the grid with the current page, and titles the window with the product
 * code plus a period label. AppointedChanged refills the grid when the pager's page index changes.
 * getKentityDataList walks the bar list, skips rows before the requested page, and turns each row
 * on the page into a KentityData whose date text is formatted by period.
 */
namespace PRIVIRIO.Controls
{
    using COM.Model;
    using Alnonex.Framework.H5Common;
    using TORREBEX.WPF.Controls;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public partial class KLineDataPanel : HsWindow
    {
        private Stock ss_stock;
        private Alnonex.Framework.H5Common.Peroid ss_peroid;
        private List<Kentity> ls_Kentity = new List<Kentity>();

        public KLineDataPanel(Stock stock, Alnonex.Framework.H5Common.Peroid curperoid,List<Kentity> kentityList)
        {
            this.InitializeComponent();
            this.ss_stock = stock;
            this.ss_peroid = curperoid;
            this.ls_Kentity = kentityList;
            this.ListPagination.PageSize = 50;
            // An empty list leaves RecordCount and ItemsSource unset, so the grid stays empty.
            if (this.ls_Kentity.Count > 0)
            {
                this.ListPagination.RecordCount = this.ls_Kentity.Count;
                // The pager's index must count from 1: page 1 skips nothing, while page 0 would
                // give an empty page.
                this.kLineDataList.ItemsSource = this.getKentityDataList((int)this.ListPagination.PageSize, this.ListPagination.CurrentPageIndex, this.ls_Kentity);
            }
            string str = "";
            // Periods ONE to FIVE share the minute-data label; SIX to NINE map to the daily,
            // weekly, monthly and quarterly labels, and any other value falls back to the daily
            // label.
            switch (curperoid)
            {
                case Alnonex.Framework.H5Common.Peroid.ONE:
                    str = "分钟数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.TWO:
                    str = "分钟数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.THREE:
                    str = "分钟数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.FOUR:
                    str = "分钟数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.FIVE:
                    str = "分钟数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.SIX:
                    str = "日线数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.SEVEN:
                    str = "周线数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.EIGHT:
                    str = "月线数据";
                    break;
                case Alnonex.Framework.H5Common.Peroid.NINE:
                    str = "季线数据";
                    break;
                default:
                    str = "日线数据";
                    break;
            }
            base.Title = this.ss_stock.ProdCode + str;
        }

        /// <summary>
        /// Rebuilds the grid for the newly selected page from the same stored list.
        /// </summary>
        private void AppointedChanged(DependencyObject sender, PageIndexChangedEventArgs e)
        {
            if (this.ls_Kentity.Count > 0)
            {
                this.ListPagination.RecordCount = this.ls_Kentity.Count;
                this.kLineDataList.ItemsSource = this.getKentityDataList((int)this.ListPagination.PageSize, this.ListPagination.CurrentPageIndex, this.ls_Kentity);
            }
        }

        /// <summary>
        /// Returns the slice of rows for a page numbered from 1. For example, size 50 and page 3
        /// keep list indexes 100 to 149, and a page past the end yields an empty list.
        /// </summary>
        private List<KentityData> getKentityDataList(int size, int page, List<Kentity> kentityList)
        {
            List<KentityData> list = new List<KentityData>();
            if (kentityList.Count > 0)
            {
                this.ListPagination.RecordCount = kentityList.Count;
                KentityData item = null;
                int num = 0;
                foreach (Kentity entity in kentityList)
                {
                    // Items before the page start only advance the counter.
                    if (num < (size * (page - 1)))
                    {
                        num++;
                        continue;
                    }
                    // Stops the walk once the page is full, so later items are never visited.
                    if (num >= (size * page))
                    {
                        break;
                    }
                    item = new KentityData();
                    // A period outside ONE to NINE leaves dateTime null.
                    switch (this.ss_peroid)
                    {
                        case Alnonex.Framework.H5Common.Peroid.ONE:
                        case Alnonex.Framework.H5Common.Peroid.TWO:
                        case Alnonex.Framework.H5Common.Peroid.THREE:
                        case Alnonex.Framework.H5Common.Peroid.FOUR:
                        case Alnonex.Framework.H5Common.Peroid.FIVE:
                            {
                                // date is read as a yyyyMMdd number and minTime as an HHmm number;
                                // minTime 935 adds 9 hours and 35 minutes. A date that does not
                                // match throws FormatException, and the text uses the current
                                // culture.
                                DateTime time = DateTime.ParseExact(entity.date.ToString(), "yyyyMMdd", null);
                                time = time.AddHours((double)(entity.minTime / 100));
                                time = time.AddMinutes((double)(entity.minTime % 100));
                                item.dateTime = time.ToString();
                                break;
                            }
                        case Alnonex.Framework.H5Common.Peroid.SIX:
                        case Alnonex.Framework.H5Common.Peroid.SEVEN:
                        case Alnonex.Framework.H5Common.Peroid.EIGHT:
                        case Alnonex.Framework.H5Common.Peroid.NINE:
                            {
                                DateTime time2 = DateTime.ParseExact(entity.date.ToString(), "yyyyMMdd", null);
                                item.dateTime = time2.ToShortDateString();
                                break;
                            }
                    }
                    // The remaining price and volume fields are copied unchanged.
                    item.openPx = entity.openPx;
                    item.highPx = entity.highPx;
                    item.lowPx = entity.lowPx;
                    item.closePx = entity.closePx;
                    item.businessAmount = entity.businessAmount;
                    item.businessBalance = entity.businessBalance;
                    item.priceChangeRate = entity.priceChangeRate;
                    item.priceChange = entity.priceChange;
                    list.Add(item);
                    num++;
                }
            }
            return list;
        }
    }
}
