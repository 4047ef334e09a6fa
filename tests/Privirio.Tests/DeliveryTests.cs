using System.Data;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Pickup (016/019 delivery) and 016's history deals, through the request layers the view
    /// models call, against the trading server stand-in.</summary>
    [Collection("session")]
    public class DeliveryTests
    {
        public DeliveryTests()
        {
            GlobalData.Account = "100001";
            GlobalData.UserId = "u001";
        }

        [Fact]
        public void HistoryDealsAreKeptByDatesCodeAndSideUnderTheNamesTheQueryPageReads()
        {
            DataTable deals = Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600001", "1", cb, 10));
            DataRow deal = Assert.Single(deals.Select(T2DealCons.DealNo + " = '90002'"));
            Assert.Equal(950m, FormatterHelper.GetColDecimalValue(deals, deal, T2TradeCons.DealPrice));
            Assert.Equal(950000m, FormatterHelper.GetColDecimalValue(deals, deal, T2TradeCons.DealBalance));
            Assert.Equal("100002", deal[Consts.SellID].ToString());

            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600001", "2", cb, 10)).Rows);
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240101", "20240131", "600002", "", cb, 10)).Rows);
            Assert.Empty(Ask(cb => Galriro.SpotSale.T2.T2Func.QueryHistoryDeal("20240103", "20240131", "600001", "", cb, 10)).Rows);
        }

        private static DataTable Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            var answer = new TaskCompletionSource<DataTable>();
            Assert.True(send((m, t) => answer.TrySetResult(t)));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }
    }
}
