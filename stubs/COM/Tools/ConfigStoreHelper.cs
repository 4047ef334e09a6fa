// Stand-in for the terminal's per-user settings store (COM.Tools.ConfigStoreHelper) that the
// hang-order confirm (013 WinHangDetail) writes its show-name choice to: the values by key in the
// "Other" section of the order settings flags (XmlGrobal.OrdRansact; a text that is no
// boolean is kept as false).
using System.Collections.Generic;
using COM.XmlOperate;

namespace COM.Tools
{
    public static class OtherConfigKey
    {
        public const string HANG_IS_SHOW_NAME = "HangIsShowName";
    }

    public static class ConfigStoreHelper
    {
        public static void SaveString(string key, string value)
        {
            Dictionary<string, bool> section;
            if (!XmlGrobal.OrdRansact.TryGetValue("Other", out section))
                XmlGrobal.OrdRansact["Other"] = section = new Dictionary<string, bool>();
            section[key] = bool.TryParse(value, out bool parsed) && parsed;
        }
    }
}
