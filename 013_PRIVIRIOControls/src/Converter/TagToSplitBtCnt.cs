/*
 * Returns false when the bound text parses as an integer from 2 to 20 and true otherwise, so "5"
 * gives false while "1" or "21" give true.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace PRIVIRIO.Controls.Converter
{
    /// <summary>
    /// 用于根据文本输入判断分单的合法性 
    /// </summary>
    public class TagToSplitBtCnt : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A non-string value, null or unparsable text throws here, and the catch turns
                // that into true.
                string check = (string)value;
                int tag = int.Parse(check);
                if (tag >= 2 && tag <= 20)
                    return false;
                else
                    return true;
            }
            catch
            {
                return true;
            }       
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
