using System.Collections.ObjectModel;
using System.Data;
using COM.Model;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 查询基类: 导出用的查询结果与按钮栏
    /// </summary>
    public partial class QueryViewModelBase
    {
        /// <summary>
        /// 表格显示的查询结果
        /// </summary>
        public DataView ResultSet { get; set; }

        /// <summary>
        /// 查询应答的表
        /// </summary>
        public DataTable ResSet { get; set; }

        /// <summary>
        /// 页面按钮栏的按钮
        /// </summary>
        public ObservableCollection<ButtonInfoModel> ExButton { get; set; }

        /// <summary>
        /// 承载查询页的窗口
        /// </summary>
        public IQueryWindow Window { get; set; }
    }

    /// <summary>
    /// 查询窗口: 关闭, 导出, 过滤, 按过滤条件返回
    /// </summary>
    public interface IQueryWindow
    {
        void Close();

        void Export();

        void Filter();

        void Back(System.Collections.Generic.Dictionary<string, string> filter);
    }
}
