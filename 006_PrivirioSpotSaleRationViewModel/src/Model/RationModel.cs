namespace Privirio.SpotSale.Ration.Model
{
    /// <summary>
    /// 配售 (一个股东账号可认购的一笔配股)
    /// </summary>
    public class RationModel
    {
        /// <summary>商品代码</summary>
        public string OtCode { get; set; }

        /// <summary>商品名称</summary>
        public string OtName { get; set; }

        /// <summary>认购价</summary>
        public decimal CurPirce { get; set; }

        /// <summary>已认购数量</summary>
        public string FillNum { get; set; }

        /// <summary>市场</summary>
        public string MarketId { get; set; }

        /// <summary>可认购数量</summary>
        public decimal RmainNum { get; set; }

        /// <summary>股东账号</summary>
        public string ShareholderAccount { get; set; }

        /// <summary>配售编号 (确认时交回)</summary>
        public string ReqReserve4 { get; set; }
    }
}
