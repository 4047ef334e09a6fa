// Stand-ins for the platform's data-access and helper pieces that the continuous-trading query
// view models (018) use: the named-query parameter list (TORREBEX.Pub.DataAccess.Param, held
// by the view model base as QueryParam; the query itself is sent by DataAccess in the COM
// stand-in), value conversions (TORREBEX.Pub.Common), the session's delivery flags and
// contract/user, a periodic timer (COM.Util.ActionHelper), the visual-tree search
// (TORREBEX.Common) and the grid export (ExportCore, written as comma-separated text).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using TORREBEX.Communication;
using TORREBEX.Pub.DataAccess;

namespace TORREBEX.Pub.DataAccess
{
    /// <summary>Answer of a named query.</summary>
    public delegate void DataResponsedCallback(IT2ESBMessage esbmsg, DataTable dataTable);

    /// <summary>A named query and its parameters, by position.</summary>
    public class Param
    {
        private readonly List<object> values = new List<object>();

        public bool IsLogEsb { get; set; }

        public bool IsLogSql { get; set; }

        /// <summary>Name of the query in the server's catalogue.</summary>
        public string QueryNameCode { get; set; }

        public IList<object> Values
        {
            get { return values; }
        }

        public void AddParam(object value)
        {
            values.Add(value);
        }

        public void ClearParam()
        {
            values.Clear();
        }
    }

    public static class VarConvert
    {
        /// <summary>The value as text; the default for null or DBNull.</summary>
        public static string Var2StrEmp(object value, string defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Session flags: a query already asked for this session's delivery details/places.</summary>
    public static class Globals
    {
        public static bool CBDeliveryDetailInfo { get; set; }

        public static bool CBDeliveryPlaceInfo { get; set; }
    }

    /// <summary>The logged-in user and the contract (goods) the query pages show.</summary>
    public static class UserControlBase
    {
        public static string UserID { get; set; }

        public static string ContractNo { get; set; }
    }
}

namespace TORREBEX.Pub.Common
{
    public static class Conv
    {
        /// <summary>The value as a number; 0 for null, DBNull or text that is no number.</summary>
        public static decimal ToDecimal(object value)
        {
            decimal d;
            return decimal.TryParse(TORREBEX.Pub.DataAccess.VarConvert.Var2StrEmp(value, ""), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        public static int ToInt32(object value)
        {
            return (int)Math.Round(ToDecimal(value));
        }
    }

    public static class ExportCore
    {
        /// <summary>Writes the rows as comma-separated text.</summary>
        public static bool ExportDataGrid(DataView rows, string file, out string result)
        {
            try
            {
                var sb = new StringBuilder(string.Join(",", rows.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName))).AppendLine();
                foreach (DataRowView r in rows)
                    sb.AppendLine(string.Join(",", r.Row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
                File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
                result = "导出成功";
                return true;
            }
            catch (IOException ex)
            {
                result = ex.Message;
                return false;
            }
        }
    }
}

namespace COM.Util
{
    public static class ActionHelper
    {
        /// <summary>Runs the action on the UI thread every interval (ms), from now on.</summary>
        public static DispatcherTimer CreateTimer(int interval, Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(interval) };
            timer.Tick += (s, e) => action();
            timer.Start();
            return timer;
        }
    }
}

namespace TORREBEX.Common
{
    public static class VisualTreeExtensions
    {
        /// <summary>The first descendant of type T (depth first), or null.</summary>
        public static T FindVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
