// Stand-in for the framework's quote display helper (COM.Model.Business.Util).
using System;

namespace COM.Model.Business
{
    public static partial class Util
    {
        /// <summary>A price of the product as the charts show it (in yuan, a double).</summary>
        public static double ToShowDouble(Stock stock, decimal price)
        {
            return (double)price;
        }
    }
}
