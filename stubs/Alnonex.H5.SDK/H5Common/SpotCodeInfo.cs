// Stand-in for the H5 framework's instrument code record (Alnonex.Framework.H5Common.SpotCodeInfo):
// the code the intraday chart (013 ChartTimeCtrl) reads from a snapshot's CodeInfo.
namespace Alnonex.Framework.H5Common
{
    public partial class SpotCodeInfo
    {
        public string Code { get; set; }
    }
}
