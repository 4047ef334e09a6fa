using System.Data;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 查询基类: 导出用的查询结果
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
    }
}
