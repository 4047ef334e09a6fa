// Stand-in for the framework's business-activity manager (COM.XmlOperate.BizActiveManager): the
// form a confirm window is shown for.
namespace COM.XmlOperate
{
    public partial class BizActiveManager
    {
        public InjectPropertyValue.FrmInfo FrmInfo { get; set; }
    }
}
