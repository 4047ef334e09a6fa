using System.Linq;
using COM.Model;
using DB.Database;
using PRIVIRIO.Mkt.AnalyseStock.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    public class AnalyseTests : IClassFixture<QuoteServiceFixture>
    {
        [Fact]
        public void PriceVolumeTableGroupsTheQuotedStocksTicksByPrice()
        {
            Database.QuoteStock = new Stock { ProdCode = "600001", ProdName = "G1", HqTypeCode = "XCSM.GDS", SharesPerHand = 1 };
            var vm = new SepratePriceViewModel();

            vm.InitialTransactionViewData();

            var rows = vm.SepratePriceCollection;
            Assert.Equal("G1", vm.CurrentStockName);
            Assert.NotEmpty(rows);
            Assert.Equal(rows.Select(r => r.Price).OrderByDescending(p => p).Distinct(), rows.Select(r => r.Price));
            Assert.Equal(vm.AllAmount, rows.Sum(r => r.Quantity));
            Assert.All(rows, r => Assert.True(r.Ratio >= 10));
        }
    }
}
