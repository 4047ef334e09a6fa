// IniOperate members the spot-sale query pages (015, 016) call: a display text of a business
// area; the stand-in keeps one text set (DisplaySetting.ini) for every area.
namespace COM.XmlOperate
{
    public static partial class IniOperate
    {
        public static string GetDisplaySetting(string section, string key, enumBizType bizType)
        {
            return GetDisplaySetting(section, key);
        }
    }
}
