/*
 * Adds an attached boolean property for ComboBox that lets number keys pick items by index. When
 * the value turns true on a read-only ComboBox, a shared static KeyDown handler is attached; when
 * it turns false, the handler is removed. The handler asks PriceHelper.GetNumber to map the key to
 * a number and uses that number as the SelectedIndex.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Markup;
using TORREBEX.WPF.Core;
using System.Windows.Controls.Primitives;

namespace PRIVIRIO.Controls
{
    public class ComboBoxEx
    {
        // Using a DependencyProperty as the backing store for IsNumerSelect.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsNumerSelectProperty =
            DependencyProperty.RegisterAttached("IsNumerSelect", typeof(bool), typeof(ComboBoxEx), new PropertyMetadata(false, IsNumerSelectChanged));

        #region [IsNumerSelect attached property]

        public static bool GetIsNumerSelect(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsNumerSelectProperty);
        }

        public static void SetIsNumerSelect(DependencyObject obj, bool value)
        {
            obj.SetValue(IsNumerSelectProperty, value);
        }

        private static void IsNumerSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBox _Cmb = d as ComboBox;
            if (_Cmb != null)
            {
                // Editable combo boxes are skipped. The check runs only when the property value
                // changes, so IsReadOnly must already be true at that moment.
                if (!_Cmb.IsReadOnly)
                {
                    return;
                }
                if ((bool)e.NewValue)
                {
                    _Cmb.KeyDown += Cmb_KeyDown;
                }
                else
                {
                    // The handler is a static method, so this removes the same delegate that was
                    // added when the value was true.
                    _Cmb.KeyDown -= Cmb_KeyDown;
                }
            }
        }

        private static void Cmb_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox _Cmb = (ComboBox)sender;
            var num = PRIVIRIO.Controls.BizHelper.PriceHelper.GetNumber(e.Key);
            // A result of -1 or less means the key maps to no number. Any other result is used
            // directly as a zero-based index, so 2 selects the third item, and only when
            // Items.Count is at least 3.
            if (num > -1)
            {
                if (_Cmb.Items != null && _Cmb.Items.Count > num)
                {
                    _Cmb.SelectedIndex = num;
                }
            }
        } 
        #endregion
    }
}
