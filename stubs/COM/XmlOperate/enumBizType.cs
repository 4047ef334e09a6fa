// Stand-in for the framework's business-area keys (COM.XmlOperate.enumBizType) that pick the
// display-text set; the members the spot-sale query pages (015, 016) name.
namespace COM.XmlOperate
{
    public enum enumBizType
    {
        query,
        TradeQuery,
        TradeType,
        TodayOrderSend,
        HangSP,
        EnumDealSource,
        EnumOpearteType,
        资金查询,
        业务套餐,
        tip,
        error,
        Hang,
        Spot,
        Sell,
        Entrust,
        T2,
        pickup,
        SpotSale,
        spotsale,
        SpotSale_Hang,
        SpotSale_Delist,
        叫买,
        XML,
        ALL,
        BUY,
        SELL
    }
}
