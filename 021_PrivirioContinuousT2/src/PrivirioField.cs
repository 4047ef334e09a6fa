/*
 * String names for query request and answer fields, shared as dictionary keys and column names so
 * every caller uses one spelling.
 */
namespace Privirio.Continuous.T2
{
	/// <summary>
	/// 查询请求与应答的字段名 (ESB 查询: 流水, 业务代码 = 功能号, 市场, 代码, 日期; 应答的资产行与成交列)
	/// </summary>
	public static class PrivirioField
	{
		/// <summary>
		/// These are const, so their values are compiled into every caller; changing a value
		/// requires rebuilding the code that uses it.
		/// </summary>
		public const string JYLS = "jyls";
		public const string YW_CODE = "yw_code";
		public const string JYS = "jys";
		public const string ZQDM = "zqdm";
		public const string CRQ = "crq";
		public const string YSR = "ysr";
		public const string ItemList = "itemlist";
		public const string CmccCode_ID = "cmcccode_id";

		/// <summary>
		/// The Sp and Of groups share the same suffixes under different prefixes, and each value
		/// equals its constant's name except sploantype, whose name is already lower case.
		/// </summary>
		public const string sploantype = "sploantype";
		public const string SpBalanceOfTustees = "SpBalanceOfTustees";
		public const string SpShareNet = "SpShareNet";
		public const string SpUnitNatAssetValue = "SpUnitNatAssetValue";
		public const string SpTotalNetAssetValue = "SpTotalNetAssetValue";
		public const string SpShareNetAm = "SpShareNetAm";
		public const string SpTotalNetAssetValueAm = "SpTotalNetAssetValueAm";
		public const string OfBalanceOfTustees = "OfBalanceOfTustees";
		public const string OfShareNet = "OfShareNet";
		public const string OfUnitNatAssetValue = "OfUnitNatAssetValue";
		public const string OfTotalNetAssetValue = "OfTotalNetAssetValue";
		public const string OfShareNetAm = "OfShareNetAm";
		public const string OfTotalNetAssetValueAm = "OfTotalNetAssetValueAm";
		/// <summary>
		/// ofBalanceOfTustees differs from OfBalanceOfTustees only in the case of its first letter,
		/// so in a case-sensitive dictionary a value stored under one is not found with the other.
		/// </summary>
		public const string ofBalanceOfTustees = "ofBalanceOfTustees";
		public const string RowKey = "row";

		/// <summary>
		/// Column1 to Column17 are positional column names; each value equals its constant's name.
		/// </summary>
		public const string Column1 = "Column1";
		public const string Column2 = "Column2";
		public const string Column3 = "Column3";
		public const string Column4 = "Column4";
		public const string Column5 = "Column5";
		public const string Column6 = "Column6";
		public const string Column7 = "Column7";
		public const string Column8 = "Column8";
		public const string Column9 = "Column9";
		public const string Column10 = "Column10";
		public const string Column11 = "Column11";
		public const string Column12 = "Column12";
		public const string Column13 = "Column13";
		public const string Column14 = "Column14";
		public const string Column15 = "Column15";
		public const string Column16 = "Column16";
		public const string Column17 = "Column17";
	}
}
