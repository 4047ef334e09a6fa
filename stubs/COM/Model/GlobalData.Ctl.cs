// Session globals (COM.Model.GlobalData) that the shared controls (013) read and set.
using System.Collections.Generic;
using System.Windows;

namespace COM.Model
{
    public static partial class GlobalData
    {
        /// <summary>Quote-grid columns: key → display name.</summary>
        public static Dictionary<string, string> AllColumns { get; set; } = new Dictionary<string, string>();

        /// <summary>The signed-in operator, the markets of the session and this machine's addresses (set at login).</summary>
        public static Operator CurrentUser { get; set; } = new Operator();
        public static List<LoginMarket> LoginMarkets { get; set; } = new List<LoginMarket>();
        public static string IpAddress { get; set; }
        public static string MacAddress { get; set; }

        /// <summary>Working without the quote server: quote requests are skipped.</summary>
        public static bool OffLineFg { get; set; }

        /// <summary>Theme of the terminal: "Dark" or "White".</summary>
        public static string CurrentThemeStr { get; set; } = "Dark";
        /// <summary>Per-column styles of the quote grid, and their shipped defaults.</summary>
        public static string StyleSrttingPath { get; set; } = "Style/DataGridStyle/ColumnStyleSetting.xml";
        public static string DefaultSrttingPath { get; set; } = "Style/DataGridStyle/ColumnStyleSourceSetting.xml";

        private static ResourceDictionary oldColorStyleDict, oldDataGridDict;

        /// <summary>Quote-grid colours and grid lines in force (merged into the application's resources).</summary>
        public static ResourceDictionary G_OldColorStyleDict { get { return oldColorStyleDict ?? (oldColorStyleDict = new ResourceDictionary()); } }
        /// <summary>Per-column quote-grid styles in force, keyed column name + ColFontSize etc.</summary>
        public static ResourceDictionary G_OldDataGridDict { get { return oldDataGridDict ?? (oldDataGridDict = new ResourceDictionary()); } }
    }
}
