extern alias fw;
using System.Xml.Linq;
using Alnonex.Framework.H5Common;
using COM.Model;
using COM.QuotationDataBase;
using PRIVIRIO.Controls.BaseClass;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.Dialog;
using Xunit;

namespace Privirio.Tests
{
    [Collection("session")]
    public class DialogTests
    {
        [Fact]
        public void GoodsDetailScalesFixedAmountsDownAndRatiosUp()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
            Database.QuoteStock = new Stock { ProdCode = "600001" };

            var detail = new StockDetailViewModel().CurStock;

            Assert.Equal("600001", detail.StockCode);
            Assert.Equal((11m, 9m), (detail.UpLimitPrice, detail.DownLimitPrice));
            Assert.Equal(2m, detail.LongDeliveryFeeFixing);
            Assert.Equal(0.1m, detail.OpenFeeRatio);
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

    [Collection("quote")]
    public class DialogCacheTests
    {
        [Fact]
        public void LocalCacheKeepsTheKlinesTheQuoteServerAnswers()
        {
            OprateDataBase.Instance.Folder = Path.Combine(Path.GetTempPath(), "DialogTests-cache");

            new KLineBase().SaveKLineData(Peroid.DAYLINE, "600001", "XCSM.GDS");

            var table = XElement.Load(Path.Combine(OprateDataBase.Instance.Folder, "600001.db")).Elements("Table")
                .Single(t => (string)t.Attribute("Name") == "600001" + Peroid.DAYLINE);
            Assert.NotEmpty(table.Elements("Row"));
            Assert.All(table.Elements("Row"), r => Assert.True(decimal.Parse((string)r.Attribute("closePx")) > 0));
        }
    }
}
