// T2FuncPara members the trade query pages (016) read.
namespace COM.XmlOperate
{
    public static partial class T2FuncPara
    {
        public static int QueryHistoryOrder => Get();
    }
}
