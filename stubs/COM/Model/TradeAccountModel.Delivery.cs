// TradeAccountModel member 016's delivery view model reads: the holder (trading account) it delivers for.
namespace COM.Model
{
    public partial class TradeAccountModel
    {
        public string StockHolderID { get; set; }
    }
}
