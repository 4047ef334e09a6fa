// Stand-in for the framework's menu entry (COM.Model.MenuInfo): a function id, its sub-menus, and
// the name and icon the spot-sale panel's menu buttons show.
using System.Collections.Generic;

namespace COM.Model
{
    public partial class MenuInfo
    {
        public int ID { get; set; }
        public List<MenuInfo> Childer { get; set; }

        public string NAME { get; set; }
        /// <summary>Icon of the selected entry, relative to ConstValues.THEME_PATH.</summary>
        public string ICONPATH_SELECTED { get; set; }
    }
}
