// Stand-in for the trading client's layout manager (COM.Layout.LayoutOperation): the panel and
// plug-in the terminal shows, which the parts switch by setting CurLayout.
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
    }
}
