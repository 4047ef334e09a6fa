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
    public class Controls2Tests
    {
        private static Stock S(string code) => Database.AllStockList.Single(s => s.StockCode == code);

        [Fact]
        public void WatchlistGroupDropsAStockAndExportsAndImportsItsCodes()
        {
            Database.OptionStockList["自选甲"] = new ObservableCollection<Stock> { S("600001"), S("600002"), S("700001") };
            var vm = new CustomSelViewModel { CurListBoxItem = "自选甲" };
            vm.DelStock(S("600001"));
            Assert.Equal(new[] { "600002", "700001" }, Database.OptionStockList["自选甲"].Select(s => s.StockCode));

            string file = Path.Combine(Path.GetTempPath(), "watchlist_" + Guid.NewGuid().ToString("N") + ".xls");
            vm.CurOptionalStockList = new ObservableCollection<Stock> { S("600001") };
            vm.Export(file, vm.GetSelStock());
            vm.CurListBoxItem = "自选乙";
            vm.BoundIn(file, 1);
            File.Delete(file);
            Assert.Equal("600001", Assert.Single(vm.CurOptionalStockList).StockCode);
            Assert.Single(Database.OptionStockList["自选乙"]);
        }

        [Fact]
        public void StockPickerListsATemplatesOrAMarketsStocks()
        {
            Database.OptionStockList["模板"] = new ObservableCollection<Stock> { S("700001") };
            var vm = new CustomSel2ViewModel();
            Assert.Contains(vm.CustomerTempList, t => t.ID == "模板");
            vm.GetStockByTemp("模板");
            Assert.Equal("700001", Assert.Single(vm.StockDataSource).StockCode);
            vm.GetStockByMarket(MarketClassCode.XCSM);
            Assert.Equal(Database.AllStockList.Where(s => s.HqTypeCode.StartsWith("XCSM")).Select(s => s.StockCode), vm.StockDataSource.Select(s => s.StockCode));
        }
    }
}
