using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// 欢迎页的视图模型 (窗口持有, 无成员)
    /// </summary>
    public class WelcomeInfoViewModel : ViewModelBase
    {
    }
}
