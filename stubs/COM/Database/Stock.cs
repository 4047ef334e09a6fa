// Stand-in for the trading-client framework's product record (COM.Model.Stock, kept beside
// DB.Database.Database): code, name, quote type and lot size as the market-data client (010) reads
// them, with its latest quote as the snapshot cache (SnapShotCaches) copies it in, under the names
// each part reads (StockCode is ProdCode under the order screens' name; StockMarket is the market
// code of HqTypeCode), and the financing centre's lower-case fields.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Alnonex.Framework.H5Common;

namespace COM.Model
{
    public partial class Stock
    {
        public string ProdName { get; set; }
        /// <summary>Quote type, "market.type" (XCSM.GDS).</summary>
        public string HqTypeCode { get; set; }
        public int SharesPerHand { get; set; }

        public string StockCode { get { return ProdCode; } set { ProdCode = value; } }
        public string StockName { get { return ProdName; } set { ProdName = value; } }
        /// <summary>Ticked in a stock picker.</summary>
        public bool IsSelectStock { get; set; }
        public string StockMarket { get { return (HqTypeCode ?? string.Empty).Split('.')[0]; } }

        public decimal LastPx { get; set; }
        public decimal PreclosePrice { get; set; }
        public decimal HighPx { get; set; }
        public decimal LowPx { get; set; }
        public long BusinessAmount { get; set; }
        public decimal PxChange { get; set; }
        public decimal PxChangeRate { get; set; }
        /// <summary>Time of the latest quote, HHmmssfff.</summary>
        public long Date { get; set; }

        public decimal UpLimitPrice { get; set; }
        public decimal DecLimitPrice { get; set; }
        public decimal? CostPrice { get; set; }

        // the names the intraday chart and the K-line view read
        public string Code { get { return ProdCode; } set { ProdCode = value; } }
        public string Name { get { return ProdName; } set { ProdName = value; } }
        public string ProductCode { get { return ProdCode; } set { ProdCode = value; } }
        public string ProductName { get { return ProdName; } set { ProdName = value; } }
        public string MarketNoType { get { return HqTypeCode; } set { HqTypeCode = value; } }
        public string Market { get { return StockMarket; } }
        /// <summary>Place of the product in the product list (Database.AllStockList); -1 when absent.</summary>
        public int ProdCodeIndex { get { return DB.Database.Database.AllStockList?.IndexOf(this) ?? -1; } }
        /// <summary>Change of the last price against the previous close.</summary>
        public decimal PriceNoZoom { get { return LastPx - PreclosePrice; } }
        /// <summary>Average price of the day's trend, the base the intraday chart colours against.</summary>
        public decimal PreClosePriceNoZoom { get; set; }

        /// <summary>Forgets the latest quote.</summary>
        public void Clear()
        {
            LastPx = PreclosePrice = HighPx = LowPx = PxChange = PxChangeRate = OpenPrice = 0;
            BusinessAmount = 0;
            Date = 0;
        }

        /// <summary>页面给该商品挂的数据 (如在代码框中的位置)</summary>
        public object dataModelUtilProxy { get; set; }

        public decimal? BuyOnePrice { get { return BuyOnePic; } set { BuyOnePic = value ?? 0; } }
        public decimal? SellOnePrice { get { return SellOnePic; } set { SellOnePic = value ?? 0; } }
        public decimal? CurPrice { get { return LastPx; } set { LastPx = value ?? 0; } }
        public decimal? YestClosePrice { get { return PreclosePrice; } set { PreclosePrice = value ?? 0; } }

        // the market-analysis views (014)
        public MarketID MarketType { get; set; }
        /// <summary>The product's name and code under the analysis views' names.</summary>
        public string SymbolName { get { return ProdName; } set { ProdName = value; } }
        public string SymbolCode { get { return ProdCode; } set { ProdCode = value; } }

        public string HQTypeCode { get { return HqTypeCode; } set { HqTypeCode = value; } }
        public string MarketCode { get; set; }
        /// <summary>Pinyin initials.</summary>
        public string PyjG { get; set; }
        public string ProdClass { get; set; }
        public string ProdClass1 { get; set; }
        public string AddProdName { get; set; }
        /// <summary>The product's market day (yyyyMMdd): its quote date, else today.</summary>
        public uint MarketDate
        {
            get { return Date > 0 ? (uint)Date : uint.Parse(DateTime.Today.ToString("yyyyMMdd")); }
        }
        /// <summary>Trading days of the product, for the multi-day trends.</summary>
        public List<RelatedDate> Relateddates { get; set; } = new List<RelatedDate>();
        public string Preclose { get; set; }
        public int Security_open { get; set; }

        // the limits and previous close under the history trend window's (013) names
        public decimal PriceLimitUp { get { return UpLimitPrice; } }
        public decimal PriceLimitDown { get { return DecLimitPrice; } }
        public decimal PreClosePrice { get { return PreclosePrice; } }

        // the best bid and offer of the last snapshot (SnapShotCaches.copy fills them), which the pick
        // screens (004) send at
        public decimal BuyOnePic { get; set; }
        public decimal SellOnePic { get; set; }

        // the market-data client (010)
        public string ProdCode { get; set; }

        /// <summary>Listing date, yyyyMMdd.</summary>
        public string Issue_Date { get; set; }

        public decimal OpenPrice { get; set; }

        // the footer's (013) short names: C the code, M the market (HqTypeCode), MarkerName the name
        public string C { get { return ProdCode; } set { ProdCode = value; } }
        public string M { get { return HqTypeCode; } set { HqTypeCode = value; } }
        public string MarkerName { get { return ProdName; } set { ProdName = value; } }

        // the spot financing page (003 FinanceViewModel): texts as the financing centre sends them,
        // filled from a market-data snapshot or a goods row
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

        /// <summary>Trading market of the product (the pre-sale goods list's market id; 0 when it is not listed there).</summary>
        public int MarketIndex
        {
            get
            {
                int market;
                var goods = GlobalData.goodInfoList_ys.FirstOrDefault(g => g.GoodCode == ProdCode);
                return goods != null && int.TryParse(goods.MaketId, out market) ? market : 0;
            }
        }
    }
}
