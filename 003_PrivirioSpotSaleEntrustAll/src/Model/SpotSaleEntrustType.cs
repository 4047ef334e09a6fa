namespace Privirio.SpotSale.EntrustAll.Model
{
    /// <summary>
    /// Values are distinct powers of two, so categories combine bitwise.
    /// </summary>
    public enum SpotSaleEntrustType
    {
        Buy = 1,     //买入

        Sell = 2,    //卖出

        Apply = 4,   //申赎

        Finance = 8,  //融资融券
    }
}
