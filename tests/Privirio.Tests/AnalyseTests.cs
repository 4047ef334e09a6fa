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
            Database.QuoteStock = Database.AllStockList.Single(s => s.ProdCode == "600001");
            var vm = new SepratePriceViewModel();

            vm.InitialTransactionViewData();

            var rows = vm.SepratePriceCollection;
            Assert.Equal(Database.QuoteStock.ProdName, vm.CurrentStockName);
            Assert.NotEmpty(rows);
            Assert.Equal(rows.Select(r => r.Price).OrderByDescending(p => p).Distinct(), rows.Select(r => r.Price));
            Assert.Equal(vm.AllAmount, rows.Sum(r => r.Quantity));
            Assert.All(rows, r => Assert.True(r.Ratio >= 10));
        }
    
        /// <summary>Takes the quoted stock's key and its ticks as the tick list (FOneControl, a WPF control) does.</summary>
        private class TickList : IHandle<MarketKey>, IHandle<TransactionInfo>
        {
            public readonly FOneViewModel Vm = new FOneViewModel();
            public void MsgHandle(MarketKey value, string srcHandleID) { Vm.RequestTransactionInfo(value.InstrumentID); }
            public void MsgHandle(TransactionInfo value, string srcHandleID) { Vm.ModifyTransactionInfo(value); }
        }

        [Fact]
        public void ChoosingAStockGivesTheTickListItsTicksInTimeOrder()
        {
            var list = new TickList();
            QuoteUtil.Regist(list, "AnalyseTests.TickList");

            Database.QuoteStock = Database.AllStockList.Single(s => s.ProdCode == "600002");
            QuoteUtil.RemoveHandleByParentHandleID("AnalyseTests");

            var ticks = list.Vm.TranscationDetails;
            Assert.NotEmpty(ticks);
            Assert.All(ticks, t => Assert.Equal("600002", t.InstrumentID));
            Assert.Equal(ticks.Select(t => t.BusinessTime).OrderBy(t => t), ticks.Select(t => t.BusinessTime));
            Assert.Same(ticks.Last(), list.Vm.LastTransactionInfo);
        }
    }
}
