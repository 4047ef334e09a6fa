extern alias fw;
using COM.Model;
using DB.Database;
using EntrustAll.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The pre-sale listing screens (004) against the trading server stand-in.</summary>
    [Collection("session")]
    public class HangEntrustTests
    {
        [Fact]
        public void PreSaleGoodsListIsLoadedFromTheGoodsQuery()
        {
            GlobalData.GoodInfoFind_ys = false;
            GoodsInfoViewModel_YS.GetGoodsInfoVm().RefreshCurrent();
            Assert.True(SpinWait.SpinUntil(() => GlobalData.GoodInfoFind_ys, 5000));

            GoodsInfo_ys tea = Assert.Single(GlobalData.goodInfoList_ys, g => g.GoodCode == "600001");
            Assert.Equal(0.01m, tea.StepPrice);
            Assert.Equal(11m, tea.UpPrice);
        }

        [Fact]
        public void ListingBuyTakesTheMarketsAccountAndChecksCodeAndAmount()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
            Database.CurMainMenuID = 11115;
            var vm = new HangBuyViewModel();
            // its quote-start handler runs on the WPF dispatcher, which is not here (the quote tests' login raises it)
            fw::Alnonex.Framework.H5Service.H5ServiceCaller.OnServerInfoChanged -= vm.ServerInit_Success;
            Database.CurMainMenuID = 0;
            Assert.Equal(Privirio.SpotSale.Main.HostSession.SpotAccount, vm.TradeAccount);
            Assert.StartsWith("委托方式：挂牌买入；商品代码：；", vm.GetMsg());

            // a code the loaded goods do not hold
            vm.StockCode = "600001";
            vm.SubmitTradeCmd.Execute(null);
            Assert.Equal("商品代码不存在！", vm.StrCodeError);
            Assert.True(vm.FocusCode);

            string result = null;

            vm.MaxAmount = 10;
            vm.Amount = 11;
            Assert.False(vm.CheckAmount(ref result));
            Assert.Equal("委托数量不能大于最大可委托数量[10]！", result);
            vm.Amount = 10;
            Assert.True(vm.CheckAmount(ref result));
        }
    }
}
