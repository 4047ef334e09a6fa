// Stand-in for the trading-client framework's models (COM.Model) that the continuous-trading
// T2 layer (021) takes in its requests.
namespace COM.Model
{
    public class DeliveryPlaceModelData
    {
    }

    public class HoldDetailModel
    {
    }

    public class LockedDetailModel
    {
    }

    public class SupportApplyItem
    {
    }

    public class SwapFeeMode
    {
    }
}
