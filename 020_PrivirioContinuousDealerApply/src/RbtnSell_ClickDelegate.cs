namespace Privirio.Continuous.DealerApply
{
    using System.Windows;

    /// <summary>Handler a host hands the panel for a click on its sell side.</summary>
    public delegate void RbtnSell_ClickDelegate(object sender, RoutedEventArgs e);
}
