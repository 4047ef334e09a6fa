/*
 * Masks a bound value for display by keeping its last KeepSuffixLength characters and putting
 * MaskLength asterisks in front of them. Because the mask length is fixed, the shown length does
 * not follow the input's length. Both properties are 0 until set, and conversion back always gives
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PRIVIRIO.Controls.Converter
{
    public class AccountMaskConverter :IValueConverter
    {
        public int KeepSuffixLength
        {
            get;
            set;
        }

        public int MaskLength
        {
            get;
            set;
        }
        /// <summary>
        /// 转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }

            // Text shorter than the suffix is returned as is, which also keeps Substring from
            // getting a negative start index.
            if (value.ToString().Length < KeepSuffixLength)
            {
                return value;
            }

            string valueString = value.ToString();

            // With KeepSuffixLength 4 and MaskLength 6, "6222021234" gives suffix "1234" and the
            // result "******1234".
            string suffix = valueString.Substring(valueString.Length - KeepSuffixLength);

            string mask = "";

            for (int i = 0; i < MaskLength; i++)
            {
                mask = mask + "*";
            }

            return mask + suffix;
        }

        /// <summary>
        /// 转换回来
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
