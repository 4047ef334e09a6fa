/*
 * Drives the watchlist view models over Database.AllStockList, which the quote login fills. The
 * tests cover filling a group by export and re-import, deleting a stock from it, and listing a
 * template's or a market's stocks in the picker.
 */
using System.Collections.ObjectModel;
using COM.Model;
using ConnectControl;
using DB.Database;
using PRIVIRIO.Controls;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The watchlist windows (013) over the code list the quote start fills.</summary>
    [Collection("quote")]
    public class WatchlistTests
    {
        /// <summary>
        /// Single throws if the code is missing from the list or appears more than once.
        /// </summary>
        private static Stock StockOf(string code) => Database.AllStockList.Single(s => s.StockCode == code);

        /// <summary>Fills the group through the view model: its codes exported to a file and imported into it.</summary>
        private static CustomSelViewModel Group(string name, params string[] codes)
        {
            var vm = new CustomSelViewModel { CurListBoxItem = name, CurOptionalStockList = new ObservableCollection<Stock>(codes.Select(StockOf)) };
            // A fresh GUID in the file name keeps one run's export from colliding with another's.
            string file = Path.Combine(Path.GetTempPath(), "watchlist_" + Guid.NewGuid().ToString("N") + ".xls");
            vm.Export(file, vm.GetSelStock());
            // BoundIn reads the exported file back into the group named by CurListBoxItem.
            vm.BoundIn(file, 1);
            File.Delete(file);
            return vm;
        }

        [Fact]
        public void WatchlistGroupImportsExportedCodesAndDropsAStock()
        {
            var vm = Group("自选甲", "600001", "600002", "700001");
            Assert.Equal(new[] { "600001", "600002", "700001" }, vm.CurOptionalStockList.Select(s => s.StockCode).OrderBy(c => c));
            vm.DelStock(StockOf("600001"));
            // Deleting a stock updates the stored group under its name, keeping the remaining
            // codes in order.
            Assert.Equal(new[] { "600002", "700001" }, Database.OptionStockList["自选甲"].Select(s => s.StockCode));
        }

        [Fact]
        public void StockPickerListsATemplatesOrAMarketsStocks()
        {
            Group("模板", "700001");
            var vm = new CustomSel2ViewModel();
            Assert.Contains(vm.CustomerTempList, t => t.ID == "模板");
            vm.GetStockByTemp("模板");
            Assert.Equal("700001", Assert.Single(vm.StockDataSource).StockCode);
            vm.GetStockByMarket(MarketClassCode.XCSM);
            // The market listing must equal every stock whose HqTypeCode starts with XCSM, in the
            // same order.
            Assert.Equal(Database.AllStockList.Where(s => s.HqTypeCode.StartsWith("XCSM")).Select(s => s.StockCode), vm.StockDataSource.Select(s => s.StockCode));
        }
    }
}
