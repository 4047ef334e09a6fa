// Stand-in for the framework's chart line type (COM.Model.MulteType): the line the analysis
// charts (014) show, single periods, the combined periods and the mixed trend/K-line charts.
namespace COM.Model
{
    public enum MulteType
    {
        sz1 = 1, sz2 = 2, sz3 = 3,
        DefaultByTimeShare = 10,
        Minute1, Minute5, Minute10, Minute15, Minute30, Hour, Day, Week, Month, QuarterYear, HalfYear, Year,
        FiveMinuteWithTrendAxis, LargeTime, W5, W30, W120,
        MulPeroidDayly, MulPeroidWeek, MulPeroidMonth, MulPeroidSeason, MulPeroidHalfYear, MulPeroidYear
    }
}
