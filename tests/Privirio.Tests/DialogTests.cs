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
    [Collection("quote")]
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
