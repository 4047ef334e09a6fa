// Stand-in for the trading client's market-of-menu setting (COM.XmlOperate.MarketBelong, listed in
// XmlGrobal.marketBelongList): which quote market a trading menu's screens follow.
using System.Collections.Generic;

namespace COM.XmlOperate
{
    public partial class MarketBelong
    {
        public int MenuId { get; set; }
        public string MarketCode { get; set; }
    }
}
