// Stand-in for the framework's amount formatting (COM.T2.ConstValue.AmountHelper) of the
// intraday chart: amounts in 万/亿 and back.
using System;
using System.Globalization;

namespace COM.T2.ConstValue
{
    public static partial class AmountHelper
    {
        /// <summary>12345678 → "1234.57万", 123456789 → "1.23亿".</summary>
        public static string GetTimeAmount(object value)
        {
            decimal amount;
            if (value == null || !decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
                return string.Empty;
            if (Math.Abs(amount) >= 100000000M)
                return (amount / 100000000M).ToString("0.##", CultureInfo.InvariantCulture) + "亿";
            if (Math.Abs(amount) >= 10000M)
                return (amount / 10000M).ToString("0.##", CultureInfo.InvariantCulture) + "万";
            return amount.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>The reverse of GetTimeAmount: "1.23亿" → 123000000.</summary>
        public static double GetTimeDBLAmount(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            double unit = 1;
            if (text.EndsWith("亿")) unit = 100000000;
            else if (text.EndsWith("万")) unit = 10000;
            double amount;
            double.TryParse(text.TrimEnd('亿', '万'), NumberStyles.Any, CultureInfo.InvariantCulture, out amount);
            return amount * unit;
        }
    }
}
