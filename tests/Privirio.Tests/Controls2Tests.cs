using System.Collections.ObjectModel;
using COM.Model;
using ConnectControl;
using DB.Database;
using PRIVIRIO.Controls;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>In the "quote" collection: the tests there read the code list these replace for a while.</summary>
    [Collection("quote")]
    public class Controls2Tests : IDisposable
    {
        private readonly List<Stock> all = Database.AllStockList;

        public void Dispose()
        {
            Database.AllStockList = all;
        }

        private static Stock S(string code, string market) => new Stock { StockCode = code, StockName = "N" + code, HqTypeCode = market + ".GDS" };

        [Fact]
        public void WatchlistGroupDropsAStockAndExportsAndImportsItsCodes()
        {
            Database.AllStockList = new List<Stock> { S("600001", "XCSM"), S("600002", "XCSM"), S("700001", "XCTM") };
            Database.OptionStockList["自选甲"] = new ObservableCollection<Stock>(Database.AllStockList);
            var vm = new CustomSelViewModel { CurListBoxItem = "自选甲" };
            vm.DelStock(Database.AllStockList[0]);
            Assert.Equal(new[] { "600002", "700001" }, Database.OptionStockList["自选甲"].Select(s => s.StockCode));

            string file = Path.Combine(Path.GetTempPath(), "watchlist_" + Guid.NewGuid().ToString("N") + ".xls");
            vm.CurOptionalStockList = new ObservableCollection<Stock> { Database.AllStockList[0] };
            vm.Export(file, vm.GetSelStock());
            vm.CurListBoxItem = "自选乙";
            vm.BoundIn(file, 1);
            File.Delete(file);
            Assert.Equal("600001", Assert.Single(vm.CurOptionalStockList).StockCode);
            Assert.Single(Database.OptionStockList["自选乙"]);
        }

        /// <summary>The quote start at login loads the saved watchlists, the lite quote panel's (setting StrOptional) among them, with the code list's products.</summary>
        [Fact]
        public void LitePanelsSavedWatchlistIsLoadedAtTheQuoteStart()
        {
            Stock saved = Assert.Single(Database.OptionStockList[System.Configuration.ConfigurationManager.AppSettings["StrOptional"]]);
            Assert.Same(all.Single(s => s.StockCode == "600002"), saved);
        }

        [Fact]
        public void StockPickerListsATemplatesOrAMarketsStocks()
        {
            Database.AllStockList = new List<Stock> { S("600001", "XCSM"), S("700001", "XCTM") };
            Database.OptionStockList["模板"] = new ObservableCollection<Stock> { Database.AllStockList[1] };
            var vm = new CustomSel2ViewModel();
            Assert.Contains(vm.CustomerTempList, t => t.ID == "模板");
            vm.GetStockByTemp("模板");
            Assert.Equal("700001", Assert.Single(vm.StockDataSource).StockCode);
            vm.GetStockByMarket(MarketClassCode.XCSM);
            Assert.Equal("600001", Assert.Single(vm.StockDataSource).StockCode);
        }
    }
}
