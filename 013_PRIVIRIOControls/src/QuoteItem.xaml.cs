/*
 * A WPF user control that shows a quote (title, unit, tag format and a decimal price) through
 * dependency properties and raises an event with the current price when the price element is
 * clicked with the left mouse button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace PRIVIRIO.Controls
{
    public partial class QuoteItem : UserControl
    {
        public QuoteItem()
        {
            InitializeComponent();
        }

        #region 属性定义
        /// <summary>
        /// Title, Unit and TagFormat use empty metadata, so they default to null and have no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(QuoteItem), new PropertyMetadata());
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(QuoteItem), new PropertyMetadata());
        public static readonly DependencyProperty TagFormatProperty =
            DependencyProperty.Register("TagFormat", typeof(string), typeof(QuoteItem), new PropertyMetadata());
        /// <summary>
        /// The metadata sets nothing, so Price defaults to 0 and has no change callback.
        /// </summary>
        public static readonly DependencyProperty PriceProperty =
            DependencyProperty.Register("Price", typeof(decimal), typeof(QuoteItem), new UIPropertyMetadata()
            {
            });

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { this.SetValue(UnitProperty, value); }
        }

        public string TagFormat
        {
            get { return (string)GetValue(TagFormatProperty); }
            set { this.SetValue(TagFormatProperty, value); }
        }

        /// <summary>
        /// Bindings and styles set Price through the dependency property, not through this setter,
        /// so logic added here would not always run.
        /// </summary>
        public decimal Price
        {
            get { return (decimal)GetValue(PriceProperty); }
            set
            {
                this.SetValue(PriceProperty, value);
            }
        }

        /// <summary>
        /// Backing delegate for EveQuickEntrust; add and remove combine handlers onto it.
        /// </summary>
        private Action<decimal> quickEntrust;
        public event Action<decimal> EveQuickEntrust
        {
            add { quickEntrust += value; }
            remove { quickEntrust -= value; }
        }

        /// <summary>
        /// Passes Price as it is at click time, e.g. 12.5 reaches each handler as 12.5; with no
        /// subscribers the click does nothing.
        /// </summary>
        private void bd_Price_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (quickEntrust != null)
            {
                quickEntrust(this.Price);
            }
        }
        #endregion
    }
}
