extern alias fw;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.Dialog;
using Xunit;

namespace Privirio.Tests
{
    public class DialogTests
    {
        [Fact]
        public void GoodsDetailScalesFixedAmountsDownAndRatiosUp()
        {
            fw::H5SDK.Connection.SnapShotCaches.Instance.T2StockInfoList.Add(new T2StockInfo { StockCode = "DLG01", UpLimitPrice = 12345, OpenFeeFixing = 200, OpenFeeRatio = 0.0005m });
            Database.QuoteStock = new Stock { ProdCode = "DLG01" };

            var detail = new StockDetailViewModel().CurStock;

            Assert.Equal("DLG01", detail.StockCode);
            Assert.Equal(123.45m, detail.UpLimitPrice);
            Assert.Equal(2m, detail.OpenFeeFixing);
            Assert.Equal(0.05m, detail.OpenFeeRatio);
        }

        [Fact]
        public void OrderSettingsSavedAreReadBackFromTheSettingsFile()
        {
            XmlGrobal.OrdRansactPath = Path.Combine(Path.GetTempPath(), "DialogTests-OrdRansact.xml");
            var settings = new SysSetViewModel { IsShowNotice = true };
            settings.SaveOrdRansact();
            settings.SaveToXml();

            SysSetViewModel.isShowNotice = false;
            new SysSetViewModel();

            Assert.True(SysSetViewModel.isShowNotice);
            Assert.Contains("Contnuous_IsShowNotice", File.ReadAllText(XmlGrobal.OrdRansactPath));
        }
    }
}
