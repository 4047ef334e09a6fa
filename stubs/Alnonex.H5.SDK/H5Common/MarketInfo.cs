// Stand-in for the H5 framework's market data types (Alnonex.Framework.H5Common): market info
// with its quote types (price scale) and trading sections, server info, and the market table
// (H5CommonData) built from the markets the market-data server stand-in holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Alnonex.H5.SDK;

namespace Alnonex.Framework.H5Common
{
    public partial class MarketInfo
    {
        public string FinanceMic { get; set; }
        public string FinanceName { get; set; }
        public int MarketDate { get; set; }
        public int InitDate { get; set; }
        public int TimeZone { get; set; }
        public string TimeZoneCode { get; set; }
        public int DSTFlag { get; set; }
        public List<HQType> HQTypeGroup { get; set; }
    }

    public partial class HQType
    {
        public string HQTypeCode { get; set; }
        public string HQTypeName { get; set; }
        public string FinanceUnitName { get; set; }
        public int PXScale { get; set; }
        public int PXPrecision { get; set; }
        public int InitDate { get; set; }
        public List<TradeSection> TradeSectionGroup { get; set; }
    }

    public partial class TradeSection
    {
        public int OpenTime { get; set; }
        public int CloseTime { get; set; }
        public int OpenMin { get; set; }
        public int CloseMin { get; set; }
    }

    public partial class ServerInfo
    {
        public string SrvName { get; set; }
        public long SrvTime { get; set; }
        public List<Finance> FinanceGrp { get; set; }
    }

    public partial class Finance
    {
        public string FinanceMic { get; set; }
        public string FinanceName { get; set; }
        public int InitDate { get; set; }
        public int BusinessTime { get; set; }
        public int Time { get; set; }
    }

    public static partial class H5CommonData
    {
        /// <summary>Market number of each market code.</summary>
        public static Dictionary<string, int> MicMarketNoDic { get; } = QuoteServer.Markets.ToDictionary(m => m.Key, m => m.Value);

        /// <summary>The market code of a market or quote-type code ("XCSM.GDS" gives "XCSM").</summary>
        public static string FormatMicString(string mic)
        {
            return (mic ?? "").Split('.')[0];
        }
    }
}

namespace Alnonex.Framework.H5Common.Events
{
    public partial class ServerInitializedEvent : EventArgs
    {
        public ServerInitializedEvent(ServerInfo serverInfo)
        {
            ServerInfo = serverInfo;
        }

        public ServerInfo ServerInfo { get; private set; }
    }
}
