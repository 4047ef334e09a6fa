// Stand-in for the trading client's layout manager (COM.Layout.LayoutOperation): the panel and
// plug-in the terminal shows, which the parts switch by setting CurLayout, and the client settings
// and texts the continuous panel (012) reads.
using System;
using System.Collections.Generic;
using System.Windows;

namespace COM.Layout
{
    public static partial class LayoutOperation
    {
        /// <summary>Panels of the terminal a part can switch to.</summary>
        public enum PANELTYPE
        {
            QUOTE,
            QuotationDetail,
            QuotationFenBi,
            QuotationPanel,
            MID_BROKER_1
        }

        /// <summary>Size state of the trading area.</summary>
        public enum TrendState
        {
            Normal,
            Common,
            Maximize,
            Max,
            MaxOrRecoverVisual
        }

        public partial class Layout
        {
            /// <summary>Panel shown now (a PANELTYPE value).</summary>
            public int CurPanelId { get; set; }
            /// <summary>Plug-in shown in that panel.</summary>
            public int CurPluginId { get; set; }
        }

        public static Layout CurLayout { get; } = new Layout();

        // The continuous panel's (012): values the terminal's client settings hold (plug-in file
        // names, client type), the IPO client flag, the current time string and the application's
        // string resources.
        public static class ClientResource
        {
            /// <summary>The terminal's client settings by name (empty: no shared-quote plug-in, plain client).</summary>
            private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            public static object GetResourceValue(string key)
            {
                return string.IsNullOrEmpty(key) ? Values : (Values.TryGetValue(key, out object value) ? value : null);
            }

            /// <summary>File name of the plug-in DLL set under that key.</summary>
            public static string UsePluginDll(string key)
            {
                return GetResourceValue(key) as string ?? string.Empty;
            }

            public static string CurDateTimeString()
            {
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public static class ConfigOperation
        {
            /// <summary>"true" when the client is the IPO client.</summary>
            public static string GetIPOClient()
            {
                return ClientResource.GetResourceValue("IPO_CLIENT") as string ?? "false";
            }
        }

        public static class ResourceOperation
        {
            /// <summary>The application's string resource of that key; the key when there is none.</summary>
            public static string GetString(string key)
            {
                return GetString(true, key);
            }

            public static string GetString(bool orKey, string key)
            {
                return Application.Current?.TryFindResource(key) as string ?? (orKey ? key : string.Empty);
            }
        }
    }
}
