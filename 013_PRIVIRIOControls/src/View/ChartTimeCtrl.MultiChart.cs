namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// The members the analysis multi-chart view (014 MulteChartControl) calls: the product
    /// shown, its place in the layout, and reloading the trend.
    /// </summary>
    public partial class ChartTimeCtrl
    {
        /// <summary>The product whose trend is shown.</summary>
        public COM.Model.Stock Stock { get { return CurStock; } }

        /// <summary>Place of the chart in the layout.</summary>
        public int Index { get; set; }

        /// <summary>Shows the trend of the product, or of the quoted product when none is given.</summary>
        public void ChangeStock(COM.Model.Stock stock)
        {
            UpdateStockChart(stock ?? Tools.CommFunctions.GetCurSelectQuoteStock());
        }

        /// <summary>The quote server is ready: loads the quoted product.</summary>
        public void QuoteInited()
        {
            UpdateStocks();
        }

        /// <summary>Loads the trend of the quoted product (Database.QuoteStock).</summary>
        public void UpdateStocks()
        {
            ChangeStock(null);
        }
    }
}
