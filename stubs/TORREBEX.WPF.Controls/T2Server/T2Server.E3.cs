// Functions of the T2 trading server stand-in (see T2Server.cs) for the spot-sale entrust pages
// (003); their numbers are in T2ServerData.xml. Rules:
//   password  331161: changes the password of a kind (password_type) of fund_account: the
//             record (kind password) must hold old_password; it then holds new_password.
//             A wrong old password, or an account without such a record, is an error.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        partial void RunE3(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            if ((string)f.Attribute("op") != "password")
                return;
            Row acc = Account(req.S("fund_account"));
            Row pwd = tables["record"].FirstOrDefault(r => r.S("kind") == "password" && r.S("fund_account") == acc.S("fund_account")
                && r.S("password_type") == req.S("password_type"));
            if (pwd == null || pwd.S("password") != req.S("old_password"))
                throw new T2Exception(1014, "原" + req.S("password_type") + "错误");
            pwd["password"] = req.S("new_password");
            rows = new[] { new Row { ["fund_account"] = acc.S("fund_account"), ["password_type"] = req.S("password_type") } };
        }
    }
}
