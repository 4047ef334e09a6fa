// PrivirioConfig members the query pages (016) read: the caption of their message boxes and the
// business area (an enumBizType value) whose display texts they use.
namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        public static string MsgInfo { get; set; } = "提示";

        public static int BizType { get; set; }
    }
}
