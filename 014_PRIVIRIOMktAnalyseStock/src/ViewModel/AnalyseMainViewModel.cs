using TORREBEX.WPF.Core;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分析面板的视图模型 (面板的 ViewModel; 各页有各自的视图模型)
    /// </summary>
    public class AnalyseMainViewModel : ViewModelBase
    {
    }
}
