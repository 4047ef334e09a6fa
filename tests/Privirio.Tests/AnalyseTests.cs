/*
 * Checks the quote analysis view models against shared quote data. It covers the price-volume
 * table built from the quoted stock's ticks, how that table scales its ratios on hand-built ticks,
 * and the tick request that the tick list's view model answers by sending ticks to views
 * registered through QuoteUtil. The first test sets Database.QuoteStock, a static that the other
 * "quote" collection classes also set, so these tests run in that collection and not alongside
 * them.
 */
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.Common;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using TORREBEX.WPF.Core;
using Xunit;

namespace Privirio.Tests
{
    [Collection("quote")]
    public class AnalyseTests
    {
        [Fact]
        public void PriceVolumeTableGroupsTheQuotedStocksTicksByPrice()
        {
            // The quoted stock is set before the view model is built and filled, since the stock
            // name checked below comes from it.
            Database.QuoteStock = Database.AllStockList.Single(s => s.ProdCode == "600001");
            var vm = new SepratePriceViewModel();

            vm.InitialTransactionViewData();

            var rows = vm.SepratePriceCollection;
            Assert.Equal(Database.QuoteStock.ProdName, vm.CurrentStockName);
            Assert.NotEmpty(rows);
            // Rows come out in strictly descending price with no repeats: the distinct, sorted
            // prices equal the row prices exactly.
            Assert.Equal(rows.Select(r => r.Price).OrderByDescending(p => p).Distinct(), rows.Select(r => r.Price));
            Assert.Equal(vm.AllAmount, rows.Sum(r => r.Quantity));
            // Every ratio is at least 10, the floor that the next test shows for a price with zero
            // volume.
            Assert.All(rows, r => Assert.True(r.Ratio >= 10));
        }

        [Fact]
        public void PriceVolumeRatiosAreScaledToTheLargestVolume()
        {
            System.Func<string, string, TransactionInfo> tick = (price, quantity) => new TransactionInfo { Price = price, Quantity = quantity };
            var vm = new SepratePriceViewModel { AllTransactions = new ObservableCollection<TransactionInfo> { tick("10.20", "100"), tick("10.10", "400") } };
            // Each ratio is the price's volume as a percentage of the largest volume: 100 of 400
            // gives 25 and 400 gives 100. The higher price stays first.
            Assert.Equal(new[] { 25m, 100m }, vm.TransactionConvertToSepratePrice().Select(r => r.Ratio));

            // a top price with no volume takes the floor, not a division by zero
            vm.AllTransactions = new ObservableCollection<TransactionInfo> { tick("10.20", "0"), tick("10.10", "50") };
            Assert.Equal(new[] { 10m, 100m }, vm.TransactionConvertToSepratePrice().Select(r => r.Ratio));
        }

        /// <summary>Takes what the tick list's view model sends to the registered views.</summary>
        private class Sent : IHandle<TransactionInfo>
        {
            public readonly List<TransactionInfo> Ticks = new List<TransactionInfo>();
            public void MsgHandle(TransactionInfo value, string srcHandleID) { Ticks.Add(value); }
        }

        /// <summary>The tick list (FOneControl, a WPF control) asks its view model for the chosen stock's ticks.</summary>
        [Fact]
        public void TickRequestSendsTheStocksTicksInTimeOrder()
        {
            var sent = new Sent();
            // The handler is registered under an ID below "AnalyseTests", so the removal by parent
            // ID after the request drops it again.
            QuoteUtil.Regist(sent, "AnalyseTests.Sent");
            // The assertions follow with no wait, so the test relies on the ticks having been sent
            // before this call returns.
            new FOneViewModel().RequestTransactionInfo("600002");
            QuoteUtil.RemoveHandleByParentHandleID("AnalyseTests");

            Assert.NotEmpty(sent.Ticks);
            Assert.All(sent.Ticks, t => Assert.Equal("600002", t.InstrumentID));
            Assert.Equal(sent.Ticks.Select(t => t.BusinessTime).OrderBy(t => t), sent.Ticks.Select(t => t.BusinessTime));
        }
    }
}
