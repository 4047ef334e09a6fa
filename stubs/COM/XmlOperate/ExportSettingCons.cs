// Stand-in for the framework's field and settings names of the today's-order list
// (COM.XmlOperate.ExportSettingCons, FieldNameConstants, IniFileSection) as 015 reads them; the
// trading stand-in answers under the field names (aliases on 330009), DisplaySetting.ini holds
// the confirm and result texts under the section and key names.
namespace COM.XmlOperate
{
    public static partial class ExportSettingCons
    {
        public const string ENTRUSTNO = "ENTRUSTNO";
        public const string EntrustTime = "EntrustTime";
        public const string CommodityNo = "CommodityNo";
        public const string CommodityName = "CommodityName";
        public const string EntrustPrice = "EntrustPrice";
        public const string EntrustBS = "EntrustBS";
        public const string EntrustWay = "EntrustWay";
        public const string AccountCode = "AccountCode";
        public const string EntrustStatus = "EntrustStatus";
        public const string OrderNo = "OrderNo";
        public const string EntrustAmount = "EntrustAmount";
        public const string DealAmount = "DealAmount";
        public const string UnDoneAmount = "UnDoneAmount";
        public const string MarketCode = "MarketCode";
        public const string CommodityOrderNo = "CommodityOrderNo";
        public const string CS_FILD1 = "CS_FILD1";
        public const string CS_FILD2 = "CS_FILD2";
        public const string CS_FILD3 = "CS_FILD3";
        public const string CS_FILD4 = "CS_FILD4";
        public const string CS_FILD5 = "CS_FILD5";
    }

    public static partial class FieldNameConstants
    {
        public const string MSG_CONFIRM_NEATEN1 = "MSG_CONFIRM_NEATEN1";
        public const string MSG_CONFIRM_NEATEN2 = "MSG_CONFIRM_NEATEN2";
        public const string MSG_CONFIRM_NEATEN3 = "MSG_CONFIRM_NEATEN3";
        public const string MSG_CONFIRM_NEATEN4 = "MSG_CONFIRM_NEATEN4";
        public const string MSG_CONFIRM_REVIKE5 = "MSG_CONFIRM_REVIKE5";
        public const string MSG_RES_REVIKE1 = "MSG_RES_REVIKE1";
        public const string MSG_RES_REVIKE2 = "MSG_RES_REVIKE2";
        public const string MSG_RES_REVIKE3 = "MSG_RES_REVIKE3";
        public const string MSG_RES_REVIKE4 = "MSG_RES_REVIKE4";
    }

    public static partial class IniFileSection
    {
        public const string TYPE_NEATEN_CONFIRMMSG = "TYPE_NEATEN_CONFIRMMSG";
        public const string TYPE_REVIKE_CONFIRMMSG = "TYPE_REVIKE_CONFIRMMSG";
    }
}
