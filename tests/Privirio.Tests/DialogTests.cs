extern alias fw;
using System.Xml.Linq;
using Alnonex.Framework.H5Common;
using COM.Model;
using COM.QuotationDataBase;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.Dialog;
using PRIVIRIO.Controls.Dialog.ViewModel;
using System.Runtime.CompilerServices;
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
        public void CacheDialogSavesTheCheckedStocksKlinesTrendAndTicks()
        {
            OprateDataBase.Instance.Folder = Path.Combine(Path.GetTempPath(), "DialogTests-cache-" + Guid.NewGuid().ToString("N"));
            // the constructor lists the market's stocks, then fills the cached list on the WPF dispatcher, which is not here
            var vm = (CacheOprateViewModel)RuntimeHelpers.GetUninitializedObject(typeof(CacheOprateViewModel));
            Assert.ThrowsAny<Exception>(() => typeof(CacheOprateViewModel).GetConstructor(Type.EmptyTypes).Invoke(vm, null));

            vm.AllStockNames.Single(s => s.Code == "600002").IsCheck = true;
            vm.SaveSelectStocks();

            System.Func<string, string, XElement> table = (db, name) =>
            {
                string file = Path.Combine(OprateDataBase.Instance.Folder, db + ".db");
                try { return XElement.Load(file).Elements("Table").SingleOrDefault(t => (string)t.Attribute("Name") == name); }
                catch (IOException) { return null; } catch (System.Xml.XmlException) { return null; }
            };
            Assert.True(SpinWait.SpinUntil(() => vm.GetKlineModelList().All(p => table("600002", "600002" + p) != null)
                && table("600002", "600002TRENDCHART") != null && table("FENBI_DEAL", "600002") != null, 10000));
            Assert.NotEmpty(table("600002", "600002" + Peroid.DAYLINE).Elements("Row"));
            Assert.NotEmpty(table("600002", "600002TRENDCHART").Elements("Row"));
            Assert.NotEmpty(table("FENBI_DEAL", "600002").Elements("Row"));
            Assert.Null(table("600001", "600001" + Peroid.DAYLINE));
            Directory.Delete(OprateDataBase.Instance.Folder, true);
        }
    }
}
