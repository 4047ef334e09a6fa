/*
 * Tells whether a VoidResult's ResultType, compared by its ToString text, equals the string passed
 * as the converter parameter. Input that is not a VoidResult gives null rather than false, and
 * conversion back always gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PRIVIRIO.Controls.Converter
{
    public class BuyArrowConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// 转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VoidResult result = value as VoidResult;
            if (result == null)
            {
                return null;
            }
            else
            {
                string type = parameter as string;
                // String == compares ordinally and is case-sensitive, and a parameter that is not
                // a string becomes null here.
                bool isEquals = (type == result.ResultType.ToString());

                return isEquals;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
