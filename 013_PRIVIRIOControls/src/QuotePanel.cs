namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Quote panel of the analysis screen: the lite quote panel (snapshot, trend and K-line,
    /// five levels, ticks) under the name that screen uses.
    /// </summary>
    public class QuotePanel : UCLiteQuotaPanel
    {
    }
}
