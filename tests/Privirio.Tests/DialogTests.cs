/*
 * Checks two dialog view models: the goods detail built from the quoted stock after login, and the
 * order settings saved to an XML file in the temp folder and read back. Both rely on statics:
 * Database.QuoteStock picks the goods, and SysSetViewModel.isShowNotice is filled when a new view
 * model loads the file.
 */
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.Dialog;
using PRIVIRIO.Controls.Dialog.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    [Collection("quote")]
    public class DialogTests
    {
        [Fact]
        public void GoodsDetailScalesFixedAmountsDownAndRatiosUp()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
            Database.QuoteStock = Database.AllStockList.Single(s => s.ProdCode == "600001");

            var detail = new StockDetailViewModel().CurStock;

            Assert.Equal("600001", detail.StockCode);
            Assert.Equal((11m, 9m), (detail.UpLimitPrice, detail.DownLimitPrice));
            Assert.Equal(2m, detail.LongDeliveryFeeFixing);
            Assert.Equal(0.1m, detail.OpenFeeRatio);
        }

        [Fact]
        public void OrderSettingsSavedAreReadBackFromTheSettingsFile()
        {
            // The settings path is moved to the temp folder so saving does not touch the
            // application's own file.
            XmlGrobal.OrdRansactPath = Path.Combine(Path.GetTempPath(), "DialogTests-OrdRansact.xml");
            var settings = new SysSetViewModel { IsShowNotice = true, IsAdd2HqAfterEntrustOkOfContinuous = true };
            settings.SaveOrdRansact();
            settings.SaveToXml();

            // The static is cleared first, so only reading the file can set it back to true.
            SysSetViewModel.isShowNotice = false;
            new SysSetViewModel();

            Assert.True(SysSetViewModel.isShowNotice);
            Assert.True(new SysSetViewModel().IsAdd2HqAfterEntrustOkOfContinuous);
            Assert.Contains("Contnuous_IsShowNotice", File.ReadAllText(XmlGrobal.OrdRansactPath));
        }
    }
}
