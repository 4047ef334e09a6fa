// Stand-in for the platform's value conversion helper (TORREBEX.Tools.DataConvert): a cell value
// (DBNull, null, text or number) as text or as a whole number (0 when it is none), or as a T
// (the default given when it is none or does not convert).
using System;

namespace TORREBEX.Tools
{
    public static class DataConvert
    {
        public static string ToString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        public static int ToInt32(object value)
        {
            decimal d;
            return decimal.TryParse(ToString(value), out d) ? (int)d : 0;
        }

        public static T ConvertTo<T>(this object value, T defaultValue)
        {
            try
            {
                return value == null || value == DBNull.Value ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
