// Product record (COM.Model.Stock, see Stock.H5.cs): the members the analysis K-line and trend view
// models (014) read and set.
using System;
using System.Collections.Generic;

namespace COM.Model
{
    public partial class Stock
    {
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
    }

    /// <summary>A trading day (yyyyMMdd).</summary>
    public class RelatedDate
    {
        public uint day { get; set; }
    }
}

namespace COM.Model
{
    /// <summary>The limits and previous close under the history trend window's (013) names.</summary>
    public partial class Stock
    {
        public decimal PriceLimitUp { get { return UpLimitPrice; } }
        public decimal PriceLimitDown { get { return DecLimitPrice; } }
        public decimal PreClosePrice { get { return PreclosePrice; } }
    }
}
