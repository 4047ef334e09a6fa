// Stand-in for the framework's stock-picker models: a template (ConnectControl.Temp, under the
// view models' name COM.Model.TempLateEntity) and the market class codes (ConnectControl
// .MarketClassCode: the markets of the market-data server).
namespace ConnectControl
{
    public partial class Temp
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public enum MarketClassCode
    {
        XCSM,
        XCTM
    }
}

namespace COM.Model
{
    public partial class TempLateEntity : ConnectControl.Temp
    {
    }
}
