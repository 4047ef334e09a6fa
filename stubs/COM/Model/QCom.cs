// Stand-in for the framework's tip helper (COM.Model.QCom). The terminal shows the tip in its
// status area; here it goes to the log.
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public static partial class QCom
    {
        public static void ShowTip(string msg)
        {
            UcfContext.LogInfo(msg);
        }
    }
}
