// Stand-in for the trading client's product switch (COM.Single.Publics, enumFactory): which
// product build runs; this program is the spot-sale one.
namespace COM.Single
{
    public enum enumFactory
    {
        SpotSale,
        DalnoMex,
    }

    public static partial class Publics
    {
        public static enumFactory Factory { get; set; } = enumFactory.SpotSale;
    }
}
