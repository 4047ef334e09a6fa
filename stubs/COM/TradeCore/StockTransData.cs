// Stand-in for the trading core's product data (COM.TradeCore.StockTransData).
namespace COM.TradeCore
{
    public partial class StockTransData
    {
    }
}
