// Stand-in for the platform's conversion helpers (TORREBEX.WPF.Common.GConvert): the members the
// market-analysis view models (014) call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TORREBEX.WPF.Common
{
    public static partial class GConvert
    {
        /// <summary>The value as a decimal; 0 when it is null or not a number.</summary>
        public static decimal ToDecimal(object value)
        {
            decimal d;
            return value != null && decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        /// <summary>A list holding the given values.</summary>
        public static List<T> ToList<T>(params T[] values)
        {
            return new List<T>(values);
        }
    }
}
