// Stand-in (stream T2): the session globals the T2 request layers read; the host sets them at
// login (tests set them).
namespace COM.Model
{
    public static partial class GlobalData
    {
        /// <summary>当前交易账号 (资金账号)</summary>
        public static string Account { get; set; }

        /// <summary>当前用户号</summary>
        public static string UserId { get; set; }
    }
}
