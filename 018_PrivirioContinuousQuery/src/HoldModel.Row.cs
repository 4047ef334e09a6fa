/*
 * Builds a hold row from one response DataRow. Some columns fill two properties so that each page
 * can read its own name: prod_code fills ProdCode and prodCode, entrust_bs fills EntrustDirection
 * and tradeCode, and cost_price fills AveragePrice and AverageOpenPrice. The read-only pinyin
 * properties format these values for the buy page. The Text and Number helpers are shared with
 * AssetModel.
 */
using System;
using System.Data;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 持仓行: 由持仓应答的一行填出 (字段名见交易服务端应答), 以及汇总页的小写字段和买入页的拼音字段
    /// </summary>
    public partial class HoldModel
    {
        public HoldModel()
        {
        }

        public HoldModel(DataRow row)
        {
            MarketId = Text(row, "market_id");
            // fund_account lands in TradeAccount here, whereas AssetModel keeps it as FundAccount.
            TradeAccount = Text(row, "fund_account");
            ProdCode = prodCode = Text(row, "prod_code");
            ProdName = Text(row, "prod_name");
            EntrustDirection = tradeCode = Text(row, "entrust_bs");
            HoldAmount = Number(row, "current_amount");
            EnableAmount = Number(row, "enable_amount");
            AveragePrice = AverageOpenPrice = Number(row, "cost_price");
            IncomeBalance = Number(row, "float_value");
            LatestBalance = Number(row, "market_value");
            LockedFrozen = Number(row, "frozen_amount");
            holdsource = Text(row, "hold_source");
            LastPrice = Number(row, "last_price");
        }

        /// <summary>
        /// 现价
        /// </summary>
        public decimal LastPrice { get; set; }

        /// <summary>
        /// 现价 (买入页所读)
        /// </summary>
        public string XJ
        {
            // Invariant formatting keeps the decimal's scale and always uses a dot, e.g. 12.50m
            // gives "12.50" in any culture.
            get { return LastPrice.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// 证券代码 (买入页所读)
        /// </summary>
        public string ZQDM
        {
            get { return ProdCode; }
        }

        public string StockCode
        {
            get { return ProdCode; }
        }

        /// <summary>
        /// 可用余额 (可用数量, 买入页所读)
        /// </summary>
        public string KYYE
        {
            get { return EnableAmount.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public string prodCode { get; set; }

        public string tradeCode { get; set; }

        public string dealType { get; set; }

        public string holdsource { get; set; }

        internal static string Text(DataRow row, string column)
        {
            // A missing column gives an empty string, and a DBNull value also becomes empty
            // through Convert.ToString.
            return row.Table.Columns.Contains(column) ? Convert.ToString(row[column]) : string.Empty;
        }

        internal static decimal Number(DataRow row, string column)
        {
            decimal d;
            // Parses with the current culture. Empty or non-numeric text such as "--" gives 0, so
            // 0 can mean either a real zero or no value.
            return decimal.TryParse(Text(row, column), out d) ? d : 0m;
        }
    }
}
