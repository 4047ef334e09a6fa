/*
 * Lets the fund panel read and write the balance, transferable amount and market-value change
 * under New… names. Each is a pass-through to the original property, so both names always share
 * one value.
 */
namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 资金面板读取的名称 (与 CanUseBalance / TransferableBalance / MarketValueChange 相同)
    /// </summary>
    public partial class FundInfoUpdateEventArgs
    {
        public decimal NewBalance
        {
            get { return CanUseBalance; }
            set { CanUseBalance = value; }
        }

        public decimal NewTransferable
        {
            get { return TransferableBalance; }
            set { TransferableBalance = value; }
        }

        public decimal NewMarketValueChange
        {
            get { return MarketValueChange; }
            set { MarketValueChange = value; }
        }
    }
}
