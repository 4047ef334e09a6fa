// Stand-in members that the spot financing page (003 FinanceViewModel) reads on the framework's
// models: the lower-case quote fields of the product record (COM.Model.Stock, texts as the
// financing centre sends them, filled from a market-data snapshot or a goods row), the
// financing-centre account key of a trading account, the database's settings and the
// self-update page interface (SpotData's are in Alnonex.H5.SDK/H5Common/SpotData.Fin.cs).
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Alnonex.Framework.H5Common;

namespace COM.Model
{
    public partial class TradeAccountModel
    {
        /// <summary>营业部号 (资金账号前缀, 此处为空)</summary>
        public string branch_no { get; set; } = "";

        /// <summary>资金账号</summary>
        public string capital_account { get; set; }
    }

    /// <summary>分时序列的一点</summary>
    public class DataSeris
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public partial class Stock
    {
        public string prodCode { get; set; }
        public string marketId { get; set; }
        public string name { get; set; }
        public string last { get; set; } = "0";
        public string basePri { get; set; } = "0";
        public string sale1 { get; set; } = "0";
        public string bid1 { get; set; } = "0";
        public string bid2 { get; set; } = "0";
        public string bid3 { get; set; } = "0";
        public string bid4 { get; set; } = "0";
        public string bid5 { get; set; } = "0";
        public string ask1 { get; set; } = "0";
        public string ask2 { get; set; } = "0";
        public string ask3 { get; set; } = "0";
        public string ask4 { get; set; } = "0";
        public string ask5 { get; set; } = "0";
        public string priceUp { get; set; } = "0";
        public string priceDown { get; set; } = "0";
        public string priceStep { get; set; } = "0";
        public string stepPrice { get; set; } = "0";
        public string erLockLimit { get; set; } = "0";
        public string erelimit { get; set; } = "0";
        public string maxPriceMarginLine { get; set; } = "0";
        public string settlePrice { get; set; } = "0";
        public string prodDecimalLen { get; set; } = "2";
        public string numDecimalLen { get; set; } = "0";
        public string erMultiplier { get; set; } = "1";
        public string delayRate { get; set; } = "0";
        public string deliveryDay { get; set; } = "0";
        public string param3 { get; set; } = "";
        public string param4 { get; set; } = "";
        public string param8 { get; set; }
        public string followFlag { get; set; } = "0";
        public string pricePercent { get; set; }
        public string seqNo { get; set; }
        public decimal multiplier { get; set; } = 1;
        public decimal Multiplier { get; set; } = 1;
        public decimal cashDeposit { get; set; }
        public decimal dealFees { get; set; }
        public decimal serverBalance { get; set; } = decimal.MaxValue;
        public decimal PriStep { get; set; }
        public int NumStep { get; set; } = 1;
        public List<DataSeris> LstDataSeris { get; set; }

        /// <summary>委托号 (委托列表中的行)</summary>
        public string InitOrderNumber { get; set; }

        public string MarketId { get; set; }

        /// <summary>取快照的价格 (最高委托价 erelimit 为涨停价)</summary>
        public void UpdataFromSpotData(SpotData data)
        {
            prodCode = data.prodCode;
            marketId = data.marketId;
            seqNo = data.seqNo;
            param8 = data.param8;
            if (!string.IsNullOrEmpty(data.ProdName))
                name = data.ProdName;
            last = Text(data.last);
            bid1 = Text(data.buypx);
            ask1 = sale1 = Text(data.sellpx);
            if (data.uppx > 0)
            {
                priceUp = Text(data.uppx - data.last);
                erelimit = Text(data.uppx);
            }
            if (data.downpx > 0)
                priceDown = Text(data.last - data.downpx);
        }

        /// <summary>取标签品种查询的一行 (target 得到此标签与该行的字段)</summary>
        public void UpdataFromDataRow(Stock target, DataRow row)
        {
            target.prodCode = prodCode = row["g_jrzxm"].ToString();
            target.marketId = marketId = row["jrzx_market_id"].ToString();
            target.name = name = row["g_jrzxm_name"].ToString();
            target.last = last = row["last"].ToString();
            target.priceStep = priceStep = row["priceStep"].ToString();
            target.priceUp = priceUp = row["priceUp"].ToString();
            target.priceDown = priceDown = row["priceDown"].ToString();
            target.ProdCode = ProdCode ?? prodCode;
            target.ProdName = name;
        }

        private static string Text(decimal d)
        {
            return d.ToString(CultureInfo.InvariantCulture);
        }
    }
}

namespace DB.Database
{
    public partial class Database
    {
        private static readonly Database instance = new Database();
        private readonly Dictionary<string, object> settings = new Dictionary<string, object> { { "StockModule", new TORREBEX.Framework.StockModuleSet() } };

        public static Database GetDatabaseInstance()
        {
            return instance;
        }

        /// <summary>按名称取设置 (没有为 null)</summary>
        public object GetSetting(string name)
        {
            settings.TryGetValue(name, out object value);
            return value;
        }
    }
}

namespace COM.Interface
{
    /// <summary>自行更新的页面</summary>
    public partial interface IUpdateSelf
    {
    }
}
