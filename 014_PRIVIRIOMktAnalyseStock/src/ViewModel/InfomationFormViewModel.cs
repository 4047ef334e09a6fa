using TORREBEX.WPF.Core;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 资讯（F10）视图模型
    /// </summary>
    public class InfomationFormViewModel : ViewModelBase
    {
    }
}
