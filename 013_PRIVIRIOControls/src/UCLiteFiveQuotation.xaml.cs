/*
 * Turns mouse-downs on quote text into PriceClick notifications. Each handler reads a decimal from
 * the clicked TextBlock's Tag and raises PriceClick with EntrustParaType.Price or
 * EntrustParaType.Amount, so one subscriber receives both kinds and tells them apart by the first
 * argument.
 */
using COM.Layout;
using COM.Model;
using DB.Database;
using TORREBEX.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Interaction logic for UCLiteFiveQuotation.xaml
    /// </summary>
    public partial class UCLiteFiveQuotation : UserControl
    {
        public UCLiteFiveQuotation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Private backing delegate behind the public event, so the handlers can test it for null
        /// and invoke it directly.
        /// </summary>
        private event Action<EntrustParaType, decimal> priceClick;
        public event Action<EntrustParaType, decimal> PriceClick
        {
            add
            {
                priceClick += value;
            }
            remove
            {
                priceClick -= value;
            }
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled before the subscriber check, so the click stops bubbling even when
            // nobody listens.
            e.Handled = true;
            if (priceClick == null)
            {
                return;
            }
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                decimal price = 0m;
                // The TryParse result is ignored: a Tag that does not parse leaves price at 0, and
                // PriceClick(Price, 0) is still raised.
                decimal.TryParse(tb.Tag.ToString(), out price);
                priceClick(EntrustParaType.Price, price);
            }
        }

        private void TextBlock_Amount_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (priceClick == null)
            {
                return;
            }
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                decimal amount = 0m;
                decimal.TryParse(tb.Tag.ToString(), out amount);
                // Same parsing as the price handler; only the EntrustParaType differs.
                priceClick(EntrustParaType.Amount, amount);
            }
        }
    }
}
