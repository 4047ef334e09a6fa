// Stand-in for the session globals of the maker's form framework (InjectPropertyValue.Global, and
// COM2011.Global of its older version): the form a page sits in, the logged-in user (the session's
// GlobalData.UserId) and the product settings.
using COM.Model;

namespace InjectPropertyValue
{
    public partial class FrmInfo
    {
        public string CacheGroup { get; set; } = "";
        public string FrmName { get; set; } = "";
    }

    public partial class UserInfo
    {
        public string UserNo => GlobalData.UserId;
    }

    public partial class SpecialConfigure
    {
        public string SoftType { get; set; } = "";
        public string ProductCode { get; set; } = "";
    }

    public static partial class Global
    {
        public static FrmInfo G_FrmInfo { get; } = new FrmInfo();
        public static UserInfo G_UserInfo { get; } = new UserInfo();
        public static SpecialConfigure G_SpecialConfigure { get; } = new SpecialConfigure();
    }
}

namespace COM2011
{
    public static partial class Global
    {
        public static InjectPropertyValue.UserInfo G_UserInfo => InjectPropertyValue.Global.G_UserInfo;
    }
}
