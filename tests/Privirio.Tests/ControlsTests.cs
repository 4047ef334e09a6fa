/*
 * Tests the trading controls: order book price picking, price step decimals, the entrust view
 * model's submit checks and quick amount, and the agreement list query. The price and view model
 * tests build their inputs directly. Only the agreement test logs in and waits for an answer, so
 * it is the only one here that depends on a session.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using PRIVIRIO.Controls.View;
using COM.Model;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.CONST;
using PRIVIRIO.Controls.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    [Collection("session")]
    public class ControlsTests
    {
        /// <summary>
        /// Builds book levels with only the price set; a price of 0 marks an empty level.
        /// </summary>
        private static List<EntrustInfo> Levels(params decimal[] prices)
        {
            var list = new List<EntrustInfo>();
            foreach (var p in prices)
                list.Add(new EntrustInfo { EntrustPrice = p });
            return list;
        }

        [Fact]
        public void PriceHelperTakesTheBookLevelElseTheHighestDefault()
        {
            // With five levels, buy reads the fourth entry (9.7) and sell reads the second (10.3).
            Assert.Equal(9.7M, PriceHelper.GetPrice(Levels(10M, 9.9M, 9.8M, 9.7M, 9.6M), EntrustType.Buy, 1M));
            Assert.Equal(10.3M, PriceHelper.GetPrice(Levels(10.4M, 10.3M, 10.2M, 10.1M, 10M), EntrustType.Sell, 1M));
            // level 4 empty: the highest default; four levels only: no level 5 to read
            Assert.Equal(9.5M, PriceHelper.GetPrice(Levels(10M, 9.9M, 9.8M, 0M, 9.6M), EntrustType.Buy, 9.2M, 9.5M));
            Assert.Equal(9.5M, PriceHelper.GetPrice(Levels(10M, 9.9M, 9.8M, 0M), EntrustType.Buy, 9.5M));
            // A null book gives 0 rather than throwing.
            Assert.Equal(0M, PriceHelper.GetPrice(null, EntrustType.Sell));
        }

        [Fact]
        public void PriceStepGivesTheDecimalsAndFormatOfPrices()
        {
            // Trailing zeros don't count: 0.010 has 2 decimals. The format is always one place
            // more than the count: 1 gives F1, 0.1 gives F2.
            Assert.Equal(2, PriceHelper.GetDecimalCount(0.010M));
            Assert.Equal(0, PriceHelper.GetDecimalCount(1M));
            Assert.Equal("F1", PriceHelper.GetDecimalFormat(1M));
            Assert.Equal("F2", PriceHelper.GetDecimalFormat(0.1M));
        }

        /// <summary>
        /// Counts real sends, so a test can tell whether the checks let an order through; it still
        /// calls the base send.
        /// </summary>
        private class Entrust : AsyncXHTYEntrustViewModel
        {
            public int Sent;
            protected override bool SendT2EntrustMsg(out string result)
            {
                Sent++;
                return base.SendT2EntrustMsg(out result);
            }
        }

        [Fact]
        public void EntrustChainChecksAccountCodeNameAndPriceInTurn()
        {
            // Each Execute stops at the first failed check, sets its message and focus flag, and
            // sends nothing.
            var vm = new Entrust();
            vm.SubmitTradeCmd.Execute(null);
            Assert.Equal("请选择账户！", vm.StrCodeError);
            Assert.True(vm.FocusAccount);

            vm.SelectAccount = new TradeAccountModel();
            vm.SubmitTradeCmd.Execute(null);
            Assert.Equal("股票代码不能为空！", vm.StrCodeError);
            Assert.True(vm.FocusCode);

            vm.StockCode = "600000";
            vm.SubmitTradeCmd.Execute(null);
            // A code with no name is refused.
            Assert.Equal("请输入正确的股票代码！", vm.StrCodeError);

            vm.StockName = "浦发银行";
            vm.SubmitTradeCmd.Execute(null);
            Assert.StartsWith("委托价格不能为0", vm.StrCodeError);
            Assert.True(vm.FocusPrice);
            Assert.Equal(0, vm.Sent);

            vm.Price = 10.5M;
            vm.SubmitTradeCmd.Execute(null);
            Assert.Equal(1, vm.Sent);
        }

        [Fact]
        public void QuickAmountTakesTheShareOfTheMaximumInWholeLots()
        {
            var vm = new Entrust { StockCode = "600000" };
            // With no price, quick amount only sets the error.
            vm.QuickAmountCmd.Execute(50);
            Assert.Equal("请输入股票价格", vm.StrCodeError);

            vm.Price = 10M;
            vm.MaxAmount = 1234;
            // 50% of 1234 is 617 and ends as 600, a multiple of 100; 100% gives 1200.
            vm.QuickAmountCmd.Execute(50);
            Assert.Equal(600, vm.Amount);
            vm.QuickAmountCmd.Execute(100);
            Assert.Equal(1200, vm.Amount);
        }

        [Fact]
        public void AgreementToSignIsListed()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
            // The callback may run on another thread, so TryTake waits up to 5000 ms for it.
            var answers = new BlockingCollection<(List<AgreeModel> List, string Mode)>();
            var manager = new AgreeManger((list, mode) => answers.Add((list, mode)));

            manager.QueryAgree();
            Assert.True(answers.TryTake(out var answer, 5000));
            Assert.Equal("Agree", answer.Mode);
            Assert.Equal("A0001", Assert.Single(answer.List).AgreeNo);
        }
    }
}
