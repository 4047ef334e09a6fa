// Stand-in for the framework's function-menu entry (COM.Model.FuncMenuModel) and the check-list
// entry (COM.Model.CheckModel), as the function-menu settings window fills them.
namespace COM.Model
{
    public partial class FuncMenuModel
    {
        public string MenuID { get; set; }
        public string MenuName { get; set; }
        public string MenuHotKey { get; set; }
        public string MenuNO { get; set; }
        public bool IsVisble { get; set; }
        public string MenuParentID { get; set; }
        public string MenuCompName { get; set; }
    }

    public partial class CheckModel
    {
    }
}
