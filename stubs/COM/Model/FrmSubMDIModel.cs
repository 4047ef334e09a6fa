// Stand-in for the trading-client framework's MDI sub-window state (COM.Model.FrmSubMDIModel):
// 017's App keeps a list of them; nothing reads a member.
namespace COM.Model
{
    public partial class FrmSubMDIModel
    {
    }
}
