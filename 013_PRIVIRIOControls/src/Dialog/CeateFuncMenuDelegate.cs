/*
 * Declares a callback that receives a list of FuncMenuModel items.
 */
namespace PRIVIRIO.Controls.Dialog
{
    using System.Collections.Generic;
    using COM.Model;

    public delegate void CeateFuncMenuDelegate(List<FuncMenuModel> funcMenuList);
}
