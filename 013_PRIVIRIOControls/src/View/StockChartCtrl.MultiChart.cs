using Alnonex.Framework.H5Common;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// The members the analysis multi-chart view (014 MulteChartControl) calls: its period, its
    /// place in the layout, and reloading the quoted product's K-line.
    /// </summary>
    public partial class StockChartCtrl
    {
        private Peroid peroid = Peroid.day;

        /// <summary>Several days in one chart.</summary>
        public bool IsMultDay { get; set; }

        /// <summary>Place of the chart in the layout.</summary>
        public int Index { get; set; }

        /// <summary>Sets the period and reloads the quoted product's K-line.</summary>
        public void SetPeroid(Peroid value)
        {
            peroid = value;
            UpdateStocks();
        }

        /// <summary>The quote server is ready: loads the quoted product.</summary>
        public void QuoteInited()
        {
            UpdateStocks();
        }

        /// <summary>Loads the K-line of the quoted product (Database.QuoteStock).</summary>
        public void UpdateStocks()
        {
            UpdateStockChart(peroid, Tools.CommFunctions.GetCurSelectQuoteStock(), AnalyseMultePic.SINGLE);
        }
    }
}
