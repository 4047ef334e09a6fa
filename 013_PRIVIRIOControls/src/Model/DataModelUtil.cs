/*
 * Attaches keyed extra values to a data item, and keeps one shared current code for the lock
 * panel. SetTagData overwrites an existing key. GetTagData returns null both for a missing key and
 * for a stored null.
 */
using System.Collections.Generic;

namespace PRIVIRIO.Controls.Model
{
    /// <summary>
    /// 挂在商品上的页面数据: 数据项与按键存取的附加值 (如 "StockIndex": 在代码框中的位置)
    /// </summary>
    public class DataModelUtil<T>
    {
        private readonly Dictionary<string, object> tags = new Dictionary<string, object>();

        public DataModelUtil(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }

        public void SetTagData(string key, object value)
        {
            tags[key] = value;
        }

        public object GetTagData(string key)
        {
            object v;
            return tags.TryGetValue(key, out v) ? v : null;
        }
    }

    /// <summary>
    /// 锁定面板当前的项 (代码)
    /// </summary>
    public class ClockModel
    {
        /// <summary>
        /// One instance for the whole process, so Item holds whatever was set last.
        /// </summary>
        public static ClockModel Instance { get; } = new ClockModel();

        public string Item { get; set; }
    }
}
