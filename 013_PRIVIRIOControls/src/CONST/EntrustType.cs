/*
 * Integer-backed trade direction, with Buy stored as 0 and Sell as 1.
 */
namespace PRIVIRIO.Controls.CONST
{
    /// <summary>
    /// 买卖方向
    /// </summary>
    public enum EntrustType:int
    {
        Buy = 0,
        Sell = 1,
    }
}
