/*
 * Holds the T2 message window's request and reply tables, both with the same columns taken from
 * one header-to-field map. DefaultColumns lists the headers and GetColumnName maps a header back
 * to its field, so headers, table columns and lookups all come from one source.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// T2消息窗口的数据: 应答与请求两个列表 (列为 DefaultColumns 的表头, 依次对应字段)
    /// </summary>
    public class WinT2MessageModel
    {
        /// <summary>表头 → 字段名</summary>
        private static readonly Dictionary<string, string> columnNames = new Dictionary<string, string>
        {
            { "功能号", "function_id" }, { "时间", "time" }, { "错误号", "error_no" }, { "错误信息", "error_info" }
        };

        /// <summary>显示的列 (表头)</summary>
        public List<string> DefaultColumns { get; } = columnNames.Keys.ToList();

        /// <summary>应答的消息</summary>
        public DataTable AcceptList { get; } = NewTable();

        /// <summary>请求的消息</summary>
        public DataTable RequestList { get; } = NewTable();

        /// <summary>表头的字段名 (未知的表头原样返回)</summary>
        public static string GetColumnName(object header)
        {
            string name;
            // A header not in the map returns its own text, so "abc" gives "abc".
            return columnNames.TryGetValue(header.ToString(), out name) ? name : header.ToString();
        }

        private static DataTable NewTable()
        {
            var dt = new DataTable();
            // Keys and Values enumerate in matching order, so header i pairs with column i.
            // Columns are added without a type and so hold strings.
            foreach (string name in columnNames.Values)
                dt.Columns.Add(name);
            return dt;
        }
    }
}

namespace PRIVIRIO.Controls.Dialog.View
{
    public partial class WinT2Message
    {
        /// <summary>
        /// One model per window, created with it and exposed read-only through Model.
        /// </summary>
        private readonly PRIVIRIO.Controls.Dialog.ViewModel.WinT2MessageModel settingT2MessageModel = new PRIVIRIO.Controls.Dialog.ViewModel.WinT2MessageModel();

        /// <summary>窗口显示的数据</summary>
        public PRIVIRIO.Controls.Dialog.ViewModel.WinT2MessageModel Model
        {
            get { return settingT2MessageModel; }
        }
    }
}
