// Stand-in for the trading-client framework's session globals (COM.Model.GlobalData) that the
// host sets at login and the parts read. Members are kept in the partial files beside this one.
namespace COM.Model
{
    public static partial class GlobalData
    {
    }
}
