// Stand-in for the trading-client framework's program settings (COM.Model.PrivirioConfig).
// Members are kept in the partial files beside this one.
namespace COM.Model
{
    public static partial class PrivirioConfig
    {
    }
}
