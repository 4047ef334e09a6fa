using System;

namespace PRIVIRIO.Mkt.AnalyseStock
{
    /// <summary>
    /// Unit of a chart period.
    /// </summary>
    public enum PeroidType
    {
        MINUTE,
        DAILY,
        WEEKLY,
        MONTHLY
    }

    /// <summary>
    /// A chart period of the multi-chart view: a count of units (5 minutes, 1 day …). Converts
    /// to the quote SDK's period for the charts that load K-lines.
    /// </summary>
    public class Peroid
    {
        public Peroid(int count, PeroidType type)
        {
            Count = count;
            Type = type;
        }

        public int Count { get; private set; }

        public PeroidType Type { get; private set; }

        public static implicit operator Alnonex.Framework.H5Common.Peroid(Peroid peroid)
        {
            switch (peroid.Type)
            {
                case PeroidType.MINUTE:
                    if (peroid.Count >= 60) return Alnonex.Framework.H5Common.Peroid.minutes60;
                    if (peroid.Count >= 30) return Alnonex.Framework.H5Common.Peroid.minutes30;
                    if (peroid.Count >= 15) return Alnonex.Framework.H5Common.Peroid.minutes15;
                    if (peroid.Count >= 5) return Alnonex.Framework.H5Common.Peroid.minutes5;
                    return Alnonex.Framework.H5Common.Peroid.minutes1;
                case PeroidType.WEEKLY:
                    return Alnonex.Framework.H5Common.Peroid.week;
                case PeroidType.MONTHLY:
                    return Alnonex.Framework.H5Common.Peroid.month;
                default:
                    return Alnonex.Framework.H5Common.Peroid.day;
            }
        }
    }
}
