/*
 * Shows market figures in the home-page footer. The constructor makes a HomeMarketInfoViewModel
 * the DataContext and hooks its OnDataRefresh event to CopyMarketInfoData, which merges each new
 * snapshot into the existing bound object field by field. AmountHandle turns amounts into short
 * text with 万 or 亿 units.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PRIVIRIO.Controls.View;
namespace PRIVIRIO.Controls
{
    /// <summary>
    /// HomePageFooterMarketInfo.xaml 的交互逻辑
    /// </summary>
    public partial class HomePageFooterMarketInfo : HomePageFooterItem
    {

        public HomePageFooterMarketInfo()
        {
            InitializeComponent();
            this.ViewModel = new ViewModel.HomeMarketInfoViewModel();
            this.ViewModel.OnDataRefresh += this.CopyMarketInfoData;
        }
        public ViewModel.HomeMarketInfoViewModel ViewModel
        {
            get
            {
                // Yields null if DataContext has been set to some other type.
                return this.DataContext as ViewModel.HomeMarketInfoViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        public void CopyMarketInfoData(MarketInfoData origData, MarketInfoData newData)
        {
            origData.NorthNow = newData.NorthNow;
            // NorthBuy and NorthSell are kept one-sided, and if both changed only the buy branch
            // runs. E.g. buy 0, sell 50, new buy 30 gives a total of -50+30 = -20 and sets sell to
            // 0; a later buy of 40 then gives -20+40 = 20.
            if (origData.NorthBuy != newData.NorthBuy)
            {
                if (origData.NorthBuy == 0)
                    origData.NorthTotalBuy = -origData.NorthSell;

                origData.NorthBuy = newData.NorthBuy;
                origData.NorthTotalBuy += origData.NorthBuy;
                origData.NorthSell = decimal.Zero;

            }
            else if (origData.NorthSell != newData.NorthSell)
            {
                // After a buy, the total restarts at NorthBuy: with buy 40, a new sell of 10 gives
                // 40-10 = 30.
                if (origData.NorthSell == 0)
                    origData.NorthTotalBuy = origData.NorthBuy;

                origData.NorthSell = newData.NorthSell;
                origData.NorthTotalBuy -= origData.NorthSell;
                origData.NorthBuy = decimal.Zero;
            }

            origData.NorthDateTime = newData.NorthDateTime;
            origData.HangTotal = newData.HangTotal;
            origData.GodTotal = newData.GodTotal;
            origData.AllTotal = newData.AllTotal;
        }

        public string AmountHandle(decimal orig)
        {
            string result = string.Empty;
            // Decimal.Round rounds midpoints to even by default. 123456789 becomes 1.23亿 and 56789
            // becomes 5.68万. Values under 10000 in absolute value print unchanged, and negatives
            // are scaled the same way.
            if (Math.Abs(orig) >= 100000000)
            {
                result = Decimal.Round(orig / 100000000, 2) + "亿";
            }
            else if (Math.Abs(orig) < 100000000 && Math.Abs(orig) >= 10000)
            {
                result = Decimal.Round(orig / 10000, 2) + "万";
            }
            else
            {
                result = orig.ToString();
            }
            return result;
        }

    }
}
