// Stand-in for the trading-client framework's T2 helpers (COM.T2.T2Helper, T2Data): the last
// answer table of each function (kept for export) and the page size of paged queries.
using System.Collections.Concurrent;
using System.Data;

namespace COM.T2
{
    public static partial class T2Helper
    {
        private static readonly ConcurrentDictionary<int, DataTable> cmdTables = new ConcurrentDictionary<int, DataTable>();

        /// <summary>记下功能号最近一次的结果集 (null 清除)</summary>
        public static void ChangeCMDDateTable(int funcNo, DataTable table)
        {
            if (table == null)
                cmdTables.TryRemove(funcNo, out table);
            else
                cmdTables[funcNo] = table;
        }
    }

    public static partial class T2Data
    {
        /// <summary>分页查询每页条数</summary>
        public const int OnceQueryAmount = 50;
    }
}
