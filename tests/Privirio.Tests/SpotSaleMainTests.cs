using System.Linq;
using COM.Model;
using Privirio.SpotSale.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>017's host login against the trading server stand-in.</summary>
    [Collection("session")]
    public class SpotSaleMainTests
    {
        [Fact]
        public void LoginSetsTheSessionGlobalsFromTheUsersAccounts()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
            Assert.Equal(("S100001", "200001"), (HostSession.SpotAccount, HostSession.ContinuousAccount));
            Assert.Equal(("u001", "S100001", "S100001"), (GlobalData.UserId, GlobalData.Account, GlobalData.CurrentUser.Account));
            Assert.Equal(new[] { "1", "2" }, GlobalData.LoginMarkets.Select(m => m.MarketID).OrderBy(m => m));

            Assert.False(HostSession.Login("nobody", "123456", out msg));
            Assert.Equal("用户[nobody]没有交易账户", msg);
            Assert.Equal("u001", GlobalData.UserId);
        }
    }
}
