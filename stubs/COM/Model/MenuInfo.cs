// Stand-in for the framework's menu entry (COM.Model.MenuInfo): a function id and its sub-menus.
using System.Collections.Generic;

namespace COM.Model
{
    public partial class MenuInfo
    {
        public int ID { get; set; }
        public List<MenuInfo> Childer { get; set; }
    }
}
