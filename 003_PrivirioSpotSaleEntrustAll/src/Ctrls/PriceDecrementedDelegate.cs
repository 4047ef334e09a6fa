/*
 * Declares a delegate type for handlers receiving a sender and
 * NumericUpDownChangedRoutedEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using TORREBEX.WPF.Controls;
namespace Privirio.SpotSale.EntrustAll.Ctrls
{
    /// <summary>
    /// Handlers return void, so any result must come through side effects.
    /// </summary>
    public delegate void PriceDecrementedDelegate(Object sender, NumericUpDownChangedRoutedEventArgs args);
}
