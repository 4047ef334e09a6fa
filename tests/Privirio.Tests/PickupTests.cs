/*
 * Sends what the today's-order and asset pages send through T2Func, and reads the answers by the
 * names those pages read, after a login before each test. The cancel test places a buy, reads its
 * row, cancels it with the row's account, number and code, and then reads the row again. The asset
 * test checks the funds row, whose money comes in hundredths, and the frozen part of a holding
 * after placing a sell.
 */
using System.Data;
using COM.XmlOperate;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>015's today's orders and asset pages (their view models hold WPF types: not loadable here): what they
    /// send through 001, with their arguments, and the names they read from the answer.</summary>
    [Collection("session")]
    public class PickupTests
    {
        public PickupTests()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        /// <summary>TodayOrderViewModel cancels with the row's account, order number and code, then reads the row again.</summary>
        [Fact]
        public void CancelOfATodaysOrderRowWithdrawsIt()
        {
            Assert.True(T2Func.SubmitEntrust(HostSession.SpotAccount, "600001", 5, 9.11m, "0", "", "1", out string placed), placed);
            // The order number follows the full-width colon in the success text.
            string no = placed.Substring(placed.IndexOf('：') + 1);
            DataTable orders = TodayOrders();
            DataRow row = Assert.Single(orders.Select(ExportSettingCons.OrderNo + " = '" + no + "'"));

            // The order number goes through GetColIntValue and back to text, as the page passes
            // it.
            Assert.True(T2Func.SubmitRevoke(FormatterHelper.GetColStringValue(orders, row, ExportSettingCons.AccountCode),
                FormatterHelper.GetColIntValue(orders, row, ExportSettingCons.OrderNo).ToString(), out string result,
                FormatterHelper.GetColStringValue(orders, row, ExportSettingCons.CommodityNo)), result);

            orders = TodayOrders();
            row = Assert.Single(orders.Select(ExportSettingCons.OrderNo + " = '" + no + "'"));
            // After the cancel the row shows state "6" with all 5 still undone.
            Assert.Equal(("6", 5), (FormatterHelper.GetColStringValue(orders, row, ExportSettingCons.EntrustStatus),
                FormatterHelper.GetColIntValue(orders, row, ExportSettingCons.UnDoneAmount)));
        }

        /// <summary>AssetAndHoldViewModel reads the account's funds (money in hundredths) and its holdings; a resting sell shows frozen.</summary>
        [Fact]
        public void FundsAndHoldingsComeUnderTheNamesTheAssetPageReads()
        {
            DataTable funds = Answer.Of(T2Func.QueryFunds).Table;
            DataRow fund = Assert.Single(funds.Select());
            Assert.Equal((HostSession.SpotAccount, "CNY"), (FormatterHelper.GetColStringValue(funds, fund, "TradeAccount"), FormatterHelper.GetColStringValue(funds, fund, "Currency")));
            // Money comes in hundredths, so each amount is divided by 100 before it is compared.
            decimal balance = FormatterHelper.GetColDecimalValue(funds, fund, "CurBalance") / 100M;
            // Available funds lie between 1 and the current balance, and total assets are above
            // the balance.
            Assert.InRange(FormatterHelper.GetColDecimalValue(funds, fund, "AvailableFunds") / 100M, 1m, balance);
            Assert.True(FormatterHelper.GetColDecimalValue(funds, fund, "TotalAsset") / 100M > balance);

            Assert.True(T2Func.SubmitEntrust(HostSession.SpotAccount, "600001", 5, 10.99m, "0", "", "2", out string sold), sold);
            DataTable holds = Answer.Of(cb => T2Func.QueryHold("TradeType_stubtype_13|2|K", cb, 0)).Table;
            DataRow hold = Assert.Single(holds.Select("ProdCode = '600001'"));
            int frozen = FormatterHelper.GetColIntValue(holds, hold, "FreezeAmount");
            // At least the 5 just offered for sale is frozen.
            Assert.InRange(frozen, 5, 1000);
            // The current amount splits exactly into the usable and the frozen parts.
            Assert.Equal(FormatterHelper.GetColIntValue(holds, hold, "CurAmount"), FormatterHelper.GetColIntValue(holds, hold, "CanUseAmount") + frozen);
            Assert.Equal(HostSession.SpotAccount, FormatterHelper.GetColStringValue(holds, hold, "TradeAccount"));
        }

        private static DataTable TodayOrders()
        {
            return Answer.Of(cb => T2Func.QueryTodayOrder(ExportSettingCons.ENTRUSTNO, cb)).Table;
        }
    }
}
