// Stand-in for the trading-client framework's models (COM.Model) that the continuous-trading
// T2 layer (021) takes in its requests; members as their callers in 009/018 read and write them.
using System.Collections.Generic;

namespace COM.Model
{
    /// <summary>交割地</summary>
    public partial class DeliveryPlaceModelData
    {
        public string Content { get; set; }

        public string Value { get; set; }
    }

    /// <summary>锁定明细 (解锁时逐条上送)</summary>
    public partial class LockedDetailModel
    {
        public string LockedDetailNo { get; set; }

        public decimal Amount { get; set; }

        /// <summary>上送字段, key 为该条的序号 (如 VT400)</summary>
        public Dictionary<string, string> AddInfoDic(string key)
        {
            return new Dictionary<string, string>
            {
                { "RowKey", key },
                { "LockedDetailNo", LockedDetailNo },
                { "Amount", Amount.ToString() },
            };
        }
    }

    /// <summary>质押申请项</summary>
    public partial class SupportApplyItem
    {
        public string GoodsCode { get; set; }
        public string HoldDetailNo { get; set; }
        public decimal HoldAmount { get; set; }
        public string ReceiptNo { get; set; }
    }

    /// <summary>转让标志及转让手续费</summary>
    public partial class SwapFeeMode
    {
        public string TransMark { get; set; }

        public decimal SwapFee { get; set; }
    }
}
