/*
 * Builds the data behind a column-chooser dialog for a quote grid. The constructor takes a
 * ConfigDatagrid and derives basic columns by matching a fixed table of candidate titles against
 * the first nine configured columns. It derives extended columns from configured columns that
 * carry neither an entrust code nor a business code, then merges both sets into allColumns.
 * userColName starts with five fixed titles, and allColName holds the remaining titles of
 * allColumns. SaveColumnsResult later writes the selection back into the same ConfigDatagrid
 * objects by setting each column's Beshow flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.XmlOperate;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls
{
  public class WinSampleViewModel : ViewModelBase
  {
    /// <summary>
    /// Maps each candidate basic-column title to whether it is offered; the code only ever switches
    /// entries from false to true.
    /// </summary>
    private Dictionary<string, bool> columnsNameFlags;

    #region 属性
    public ObservableCollection<string> userColName { get; set; }

    //全部字段
    public Dictionary<string, string> allColumns { get; set; }

    public ObservableCollection<string> BasicColumns { get; set; }

    public ObservableCollection<string> ExtendColumns { get; set; }

    //显示字段
    public ObservableCollection<string> allColName { get; set; }


    public ObservableCollection<string> QuotationFiled { get; set; }

    public ConfigDatagrid stockColumn { get; set; }

    public Dictionary<string, bool> dic_ColumnsName
    {
      get { return columnsNameFlags; }
      set { columnsNameFlags = value; }
    }
    #endregion

    #region 构造函数
    public WinSampleViewModel(ConfigDatagrid stockCol)
    {
      stockColumn = stockCol;

      // Must be filled before GetBasicColumns runs, because that method reads and updates these
      // flags; 债券简称 starts true, so it is always a basic column.
      dic_ColumnsName = new Dictionary<string, bool>();
      dic_ColumnsName.Add("债券简称", true);
      dic_ColumnsName.Add("债券名称", false);
      dic_ColumnsName.Add("开盘价", false);
      dic_ColumnsName.Add("最高价", false);
      dic_ColumnsName.Add("最低价", false);
      dic_ColumnsName.Add("昨收价", false);
      dic_ColumnsName.Add("最新价（现价）", false);
      dic_ColumnsName.Add("价格涨跌", false);
      dic_ColumnsName.Add("涨跌幅", false);
      dic_ColumnsName.Add("买入价", false);
      dic_ColumnsName.Add("卖出价", false);
      dic_ColumnsName.Add("成交数量(手)", false);
      dic_ColumnsName.Add("成交金额(万元)", false);
      dic_ColumnsName.Add("加权平均变动", false);
      dic_ColumnsName.Add("上涨个数", false);
      dic_ColumnsName.Add("下跌个数", false);

      GetAllColumnsNameDic(stockColumn);

      BasicColumns = new ObservableCollection<string>(GetBasicColumns(stockColumn.ConfigCols).Keys);

      ExtendColumns = new ObservableCollection<string>(GetExtendColumns(stockColumn.ConfigCols).Keys);

      // GetBasicColumns runs a second time here; because flags only turn true, it returns the same
      // keys as before, and on a shared title the basic entry wins.
      allColumns = MergeDictionary(GetBasicColumns(stockColumn.ConfigCols), GetExtendColumns(stockColumn.ConfigCols));


      string[] str = { "代码","证券简称", "现价", "涨幅", "流通值(亿)" };
      userColName = new ObservableCollection<string>(str);
      allColName = new ObservableCollection<string>();//可添加项
      // Titles already in userColName are skipped, so allColName starts as allColumns minus the
      // five defaults.
      foreach (var item in allColumns.Keys)
      {
        if (!userColName.Contains(item))
        {
          allColName.Add(item);
        }
      }
    }
    #endregion

    public void GetAllColumnsNameDic(ConfigDatagrid stockCols)
    {
    }

    //行情列表获取扩展列
    private Dictionary<string, string> GetExtendColumns(List<ConfigCol> columns)
    {
      Dictionary<string, string> res = new Dictionary<string, string>();
      for (int i = 0; i < columns.Count; i++)
      {
        // Add throws if two qualifying columns share a Title.
        if (columns[i].EntrustCode == null && columns[i].BusinessCode == null)
        {
          res.Add(columns[i].Title, columns[i].ShowCode);
        }
      }
      // Removal goes by Title, and keys that are absent are ignored.
      res.Remove("ForbiddenIn");
      res.Remove("ForbiddenOut");
      res.Remove("ReverseControl");
      res.Remove("FundControl");
      return res;
    }

    //行情列表获取基础列
    private Dictionary<string, string> GetBasicColumns(List<ConfigCol> columns)
    {
      Dictionary<string, string> res = new Dictionary<string, string>();
      // Reads indexes 0 to 8, so columns needs at least nine entries or indexing throws; the
      // result follows the order of the candidate table, not the configured columns, and each
      // value is the placeholder "Empty".
      for (int i = 0; i <= 8; i++)
      {
        string value = columns[i].Title;
        if (dic_ColumnsName.Keys.Contains(value))
        {
          dic_ColumnsName[value] = true;
        }
      }
      foreach (var item in dic_ColumnsName)
      {
        if (item.Value)
          res.Add(item.Key, "Empty");
      }
      return res;
    }

    //设置显示列结果
    public void SetColumnList(List<string> columns, ObservableCollection<string> columnList)
    {
      // Refills the same collection instance instead of replacing it, so anything observing
      // columnList sees the new contents in the given order.
      columnList.Clear();
      foreach (var item in columns)
      {
        columnList.Add(item);
      }
    }

    //合并两个字典
    public Dictionary<string, string> MergeDictionary(Dictionary<string, string> first, Dictionary<string, string> second)
    {
      // On duplicate keys the value from first is kept: merging {A:"x"} with {A:"y", B:"z"} gives
      // {A:"x", B:"z"}.
      var result = first.Concat(second).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);
      return result;
    }

    //保存列表字段
    public void SaveColumnsResult()
    {
      // Each configured column is marked shown exactly when its Title is in userColName; the order
      // of userColName is not written.
      for (int i = 0; i < stockColumn.ConfigCols.Count; i++)
      {
        if (userColName.Contains(stockColumn.ConfigCols[i].Title))
        {
          stockColumn.ConfigCols[i].Beshow = "true";
        }
        else
        {
          stockColumn.ConfigCols[i].Beshow = "false";
        }
      }
    }
  }
}
