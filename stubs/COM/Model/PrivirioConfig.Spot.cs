// PrivirioConfig members the query pages (016) read: the caption of their message boxes.
namespace COM.Model
{
    public static partial class PrivirioConfig
    {
        public static string MsgInfo { get; set; } = "提示";
    }
}
