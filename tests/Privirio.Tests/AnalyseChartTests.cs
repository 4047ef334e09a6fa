using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>
    /// The analysis charts' WPF-free paths (the K-line and trend view models themselves read the
    /// application's resources when created, so they cannot load here): the spread screen over
    /// two products' daily history, the history trend's points, the trend's minutes and their export.
    /// </summary>
    [Collection("quote")]
    public class AnalyseChartTests
    {
        private static Stock Product(string code)
        {
            return Database.AllStockList.Single(s => s.ProdCode == code);
        }

        [Fact]
        public void ChosenProductAndASecondOneGiveTheirDailyClosesAndSpreadByDate()
        {
            var vm = new SepratePriceViewModel();
            string chosen = null;
            vm.GetQuickHisDataCompleted += code => chosen = code;
            Database.QuoteStock = Product("600001");

            vm.OnQuoteStockChanged(Database.QuoteStock);
            Assert.Equal("600001", chosen);
            Assert.NotEmpty(vm.SepratePriceCollection);

            int market = Convert.ToInt32(vm.GetMarketProductionInfo("600001").Single().Market);
            vm.SetSingStockToList(vm.DiffPriceOne, market, "600001");
            vm.SetSingStockToList(vm.DiffPriceTwo, market, "600002");
            vm.HisDay.ITag1 = market; vm.HisDay.Stamp1 = "600001";
            vm.HisDay.ITag2 = market; vm.HisDay.Stamp2 = "600002";
            vm.HisDay.Frequency = vm.TimeType; vm.HisDay.Adjustment = vm.Adjustment; vm.HisDay.End = vm.EndDate;
            vm.GetEverydayHisData();
            for (int i = 0; i < 100 && !vm.GetChartCurveDataCompleted; i++)
                Thread.Sleep(50);

            Assert.True(vm.GetChartCurveDataCompleted);
            var one = vm.DiffPriceOne.QuotationList;
            var two = vm.DiffPriceTwo.QuotationList.ToDictionary(q => q.Date);
            var bars = QuoteService.GetKline("600001", "XCSM", Peroid.day, Kmode.direct, SepratePriceViewModel.HisDayCount, SearchDirection.BACK).kList;
            // the last bar is today's, which moves with every price push
            Assert.Equal(bars.Select(k => k.date), one.Select(q => q.Date));
            Assert.Equal(bars.Take(bars.Count - 1).Select(k => k.closePx), one.Take(one.Count - 1).Select(q => q.Close));
            Assert.All(one, q => Assert.Equal(q.Close - two[q.Date].Close, q.Diff));
        }

        [Fact]
        public void HistoryTrendOfADayIsThatDaysMinutesAgainstThePriorDaysClose()
        {
            var days = QuoteService.GetKline("600001", "XCSM", Peroid.day, Kmode.direct, 5, SearchDirection.BACK).kList;
            var day = days[days.Count - 2];
            var date = DateTime.ParseExact(day.date.ToString(), "yyyyMMdd", null);

            var points = PRIVIRIO.Controls.Dialog.View.HistryTrendController.Instance.GetTrendInfos(date, Product("600001"));

            var minutes = QuoteService.SyncGetTrend("XCSM", "600001", (uint)day.date, 0, 0, false);
            Assert.NotEmpty(points);
            Assert.Equal(minutes.Select(t => t.hqPx), points.Select(p => p.CurrentPrice));
            Assert.All(points, p => Assert.Equal(days[days.Count - 3].closePx, p.PreviousClose));
            Assert.All(points, p => Assert.Equal(date, p.Time.Date));
        }

        [Fact]
        public void TrendKeepsOnePointAMinuteAndExportsItAgainstThePreviousClose()
        {
            var day = QuoteService.SyncGetTrend("XCSM", "600001", 0, 0, 0, false);
            Assert.NotEmpty(day);
            Assert.Equal(day.Count, day.Concat(day).Distinct(new TrendComparer()).Count());

            var export = new TrendExportObject();
            export.CalculateTimeLineIndices(day.Select(t => new TrendInfo { date = t.tradeDate, close = t.hqPx, AvgPrice = t.avgPx, volume = t.businessAmount }).ToList());
            var rows = export.Rows(1000);
            Assert.Equal(day.Count, rows.Count);
            Assert.Equal((day[0].hqPx - 10m).ToString(), rows[0].Split(',').Last());
        }
    }
}
