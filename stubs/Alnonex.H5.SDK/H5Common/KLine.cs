// Stand-in for the H5 framework's series types (Alnonex.Framework.H5Common): K-lines (their bars in
// Kentity.cs, trend points in Trend.cs), the period/mode/direction enums as the market-data client
// (010) sends them, and the message file the server hands out.
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    public enum Peroid
    {
        tick = 1,
        minutes1 = 2,
        minutes5 = 3,
        minutes15 = 4,
        minutes30 = 5,
        minutes60 = 6,
        day = 7,
        week = 8,
        month = 9,
        // the same periods as the K-line screens (013) name them
        ONE = minutes1, TWO = minutes5, THREE = minutes15, FOUR = minutes30, FIVE = minutes60,
        SIX = day, SEVEN = week, EIGHT = month, NINE = 10,
        MIN = minutes1, MINFIVE = minutes5, MINFIFTEEN = minutes15, MINTHRITY = minutes30, HOUR = minutes60,
        DAY = day, WEEK = week, MONTH = month,
        // as the local quote cache (013) names them; the tenth period is the year
        ONEMINLINE = minutes1, FIVEMINLINE = minutes5, FIFTEENMINLINE = minutes15, THIRTYMINLINE = minutes30, HOURLINE = minutes60,
        DAYLINE = day, WEEKLINE = week, MONTHLINE = month, YEARLINE = NINE,
        // as the analysis K-line view model (014) names them
        Peroid1 = minutes1, Peroid5 = minutes5, Peroid15 = minutes15, Peroid30 = minutes30, Peroid60 = minutes60,
        PeroidDay = day, PeroidWeek = week, PeroidMonth = month,
    }

    public enum Kmode
    {
        direct = 0,
        reinstatement = 1,
        reinvestment = 2,
        UnDResumtion = direct,
    }

    public enum SearchDirection
    {
        FORWARD = 1,
        BACK = 2,
        TO_FORWARD = FORWARD,
        TO_BACK = BACK,
        Desc = BACK,
    }

    public partial class KLine
    {
        public string stockCode { get; set; }
        public int marketNo { get; set; }
        public short allDataFlag { get; set; }
        public Peroid peroid { get; set; }
        public Kmode kmode { get; set; }
        public List<Kentity> kList { get; set; }
    }

    public partial class MsgFile
    {
        public int ErrorNo { get; set; }
        public int FileType { get; set; }
        public string FileName { get; set; }
        public int FileLength { get; set; }
        public long FileOffSet { get; set; }
        public int CRC { get; set; }
        public byte[] OriginalData { get; set; }
    }
}
