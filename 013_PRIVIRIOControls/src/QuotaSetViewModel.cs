/*
 * View model for choosing grid columns, built from a ConfigDatagrid. It splits the configured
 * columns into headers currently shown (showColName) and the remaining basic and extended headers,
 * and it also loads theme brushes from application resources and the installed font names. The
 * selection dialog changes these collections. SaveColumnsResult then writes the shown set back to
 * each column's Vis and Order, and DefaultColumnsResult resets them from DefaultOrder. In the
 * constructor showColName must be filled before SetColumnList runs, because SetColumnList filters
 * against it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Text;
using System.Windows.Media;
using System.Linq;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.WPF.Core;
using System;

namespace PRIVIRIO.Controls
{

    public class QuotaSetViewModel : ViewModelBase
    {
        public QuotaSetViewModel(ConfigDatagrid stockCol)
        {
            stockColumn = stockCol;
            allColumns = stockCol.GetAllColumns();
            // The same dictionary is also assigned to GlobalData.AllColumns, so code reading that
            // sees this instance.
            GlobalData.AllColumns = allColumns;
            // This empty dictionary is replaced on the next line.
            showColItem = new Dictionary<string, string>();
            showColItem = stockCol.GetVisibleColumns();
            ExtendColumns = new ObservableCollection<string>();
            BasicColumns = new ObservableCollection<string>();
            // Header text from the visible columns; the pools built next leave out anything listed
            // here.
            showColName = new ObservableCollection<string>(showColItem.Values);
            // The helpers map Name to Header, and only the headers are kept, matching the header
            // text that showColName and the dialog compare with.
            SetColumnList(new List<string>(GetBasicColumns(stockCol.LstCols).Values), BasicColumns);
            SetColumnList(new List<string>(GetExtendColumns(stockCol.LstCols).Values), ExtendColumns);
            // Display names from the same GB_MarQuotField dictionary whose entries the dialog's
            // combo handler matches.
            QuotationFiled = new ObservableCollection<string>(XmlGrobal.GB_MarQuotField.Values);


            //列名字典
            GetAllColumnsNameDic(stockCol);


            // Each resource is cast to SolidColorBrush, so a resource of another type throws
            // InvalidCastException here.
            brushRise = (SolidColorBrush)System.Windows.Application.Current.Resources["brush_rise"];
            brushDrop = (SolidColorBrush)System.Windows.Application.Current.Resources["brush_drop"];
            brushPar = (SolidColorBrush)System.Windows.Application.Current.Resources["brush_par"];
            rowSelectBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["row_select_background"];
            firstRowBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["first_row_background"];
            firstColumnBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["first_column_background"];
            arrowColor = (SolidColorBrush)System.Windows.Application.Current.Resources["arrow_color"];
            borderBrushColor = (SolidColorBrush)System.Windows.Application.Current.Resources["BorderColor"];

            InstalledFontCollection fonts = new InstalledFontCollection();

            // An existing list is cleared and reused; otherwise a new one is created.
            if (listFontFamily != null)
                {
                    listFontFamily.Clear();
                }
                else
                {
                    listFontFamily = new List<string>();
                }

            foreach (var item in fonts.Families)
            {
                listFontFamily.Add(item.Name);
            }
            // Reverses the enumeration order of the installed families in place.
            listFontFamily.Reverse();
        }
        /// <summary>
        /// 所有列名字与表头附加列字段名对应关系
        /// </summary>
        /// <param name="stockCols"></param>
        public void GetAllColumnsNameDic(ConfigDatagrid stockCols)
        {
            // Rebuilt on every call; Dictionary.Add throws if two columns share a Name.
            dic_ColumnsName = new Dictionary<string, bool>();
            stockCols.LstCols.ForEach(a =>
            {
                dic_ColumnsName.Add(a.Name, a.Basic);
            });
        }
        /// <summary>
        /// 上涨背影色
        /// </summary>
        public SolidColorBrush brushRise
        {
            get { return GetValue(() => brushRise); }
            set { SetValue(() => brushRise, value); }
        }
        public SolidColorBrush borderBrushColor
        {
            get { return GetValue(() => borderBrushColor); }
            set { SetValue(() => borderBrushColor, value); }
        }
        /// <summary>
        /// 下跌背影色
        /// </summary>
        public SolidColorBrush brushDrop
        {
            get { return GetValue(() => brushDrop); }
            set { SetValue(() => brushDrop, value); }
        }

        /// <summary>
        /// 平盘背影色
        /// </summary>
        public SolidColorBrush brushPar
        {
            get { return GetValue(() => brushPar); }
            set { SetValue(() => brushPar, value); }
        }
        /// <summary>
        /// 行被选择后背影色
        /// </summary>
        public SolidColorBrush rowSelectBackground
        {
            get { return GetValue(() => rowSelectBackground); }
            set { SetValue(() => rowSelectBackground, value); }
        }
        /// <summary>
        /// 第一行的背影色
        /// </summary>
        public SolidColorBrush firstRowBackground
        {
            get { return GetValue(() => firstRowBackground); }
            set { SetValue(() => firstRowBackground, value); }
        }

        /// <summary>
        /// 第一列的背影色
        /// </summary>
        public SolidColorBrush firstColumnBackground
        {
            get { return GetValue(() => firstColumnBackground); }
            set { SetValue(() => firstColumnBackground, value); }
        }

        /// <summary>
        /// 升降箭头颜色
        /// </summary>
        public SolidColorBrush arrowColor
        {
            get { return GetValue(() => arrowColor); }
            set { SetValue(() => arrowColor, value); }
        }

        /// <summary>
        /// 显示的列名
        /// </summary>
        public ObservableCollection<string> showColName
        {
            get { return GetValue(() => showColName); }
            set { SetValue(() => showColName, value); }
        }

        /// <summary>
        /// 所有的列
        /// </summary>
        public ObservableCollection<string> allColName
        {
            get { return GetValue(() => allColName); }
            set { SetValue(() => allColName, value); }
        }

        public Dictionary<string, string> allColumns
        {
            get { return GetValue(() => allColumns); }
            set { SetValue(() => allColumns, value); }
        }

        /// <summary>
        /// 基础列属性
        /// </summary>
        public ObservableCollection<string> BasicColumns
        {
            get { return GetValue(() => BasicColumns); }
            set { SetValue(() => BasicColumns, value); }
        }

        /// <summary>
        /// 扩展列属性
        /// </summary>
        public ObservableCollection<string> ExtendColumns
        {
            get { return GetValue(() => ExtendColumns); }
            set { SetValue(() => ExtendColumns, value); }
        }


        /// <summary>
        /// 所有列名字典
        /// </summary>
        public Dictionary<string, bool> dic_ColumnsName { get; set; }



    public List<string> listFontFamily
    {
        get { return GetValue(() => listFontFamily); }
        set { SetValue(() => listFontFamily, value); }
    }

    public Dictionary<string, string> showColItem
    {
        get { return GetValue(() => showColItem); }
        set { SetValue(() => showColItem, value); }
    }


    public ConfigDatagrid stockColumn
    {
        get { return GetValue(() => stockColumn); }
        set { SetValue(() => stockColumn, value); }
    }
    /// <summary>
    /// 行情可配置字段列表
    /// </summary>
    public ObservableCollection<string> QuotationFiled
    {
        get { return GetValue(() => QuotationFiled); }
        set { SetValue(() => QuotationFiled, value); }
    }


    /// <summary>
    /// Appends, in order, each entry not currently in showColName. For example, with columns A, B,
    /// C and B shown, columnList gets A and C.
    /// </summary>
    public void SetColumnList(List<string> columns, ObservableCollection<string> columnList)
    {
        foreach (var item in columns)
        {
            if (!showColName.Contains(item))
            {
                columnList.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns only the columns whose Basic flag is true, keyed by Name; a repeated Name throws
    /// from Add.
    /// </summary>
    private Dictionary<string, string> GetBasicColumns(List<ConfigCol> configCol)
    {
        Dictionary<string, string> column = new Dictionary<string, string>();
        foreach (var item in configCol)
        {
            if (item.Basic)
            {
                column.Add(item.Name, item.Header);
            }
        }
        return column;
    }

    /// <summary>
    /// The complement of GetBasicColumns, so together they put each column in exactly one pool.
    /// </summary>
    private Dictionary<string, string> GetExtendColumns(List<ConfigCol> configCol)
    {
        Dictionary<string, string> column = new Dictionary<string, string>();
        foreach (var item in configCol)
        {
            if (!item.Basic)
            {
                column.Add(item.Name, item.Header);
            }
        }
        return column;
    }


    /// <summary>
    /// Works in two passes. First every column is hidden or shown according to whether its header
    /// is in showColName, and its Order is reset to -1. Then each shown header gets its position as
    /// Order. For example, showColName [Open, Close] gives Open order 0 and Close order 1, and
    /// every other column is hidden with order -1.
    /// </summary>
    public void SaveColumnsResult()
    {
        try
        {
            //移除所有配置的显示项
            foreach (var item in stockColumn.LstCols)
            {
                if (showColName.Contains(item.Header))
                {
                    item.Vis = true;
                }
                else
                {
                    item.Vis = false;
                }
                    item.Order = -1;
                }
            //添加所有配置的显示项
            for (int i = 0; i < showColName.Count; i++)
                {
                    // Finds the first column with this header; if headers repeat, only that first
                    // column gets an Order.
                    var column = stockColumn.LstCols.FirstOrDefault(q => q.Header == showColName[i]);
                    column.Order = i;
                }
            }
            catch
            {
                // Any exception is logged with a fixed message, and columns already updated keep
                // their new values.
                UcfContext.LogError("保存配置项失败", null);
            }
        }
    /// <summary>
    /// 默认配置
    /// </summary>
    public void DefaultColumnsResult()
    {
        try
        {
            foreach (var item in stockColumn.LstCols)
            {
                if (item.DefaultOrder >= 0)
                {
                    item.Vis = true;
                    item.Order = item.DefaultOrder;
                }
                else
                {
                    item.Order = -1;
                    item.Vis = false;
                }
            }

        }
        catch
        {
            UcfContext.LogError("刷新行情界面显示项失败", null);
        }
    }
}
}
