using System;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using PRIVIRIO.Controls.ViewModel;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// Five-level quote of the order screens: the sell and buy levels of FivePostionViewModel;
    /// clicking a price or an amount hands it to PriceClick.
    /// </summary>
    public partial class CtrlFivePostion : UserControl
    {
        public CtrlFivePostion()
        {
            InitializeComponent();
            vm = FivePostionViewModel.GetInstance();
            if (vm.SellPostion == null)
                vm.InitFivePostion();
            DataContext = vm;
        }

        public FivePostionViewModel vm { get; private set; }

        /// <summary>Key of the style resource the control takes its look from.</summary>
        public string Theme
        {
            get { return theme; }
            set
            {
                theme = value;
                Style = TryFindResource(value) as System.Windows.Style ?? Style;
            }
        }

        private string theme;

        public event Action<EntrustParaType, decimal> PriceClick;

        /// <summary>A price click by side: a sell level's price is for 买入, a buy level's for 卖出.</summary>
        public event Action<EntrustParaType, decimal> SidePriceClick;

        private void Price_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Raise(EntrustParaType.Price, sender, e, PriceClick);
            var level = ((TextBlock)sender).DataContext as FivePostionModel;
            Raise(vm.SellPostion.Contains(level) ? EntrustParaType.买入 : EntrustParaType.卖出, sender, e, SidePriceClick);
        }

        private void Amount_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Raise(EntrustParaType.Amount, sender, e, PriceClick);
        }

        private void Raise(EntrustParaType type, object sender, MouseButtonEventArgs e, Action<EntrustParaType, decimal> click)
        {
            e.Handled = true;
            decimal value;
            var tb = sender as TextBlock;
            if (click != null && tb != null && tb.Tag != null && decimal.TryParse(tb.Tag.ToString(), out value))
                click(type, value);
        }
    }
}
