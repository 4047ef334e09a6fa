using System;
using System.Linq;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using DB.Database;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>
    /// The analysis charts' WPF-free paths (the K-line and trend view models themselves read the
    /// application's resources when created, and the spread screen's requests are set up by its
    /// control, so they cannot run here): the history trend's points.
    /// </summary>
    [Collection("quote")]
    public class AnalyseChartTests
    {
        private static Stock Product(string code)
        {
            return Database.AllStockList.Single(s => s.ProdCode == code);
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
    }
}
