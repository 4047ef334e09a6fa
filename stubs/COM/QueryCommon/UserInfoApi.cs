// Stand-in for the delivery web API 016's delivery view model calls (Privirio.Trade.Query.Common:
// UserInfoApi, GlobalAPI, result, DeliverGet, DeliverGet1): a goods' delivery unit, step and
// reserve, and the warehouses holding it, answered from the trading server stand-in's delivery
// information (function 10250057, COM.TradeCore.TradeCommand.DeliveryInfoFunc).
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using COM.TradeCore;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.Trade.Query.Common
{
    public static partial class GlobalAPI
    {
        /// <summary>用户信息接口 (交割)</summary>
        public const string NewAntnpUserInfoApi = "NewAntnpUserInfoApi";
    }

    public static partial class UserInfoApi
    {
        /// <summary>商品的交割信息</summary>
        public static result GetNewDelivery(string api, string code)
        {
            DataTable dt = Query(null, code, out string error);
            if (dt == null || dt.Rows.Count == 0)
                return new result { message = error };
            DataRow r = dt.Rows[0];
            return new result
            {
                isSuccess = true,
                model = new DeliverGet1
                {
                    commodity_id = code,
                    delivery_unit = Text(r, "delivery_unit"),
                    delta = Text(r, "delta"),
                    reserve_amount = Text(r, "reserve_amount"),
                    can_delivery = Text(r, "can_delivery"),
                }
            };
        }

        /// <summary>可交割的仓库及数量, 应答交给回调</summary>
        public static result CallbackAmount(string api, OnReceivedDataTableDelegate callback, string stockHolderId, string code)
        {
            DataTable dt = Query(stockHolderId, code, out string error);
            var msg = new HSMessage<DataTable>(TradeCommand.DeliveryInfoFunc) { RetData = dt };
            callback(msg, dt);
            return new result { isSuccess = dt != null, message = error };
        }

        private static DataTable Query(string stockHolderId, string code, out string error)
        {
            error = string.Empty;
            try
            {
                return UcfContext.T2.SyncGetDataTable(new T2ESBMessage(TradeCommand.DeliveryInfoFunc),
                    new List<string> { "fund_account", "prod_code" }, new List<object> { stockHolderId ?? string.Empty, code });
            }
            catch (T2Exception e)
            {
                error = e.ErrorInfo;
                return null;
            }
        }

        private static string Text(DataRow r, string col)
        {
            return r.Table.Columns.Contains(col) ? r[col].ToString() : string.Empty;
        }
    }

    public partial class result
    {
        public bool isSuccess { get; set; }
        public string message { get; set; }
        public object model { get; set; }
    }

    /// <summary>仓库的可交割库存</summary>
    public partial class DeliverGet
    {
        public string store_house_id1 { get; set; }
        public string store_house_name1 { get; set; }
        public string commodity_id { get; set; }
        public string stock_type { get; set; }
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        public string producer { get; set; }
        public string place_origin { get; set; }
        public string amount { get; set; }
        public string unit { get; set; }
        public string quanlity_level { get; set; }
        public string weight_memo { get; set; }
        public string price { get; set; }

        /// <summary>数量 (数值)</summary>
        public decimal amount2
        {
            get { return decimal.TryParse(amount, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : 0m; }
        }
    }

    /// <summary>商品的交割信息</summary>
    public partial class DeliverGet1
    {
        public string commodity_id { get; set; }
        public string business_flag { get; set; }
        public string open_flag { get; set; }
        public string bourse_id { get; set; }
        public string plate_id { get; set; }
        public string b_s_flag { get; set; }
        public string position_id { get; set; }
        public string delivery_unit { get; set; }
        public string delta { get; set; }
        public string reserve_amount { get; set; }
        public string can_delivery { get; set; }
    }
}
