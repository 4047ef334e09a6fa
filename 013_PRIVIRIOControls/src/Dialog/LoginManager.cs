/*
 * Exposes the logged-in session as small model objects built from GlobalData, reached through one
 * shared LoginManager. Each property getter builds a new object from the current GlobalData
 * values. Results therefore follow later session changes, but edits made to a returned object are
 * not kept. Null session values become empty strings.
 */
using COM.Model;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// 登录的用户 (会话全局量): 欢迎页按营业部与账户记录看过的页面, 委托确认显示账户行
    /// </summary>
    public class LoginManager
    {
        private static readonly LoginManager manager = new LoginManager();

        public static LoginManager Instance()
        {
            return manager;
        }

        /// <summary>登录的用户 (营业部号: 用户编号)</summary>
        public LoginUser LoginedUser
        {
            get { return new LoginUser { BranchNo = GlobalData.UserId ?? "", Account = GlobalData.Account ?? "" }; }
        }

        /// <summary>资金账户信息 (营业部: 用户; 股东账户: 会话账户)</summary>
        public FundInfoModel m_fundInfoModel
        {
            // The user id fills the branch code, business code and branch name alike, and the
            // session account becomes the shareholder account.
            get { return new FundInfoModel { YybCode = GlobalData.UserId ?? "", YwCode = GlobalData.UserId ?? "", YybName = GlobalData.UserId ?? "", ShareholderAcc = GlobalData.Account ?? "" }; }
        }

        /// <summary>总资产信息 (资金账户)</summary>
        public PubTotalInfoModel PubTotalInfoModel
        {
            get { return new PubTotalInfoModel { FundAccount = GlobalData.Account ?? "" }; }
        }
    }

    public class LoginUser
    {
        public string BranchNo { get; set; }
        public string Account { get; set; }
    }

    public class FundInfoModel
    {
        public string YwCode { get; set; }
        public string YybCode { get; set; }
        public string YybName { get; set; }
        public string ShareholderAcc { get; set; }
    }

    public class PubTotalInfoModel
    {
        public string FundAccount { get; set; }
    }
}
