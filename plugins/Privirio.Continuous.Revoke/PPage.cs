/*
 * Menu entry point that reports the revoke pages as one string.
 */
namespace Privirio.Continuous.Revoke
{
    /// <summary>
    /// 插件入口: 连续交易面板 (012) 由此取撤单页, 撤单、撤买单、撤指配单各一页
    /// </summary>
    public class PPage
    {
        public string GetMenuString()
        {
            // Entries are separated by ';' and each one reads assembly|page type|menu key; all
            // three keys open the same PgRevoke type.
            return "Privirio.Continuous.Revoke.dll|Privirio.Continuous.Revoke.PgRevoke|REVOKE;"
                + "Privirio.Continuous.Revoke.dll|Privirio.Continuous.Revoke.PgRevoke|REVOKEBUY;"
                + "Privirio.Continuous.Revoke.dll|Privirio.Continuous.Revoke.PgRevoke|REVOKESELECT";
        }
    }
}
