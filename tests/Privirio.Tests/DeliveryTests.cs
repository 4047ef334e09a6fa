/*
 * Checks pickup delivery and the history deal and order queries through the same view models and
 * request functions the pages call, after a login before every test. Ask turns a request that
 * takes a callback into its answer table through Answer.Of, so each query reads as a plain call.
 * As the calls show, the history queries take a start and end date, a code, a side, the callback,
 * a page size and an optional offset. The assertions read fields through the same constants and
 * FormatterHelper readers the pages use.
 */
using System.Data;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.Trade.Query.ViewModelDelivery;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Pickup (016/019 delivery) and 016's history deals and orders, through the request layers the view
    /// models call, against the trading server stand-in.</summary>
    [Collection("session")]
    public class DeliveryTests
    {
        public DeliveryTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void PickupWithCodeAmountAndAddressShowsInTheDeliveryRecords()
        {
            // Memo tags the record so it can be found among the others, and Phone and Address fill
            // the remaining pickup fields.
            var vm = new DeliveryRTViewModel { Code = "600001", Amount = 10, Phone = "13800000000", Address = "上海市浦东新区1号", Memo = "pickup-test" };
            Assert.True(vm.Submit(out string result), result);

            // The delivery record answer carries its rows packed as bytes in the first row's items
            // column, which T2Operate.GetDtFromByteArray unpacks.
            DataTable records = T2Operate.GetDtFromByteArray((byte[])Ask(cb => Privirio.Trade.HangT2.T2Func.QueryDeliveryRecord(cb)).Rows[0]["items"]);
            DataRow record = Assert.Single(records.Select("Remark = 'pickup-test'"));
            Assert.Equal("600001", record["StockCode"]);
            Assert.Equal(10m, record["Amount"]);
            Assert.Equal("上海市浦东新区1号", record["ReceiveAddress"]);
            // The record is kept under the spot account that the login set.
            Assert.Equal(Privirio.SpotSale.Main.HostSession.SpotAccount, record["fund_account"]);
        }

        [Fact]
        public void PickupIsRefusedWithoutAddressOrBeyondTheHolding()
        {
            var vm = new DeliveryRTViewModel { Code = "600001", Amount = 10 };
            // Without an address the submit is refused, and the text names the address.
            Assert.False(vm.Submit(out string result));
            Assert.Contains("地址", result);

            // With pick way 1 and still no address, the oversized amount reaches the holding check
            // instead.
            vm.PickWayIndex = 1;
            vm.Amount = 1000000;
            Assert.False(vm.Submit(out result));
            Assert.Contains("可用持仓不足", result);
        }

        [Fact]
        public void HistoryDealsAreKeptByDatesCodeAndSideUnderTheNamesTheQueryPageReads()
        {
            // Side "1" for code 600001 over the month gives one deal, 90002; a price of 950 and a
            // balance of 950000 mean 1000 units.
            DataTable deals = Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600001", "1", cb, 10));
            DataRow deal = Assert.Single(deals.Select(T2DealCons.DealNo + " = '90002'"));
            Assert.Equal(950m, FormatterHelper.GetColDecimalValue(deals, deal, T2TradeCons.DealPrice));
            Assert.Equal(950000m, FormatterHelper.GetColDecimalValue(deals, deal, T2TradeCons.DealBalance));
            // The counterparty's account comes under Consts.SellID.
            Assert.Equal("100002", deal[Consts.SellID].ToString());

            // The other side, another code, or a range that starts after the deal each give no
            // rows, so every filter narrows the answer.
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600001", "2", cb, 10)).Rows);
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600002", "", cb, 10)).Rows);
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240103", "20240131", "600001", "", cb, 10)).Rows);
            // the next page (GetMore's offset) starts after the one deal
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600001", "1", cb, 10, 1)).Rows);
        }

        /// <summary>016's history orders (HistoryOrderViewModel holds WPF types) of a month, under the names the page reads, the price in hundredths.</summary>
        [Fact]
        public void HistoryOrdersComeUnderTheNamesTheOrderPageReads()
        {
            // An empty code and side apply no filter, and the month holds exactly one order.
            DataTable orders = Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryOrder("20240101", "20240131", "", "", cb, 10));
            DataRow order = Assert.Single(orders.Select());
            System.Func<string, string> text = col => FormatterHelper.GetColStringValue(orders, order, col);
            Assert.Equal(("90001", "600001", "20240102", "1", "8"), (text(T2FieldName.ResultFieldID), text(T2FieldName.InstrumentID),
                text(T2FieldName.ESTOREDATE), text(T2FieldName.BSType), text(T2FieldName.ESTORESTATUS)));
            // The total and order quantities are both 1000.
            Assert.Equal((950m, 1000, 1000), (FormatterHelper.GetColDecimalValue(orders, order, T2FieldName.ESTOREPRICE),
                FormatterHelper.GetColIntValue(orders, order, T2FieldName.ESTORETOTALQUANTITY, 1), FormatterHelper.GetColIntValue(orders, order, T2FieldName.ORDERQUANTITY)));
            // Offset 1 skips past the single order, so the second page is empty.
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryOrder("20240101", "20240131", "", "", cb, 10, 1)).Rows);
        }

        private static DataTable Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            return Answer.Of(send).Table;
        }
    }
}
