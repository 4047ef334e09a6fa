// Program settings the market-data client (010) reads (see PrivirioConfig.cs).
using System.IO;

namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        /// <summary>The quote-server list, relative to the program folder.</summary>
        public static string H5ServerPath { get; set; } = Path.Combine("config", "H5Server.xml");
    }
}
