// Stand-in for the watchlist web service and its client helpers (Alnonex.H5.WebClientService
// HSWebClient; COM.OpDataBase OptionalDataProvider, StockXMLIn/Out; COM.CommService
// OptionalCommService, CommService). The service keeps the watchlist groups in the framework's
// local store (DB.Database.Database.OptionStockList, the lists the lite quote panel uses) and saves
// them with XMLOperate. Requests, as the watchlist window sends them:
//   atmg_zx_saopzx  {"HSZXADM","Delete",group}: drops the group;
//                   {"HSZXADM",market,code,group,"0"}: drops the stock from the group
//   atmg_zx_delzx   StockXMLIn: drops the stock from the current group
//   atmg_zx_paladdzx List<StockXMLIn>: adds the stocks to the current group (made when new),
//                   answers the ones added (none when no group is current)
// The current group is the one last read with OptionalDataProvider.GetOptionalInfoByName.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using COM.Model;
using COM.OpDataBase;
using COM.XmlOperate;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Db = DB.Database.Database;

namespace Alnonex.H5.WebClientService
{
    public partial class HSWebClient
    {
        /// <summary>The watchlist group the requests without a group name work on.</summary>
        public static string CurrentGroup { get; set; }

        public T sendRequest<T>(string func, object para)
        {
            object answer;
            if (func == "atmg_zx_saopzx")
            {
                string[] p = (string[])para;
                answer = p[1] == "Delete" ? (Db.OptionStockList.Remove(p[2]) ? 1 : 0) : Remove(p[3], p[2]);
            }
            else if (func == "atmg_zx_delzx")
                answer = Remove(CurrentGroup, ((StockXMLIn)para).sp_list_code);
            else if (func == "atmg_zx_paladdzx" && CurrentGroup == null)
                answer = new List<StockXMLOut>();
            else if (func == "atmg_zx_paladdzx")
            {
                ObservableCollection<Stock> group;
                if (!Db.OptionStockList.TryGetValue(CurrentGroup, out group))
                    Db.OptionStockList[CurrentGroup] = group = new ObservableCollection<Stock>();
                var added = new List<StockXMLOut>();
                foreach (StockXMLIn item in (List<StockXMLIn>)para)
                {
                    if (group.Any(s => s.StockCode == item.sp_list_code))
                        continue;
                    group.Add(OptionalDataProvider.FindStock(item.sp_list_code));
                    added.Add(new StockXMLOut { sp_list_code = item.sp_list_code });
                }
                answer = added;
            }
            else
                throw new ArgumentException("unknown watchlist request " + func);
            XMLOperate.Instance.SaveOptionalStock(Db.OptionStockList);
            return (T)answer;
        }

        private static int Remove(string group, string code)
        {
            ObservableCollection<Stock> list;
            if (group == null || !Db.OptionStockList.TryGetValue(group, out list))
                return 0;
            return list.Where(s => s.StockCode == code).ToList().Count(s => list.Remove(s));
        }
    }
}

namespace COM.OpDataBase
{
    using Alnonex.H5.WebClientService;

    public partial class StockXMLIn
    {
        public string sp_list_code { get; set; }
    }

    public partial class StockXMLOut
    {
        public string sp_list_code { get; set; }
    }

    public static partial class OptionalDataProvider
    {
        /// <summary>The product of that code in the product list, else a bare one.</summary>
        public static Stock FindStock(string code)
        {
            return Db.AllStockList?.FirstOrDefault(s => s.StockCode == code) ?? new Stock { StockCode = code };
        }

        /// <summary>Makes the group current and fills list (when given) with its stocks.</summary>
        public static void GetOptionalInfoByName(string name, string custid, ObservableCollection<Stock> list)
        {
            HSWebClient.CurrentGroup = name;
            if (list == null)
                return;
            list.Clear();
            ObservableCollection<Stock> group;
            if (name != null && Db.OptionStockList.TryGetValue(name, out group))
                foreach (Stock s in group)
                    list.Add(s);
        }

        public static List<StockXMLIn> GetCurOptionalStockXML(string name)
        {
            ObservableCollection<Stock> group;
            if (name == null || !Db.OptionStockList.TryGetValue(name, out group))
                return new List<StockXMLIn>();
            return group.Select(s => new StockXMLIn { sp_list_code = s.StockCode }).ToList();
        }

        /// <summary>
        /// Adds the codes in the first column of the .xls file's first sheet (from row flag on) to
        /// the group; answers the group's stocks.
        /// </summary>
        public static ObservableCollection<Stock> GetStockByFile(string fileName, string group, int flag)
        {
            HSWebClient.CurrentGroup = group;
            var items = new List<StockXMLIn>();
            using (FileStream file = File.OpenRead(fileName))
            {
                ISheet sheet = new HSSFWorkbook(file).GetSheetAt(0);
                for (int i = flag; i <= sheet.LastRowNum; i++)
                {
                    ICell cell = sheet.GetRow(i)?.GetCell(0);
                    if (cell != null && cell.ToString().Trim().Length > 0)
                        items.Add(new StockXMLIn { sp_list_code = cell.ToString().Trim() });
                }
            }
            new HSWebClient().sendRequest<List<StockXMLOut>>("atmg_zx_paladdzx", items);
            return new ObservableCollection<Stock>(Db.OptionStockList[group]);
        }
    }
}

namespace COM.CommService
{
    using COM.OpDataBase;

    public static partial class OptionalCommService
    {
        /// <summary>Drops the group's cached price warnings; none are kept here, so it always succeeds.</summary>
        public static bool DelZQWLWarnInfoCache(string name)
        {
            return true;
        }
    }

    public static partial class CommService
    {
        public static IEnumerable<Stock> STKList2StockList(List<StockXMLIn> list)
        {
            return list.Select(s => OptionalDataProvider.FindStock(s.sp_list_code));
        }
    }
}

namespace H5CommonClass
{
    using System.Data;

    public static partial class ExcelUtility
    {
        /// <summary>Writes the table (captions as the header row) to an .xls file.</summary>
        public static void ExportByNPOI<T>(DataTable table, string fileName)
        {
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(table.TableName);
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
                header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            for (int r = 0; r < table.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                    row.CreateCell(c).SetCellValue(Convert.ToString(table.Rows[r][c]));
            }
            using (FileStream file = File.Create(fileName))
                book.Write(file);
        }
    }
}
