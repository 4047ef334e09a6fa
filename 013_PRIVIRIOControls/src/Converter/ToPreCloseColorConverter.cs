/*
 * Multi-value converter whose result depends only on the parameter, because the bound values are
 * never read. Both "Background" and "Foreground" return ColorConverter.Increased, and a missing,
 * non-string or other parameter returns DependencyProperty.UnsetValue, which makes the binding
 * fall back.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace PRIVIRIO.Controls.Converter
{
    public class ToPreCloseColorConverter : IMultiValueConverter
    {
         

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string strSwitch = parameter as string;
                if (strSwitch == null)
                    return System.Windows.DependencyProperty.UnsetValue;
                switch (strSwitch)
                {
                    // Matching is exact and case-sensitive, so "background" falls to the default
                    // branch.
                    case "Background":
                        return ColorConverter.Increased;
                    case "Foreground":
                        return ColorConverter.Increased;

                    default:
                        break;

                }
                return System.Windows.DependencyProperty.UnsetValue;
            }
            catch (System.Exception ex)
            {
                           
                   // Any exception thrown here is swallowed and reported as UnsetValue.
                   return System.Windows.DependencyProperty.UnsetValue;
              
               
            }                    
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #region IMultiValueConverter 成员

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
