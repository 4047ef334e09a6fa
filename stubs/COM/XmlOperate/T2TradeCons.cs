// Stand-in for the framework's T2 field-name constants that 016's history deals read
// (COM.XmlOperate: T2TradeCons, T2DealCons, T2ProductCons, Consts): the names the trading server
// answers under (prices and money of these names in fen), and the display-setting names of the
// query pages (FileLocationList, Section).
namespace COM.XmlOperate
{
    public static partial class T2TradeCons
    {
        public const string OppUserName = "opp_user_name";
        public const string OppUserID = "opp_user_id";
        public const string DealPrice = "deal_price_fen";
        public const string DealAmount = "business_amount";
        public const string EntrustBs = "entrust_bs";
        public const string DealBalance = "deal_balance_fen";
        public const string OppTrader = "opp_fund_account";
        public const string ContractNo = "contract_no";
        public const string Fare = "fare_fen";
        public const string DealDate = "init_date";
        public const string DealTime = "business_time";
        public const string EntrustNo = "entrust_no";
        public const string DealNo = "business_no";
        public const string MarketID = "market_id";
        public const string ExtraStr1 = "extra_str1";
        public const string ExtraStr2 = "extra_str2";
        public const string ExtraStr3 = "extra_str3";
        public const string ExtraStr4 = "extra_str4";
        public const string ExtraStr5 = "extra_str5";
    }

    public static partial class T2DealCons
    {
        public const string DealNo = "business_no";
    }

    public static partial class T2ProductCons
    {
        public const string ProdCode = "prod_code";
        public const string ProdName = "prod_name";
    }

    /// <summary>Columns of a deal read by name: the buying and the selling account.</summary>
    public static partial class Consts
    {
        public const string BuyerID = "buyer_id";
        public const string SellID = "seller_id";
    }

    /// <summary>Sections of the display settings of the query pages.</summary>
    public static partial class FileLocationList
    {
        public const string QUERYSETTING = "QUERYSETTING";
    }

    /// <summary>Keys of the query pages' export names in FileLocationList.QUERYSETTING.</summary>
    public static partial class Section
    {
        public const string QUERYHISTORYDEAL = "QUERYHISTORYDEAL";
        public const string QUERYHISTORYDEALGATHEROP = "QUERYHISTORYDEALGATHEROP";
        public const string QUERYHISTORYDEALGATHEROPDATE = "QUERYHISTORYDEALGATHEROPDATE";
    }
}
