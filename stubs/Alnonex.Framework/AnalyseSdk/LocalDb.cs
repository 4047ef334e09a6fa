// Stand-in for the other quote SDK's local database (DB.DbOperate: PublicSqlite.H5Sqlite, the
// query builder, the shared reader `best`) as the analysis K-line view model (014) uses it for the
// watchlist table T_COMMON_STOCK_GROUP: the table is kept in memory for the session, queries are
// conditions on its columns (no SQL text). Also the installer's watchlist file reader and the
// user settings reader (XmlProcess).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using COM.Model;

namespace DB.DbOperate
{
    /// <summary>A row of the watchlist table.</summary>
    public class S_T_Common_Stock_Group
    {
        public int StkGroupId { get; set; }
        public string StkCode { get; set; }
        public string StkName { get; set; }
        public string StkCodeMakret { get; set; }
        public string PyCode { get; set; }
        public string ProdClass { get; set; }
        public string Property { get; set; }
        public string ExtProdName { get; set; }

        internal object this[string column]
        {
            get
            {
                switch (column)
                {
                    case "STKGROUPID": return StkGroupId;
                    case "STKCODE": return StkCode;
                    case "STKNAME": return StkName;
                    case "STKCODEMAKRET": return StkCodeMakret;
                    case "PYCODE": return PyCode;
                    case "PRODCLASS": return ProdClass;
                    case "PROPERTY": return Property;
                    default: return ExtProdName;
                }
            }
        }
    }

    /// <summary>Column equals value.</summary>
    public class QueryCondition
    {
        public string Column { get; set; }
        public object Value { get; set; }

        internal bool Match(S_T_Common_Stock_Group row)
        {
            return string.Equals(Convert.ToString(row[Column]), Convert.ToString(Value));
        }
    }

    /// <summary>A select or delete on the watchlist table with its conditions (all must hold).</summary>
    public class QueryCommand
    {
        public bool IsDelete { get; set; }
        public List<QueryCondition> Conditions { get; } = new List<QueryCondition>();

        public QueryCommand Where(params QueryCondition[] conditions)
        {
            Conditions.AddRange(conditions);
            return this;
        }

        internal bool Match(S_T_Common_Stock_Group row)
        {
            return Conditions.All(c => c.Match(row));
        }
    }

    public class SelectClause<T> : QueryCommand
    {
        public SelectClause<T> SelectAll() { return this; }
        public SelectClause<T> From() { return this; }
    }

    public static class Builder
    {
        public static QueryCommand GetDataTable(QueryCommand command)
        {
            return command;
        }
    }

    public static class QueryStockInGroupCondition
    {
        public const string STKCODE = "STKCODE";
        public const string STKGROUPID = "STKGROUPID";

        public static QueryCommand Select() { return new QueryCommand(); }
        public static QueryCommand Delete() { return new QueryCommand { IsDelete = true }; }

        public static QueryCondition And(string column, object value)
        {
            return new QueryCondition { Column = column, Value = value };
        }
    }

    /// <summary>Rows read by a query, one at a time.</summary>
    public class StockGroupReader
    {
        private readonly List<S_T_Common_Stock_Group> rows;
        private int index = -1;

        internal StockGroupReader(List<S_T_Common_Stock_Group> rows) { this.rows = rows; }

        public bool Read() { return ++index < rows.Count; }

        public object this[string column] { get { return rows[index][column]; } }

        public void Close() { index = rows.Count; }
    }

    /// <summary>The local database of the quote client.</summary>
    public class LocalDatabase
    {
        private readonly List<S_T_Common_Stock_Group> stockGroup = new List<S_T_Common_Stock_Group>();
        private bool stockGroupExists;

        public bool TableExists(string table)
        {
            return table == PublicSqlite._TCommonStockGroup && stockGroupExists;
        }

        public void Insert(S_T_Common_Stock_Group row)
        {
            lock (stockGroup)
            {
                stockGroupExists = true;
                stockGroup.Add(row);
            }
        }

        public StockGroupReader Query(QueryCommand command)
        {
            lock (stockGroup)
                return new StockGroupReader(stockGroup.Where(command.Match).ToList());
        }

        public int ExecuteNonQuery(QueryCommand command)
        {
            lock (stockGroup)
                return command.IsDelete ? stockGroup.RemoveAll(command.Match) : 0;
        }

        public int Update(QueryCommand command)
        {
            return ExecuteNonQuery(command);
        }
    }

    public static class PublicSqlite
    {
        public const string _TCommonStockGroup = "T_COMMON_STOCK_GROUP";

        public static LocalDatabase H5Sqlite { get; } = new LocalDatabase();
    }

    /// <summary>The shared reader of the watchlist query.</summary>
    public static class best
    {
        public static StockGroupReader sys_t_my_stkQ;
    }

    /// <summary>The installer's watchlist file (stock elements: code, name, market …).</summary>
    public static class OptionalControl
    {
        public static ObservableCollection<Stock> ReadFavoriteXmlToStocks(string path)
        {
            return new ObservableCollection<Stock>(XDocument.Load(path).Descendants("stock").Select(e => new Stock
            {
                ProdCode = (string)e.Attribute("code"),
                ProdName = (string)e.Attribute("name"),
                MarketCode = (string)e.Attribute("market"),
                PyjG = (string)e.Attribute("py") ?? "",
                ProdClass = (string)e.Attribute("class") ?? "",
                ProdClass1 = (string)e.Attribute("property") ?? "",
                AddProdName = (string)e.Attribute("extname") ?? ""
            }));
        }
    }

    public static class BulidOptionalXml
    {
        /// <summary>Creates the watchlist table (group 101) from the installer's file.</summary>
        public static void CreateTableAndInsert(string path)
        {
            foreach (var s in OptionalControl.ReadFavoriteXmlToStocks(path))
                PublicSqlite.H5Sqlite.Insert(new S_T_Common_Stock_Group
                {
                    StkGroupId = 101, StkCode = s.ProdCode, StkName = s.ProdName, StkCodeMakret = s.MarketCode,
                    PyCode = s.PyjG, ProdClass = s.ProdClass, Property = s.ProdClass1, ExtProdName = s.AddProdName
                });
        }
    }

    /// <summary>Reads a settings file: the child elements of a node as name → text.</summary>
    public static class XmlProcess
    {
        public static Dictionary<string, object> GetNodeToDic(string path, string node)
        {
            var element = File.Exists(path) ? XDocument.Load(path).Descendants(node).FirstOrDefault() : null;
            return element == null ? new Dictionary<string, object>() : element.Elements().ToDictionary(e => e.Name.LocalName, e => (object)e.Value);
        }
    }
}
