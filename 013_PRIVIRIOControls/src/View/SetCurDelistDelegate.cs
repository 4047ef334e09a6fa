/*
 * Declares a callback type that takes one string and returns nothing, for any matching method.
 */
using COM.Model;
using TORREBEX.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using COM.Interface;
using COM.T2;
using COM.TradeCore;
using System.Windows.Threading;

namespace PRIVIRIO.Controls.View
{
    public delegate void SetCurDelistDelegate(string delistBs);
}
