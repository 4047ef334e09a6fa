/*
 * Decides visibility from a list of bound decimal values by scanning them in order and stopping at
 * the first one that settles the answer.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 判断文本框可见
    /// </summary>
    public class TextVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool[] result = new bool[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // A DBNull hides the text even when a later value is nonzero: {0m, DBNull, 3m}
                    // gives Hidden, while {0m, 2m} gives Visible.
                    if (values[i] is System.DBNull)
                    {                        
                        result[i] = true;
                        return Visibility.Hidden;
                    }
                    else if ((decimal)values[i] != 0)
                    {

                        result[i] = true;
                        return Visibility.Visible;
                    }
                }
                // Reached when every value is zero or the list is empty.
                return Visibility.Hidden;
            }
            catch
            {
                // Any value that is not a boxed decimal, such as an unset value or a double, fails
                // the unboxing cast and lands here, which shows the text.
                return Visibility.Visible;
            }            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region IMultiValueConverter 成员


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
