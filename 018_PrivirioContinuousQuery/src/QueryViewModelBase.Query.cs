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
    }
}
