// Stand-in members of the platform's grid (TORREBEX.WPF.Controls.HsDataGrid) that the continuous
// trading queries use: the record-count caption and the grid's own scroll notice.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        public static readonly RoutedEvent HsDataGridScrollChangedEvent = RegisterScrollChanged();

        /// <summary>The grid's scroll notices are raised again as HsDataGridScrollChanged.</summary>
        private static RoutedEvent RegisterScrollChanged()
        {
            EventManager.RegisterClassHandler(typeof(HsDataGrid), ScrollViewer.ScrollChangedEvent,
                new ScrollChangedEventHandler((s, e) => ((HsDataGrid)s).RaiseEvent(new RoutedEventArgs(HsDataGridScrollChangedEvent, s))));
            return EventManager.RegisterRoutedEvent("HsDataGridScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HsDataGrid));
        }

        /// <summary>Raised when the grid's rows scroll.</summary>
        public event RoutedEventHandler HsDataGridScrollChanged
        {
            add { AddHandler(HsDataGridScrollChangedEvent, value); }
            remove { RemoveHandler(HsDataGridScrollChangedEvent, value); }
        }

        /// <summary>Caption with the grid's record count.</summary>
        public string lineCount { get; set; }
    }
}
