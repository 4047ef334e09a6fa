// Snapshot (Alnonex.Framework.H5Common.SpotData, see SpotData.cs) under the names the order
// screens' five-level view (013 FivePostionViewModel) and the intraday chart (ChartTimeCtrl) read:
// the same quote, not a copy.
using System.Collections.Generic;
using System.Linq;
using COM.DataAccess.WebTQuote;
using COM.Enumerate;

namespace Alnonex.Framework.H5Common
{
    public partial class SpotData
    {
        public ProductType ProductType { get; set; }
        public string ProductCode { get { return ProdCode; } set { ProdCode = value; } }
        /// <summary>Reference price of the change: the previous close.</summary>
        public decimal RefPrice { get { return preClose; } set { preClose = value; } }
        public decimal LastPrice { get { return last; } set { last = value; } }
        /// <summary>Current price, the last trade's.</summary>
        public decimal Price { get { return last; } set { last = value; } }
        public decimal FilledAmount { get { return vol; } set { vol = (long)value; } }
        public decimal MinLot { get { return sharesPerHand; } set { sharesPerHand = (int)value; } }
        /// <summary>Bid levels, best first.</summary>
        public List<RankInfo> BuyPrice { get { return Levels(bidInfos); } }
        /// <summary>Offer levels, best first.</summary>
        public List<RankInfo> SellPrice { get { return Levels(offerInfos); } }

        /// <summary>Names of the intraday chart (013 ChartTimeCtrl).</summary>
        public SpotCodeInfo CodeInfo { get { return new SpotCodeInfo { Code = ProdCode }; } }
        /// <summary>Time of the quote as text; empty means now.</summary>
        public string Sjhm { get; set; }
        public decimal UpLimit { get { return uppx; } set { uppx = value; } }
        public decimal DownLimit { get { return downpx; } set { downpx = value; } }
        public decimal ClearAvgPrice { get { return wavg; } set { wavg = value; } }
        public decimal AvgPrice { get { return wavg; } set { wavg = value; } }

        private static List<RankInfo> Levels(List<BidOfferInfo> infos)
        {
            return infos == null ? null : infos.Select(i => new RankInfo { Price = i.Price, TotalLots = i.Amount }).ToList();
        }
    }

    public partial class SpotCodeInfo
    {
        public string Code { get; set; }
    }
}
