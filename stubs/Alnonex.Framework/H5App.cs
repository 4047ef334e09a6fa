// Stand-in for the H5 app host's registration link (Alnonex.Framework.H5Common
// BusinessConstants, Alnonex.Framework.H5Service.RegisterProxy) and its logged-in user's menu
// (H5Service.UserInfoManager): the app's own link scheme, the proxy that takes a local-page link,
// the menu. There is no H5 app host here: the proxy logs the link and the menu is empty.
using TORREBEX.WPF.Core;

namespace Alnonex.Framework.H5Common
{
    public class BusinessConstants
    {
        public static BusinessConstants Value { get; } = new BusinessConstants();

        /// <summary>本地页面链接的标志 (h5app 方案)</summary>
        public string H5APP_NAME { get; set; } = "h5app://";
    }
}

namespace Alnonex.Framework.H5Service
{
    public class RegisterProxy
    {
        public string Url { get; private set; }

        public void SetUrl(string url)
        {
            Url = url;
            UcfContext.LogInfo("注册页面链接: " + url, null);
        }
    }
}

namespace H5Service
{
    /// <summary>H5 应用的登录用户信息: 用户的功能菜单 (无 H5 应用宿主: 菜单为空)</summary>
    public static class UserInfoManager
    {
        public static MenuInfo menuInfo = new MenuInfo();
    }

    public class MenuInfo
    {
        public System.Collections.Generic.List<MenuTitle> TitleList { get; set; } = new System.Collections.Generic.List<MenuTitle>();
    }

    public class MenuTitle
    {
        public System.Collections.Generic.List<SubMenu> SubMenuList { get; set; } = new System.Collections.Generic.List<SubMenu>();
    }

    public class SubMenu
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
