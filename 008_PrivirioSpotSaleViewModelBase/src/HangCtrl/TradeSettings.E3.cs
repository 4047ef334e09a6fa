namespace Privirio.Trade.HangCtrl
{
    public static partial class TradeSettings
    {
        /// <summary>委托价格类型; 其 Remarks 是下单时的委托属性 (entrust_prop), 默认限价 "0".</summary>
        public static EntrustPriceType PriceType { get; set; } = new EntrustPriceType { Name = "限价", Remarks = "0" };
    }

    /// <summary>委托价格类型: 名称与委托属性</summary>
    public class EntrustPriceType
    {
        public string Name { get; set; }

        public string Remarks { get; set; }
    }
}
