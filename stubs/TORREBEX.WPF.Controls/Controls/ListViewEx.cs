// Stand-ins for the platform's list-view helpers (TORREBEX.WPF.Controls): a grid-view column with
// a minimum width, the column settings attached to list views, and the converter that picks one
// of several values by an enum's index.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TORREBEX.WPF.Controls
{
    public partial class ListViewEx : GridViewColumn
    {
        private double minWidth;

        /// <summary>The column is never narrower than this.</summary>
        public double MinWidth
        {
            get { return minWidth; }
            set
            {
                minWidth = value;
                if (double.IsNaN(Width) || Width < value)
                    Width = value;
            }
        }
    }

    public static partial class ListViewGridViewColumnExtension
    {
        public static readonly DependencyProperty AutoFillWidthProperty = DependencyProperty.RegisterAttached(
            "AutoFillWidth", typeof(bool), typeof(ListViewGridViewColumnExtension), new PropertyMetadata(false));

        public static readonly DependencyProperty IsNoneCommandColumnProperty = DependencyProperty.RegisterAttached(
            "IsNoneCommandColumn", typeof(bool), typeof(ListViewGridViewColumnExtension), new PropertyMetadata(false));

        public static bool GetAutoFillWidth(DependencyObject obj) { return (bool)obj.GetValue(AutoFillWidthProperty); }
        public static void SetAutoFillWidth(DependencyObject obj, bool value) { obj.SetValue(AutoFillWidthProperty, value); }
        public static bool GetIsNoneCommandColumn(DependencyObject obj) { return (bool)obj.GetValue(IsNoneCommandColumnProperty); }
        public static void SetIsNoneCommandColumn(DependencyObject obj, bool value) { obj.SetValue(IsNoneCommandColumnProperty, value); }
    }

    /// <summary>Values a converter picks from, in the order of the bound enum.</summary>
    public partial class ConverterParameters
    {
        public Array ConvertType { get; set; }
    }

    /// <summary>Converts an enum (or int) value to the entry at its index in the ConverterParameters.</summary>
    public partial class BrushColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var values = (parameter as ConverterParameters)?.ConvertType;
            if (value == null || values == null)
                return DependencyProperty.UnsetValue;
            int index = System.Convert.ToInt32(value);
            return index >= 0 && index < values.Length ? values.GetValue(index) : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
