using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// Tick list of the order screens: the trades (LstTime) of the screen's view model; clicking a
    /// price hands it to PriceClick, the close button hides the list and raises Close.
    /// </summary>
    public partial class CtrlTimeEntrust : UserControl
    {
        public CtrlTimeEntrust()
        {
            InitializeComponent();
        }

        public event Action<EntrustParaType, decimal> PriceClick;

        public event Action Close;

        private void Price_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            decimal price;
            var tb = sender as TextBlock;
            if (PriceClick != null && tb != null && tb.Tag != null && decimal.TryParse(tb.Tag.ToString(), out price))
                PriceClick(EntrustParaType.Price, price);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            Close?.Invoke();
        }
    }
}
