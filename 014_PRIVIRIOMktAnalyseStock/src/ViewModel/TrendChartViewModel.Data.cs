using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Common.Context;
using COM.Model;
using DB.Database;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分时视图模型：周期名称、当前证券的行情请求参数、导出
    /// </summary>
    public partial class TrendChartViewModel
    {
        private const string str_Minute1 = "1分钟";
        private const string str_Minute5 = "5分钟";
        private const string str_FiveMinute = "5分钟线";
        private const string str_Min = "分钟";
        private const string str_Minute15 = "15分钟";
        private const string str_Minute30 = "30分钟";
        private const string str_Hour = "小时";
        private const string str_OneHour = "1小时";
        private const string str_TwoHour = "2小时";
        private const string str_Day = "日线";
        private const string str_Week = "周线";
        private const string str_Month = "月线";
        private const string str_LargeTime = "大周期";
        private const string str_DayMixTFM = "日线+30分钟";
        private const string str_DayMixOneHour = "日线+1小时";
        private const string str_WeekMixTFM = "周线+30分钟";

        /// <summary>默认证券：证券列表的第一只</summary>
        private string sz1
        {
            get { return Database.AllStockList?.Select(s => s.ProdCode).FirstOrDefault() ?? ""; }
        }

        /// <summary>当前证券的行情请求参数（市场号、代码）</summary>
        private SpotData _spotData
        {
            get
            {
                var data = new SpotData();
                if (CurrentStock != null)
                {
                    int no;
                    H5CommonData.MicMarketNoDic.TryGetValue(CurrentStock.StockMarket ?? "", out no);
                    data.MarketIndex = no;
                    data.Code = CurrentStock.ProdCode;
                    data.HaveQuotation = no != 0;
                }
                return data;
            }
        }

        /// <summary>行情日：今天</summary>
        private void SetConfigParam()
        {
            MarketDate = DateTime.Today;
        }

        /// <summary>界面资源中的文字（没有时为键）</summary>
        private object FindResource(string key)
        {
            return Application.Current?.TryFindResource(key) ?? key;
        }

        /// <summary>开盘价</summary>
        public string Open
        {
            get { return CurrentStock == null ? "0" : CurrentStock.OpenPrice.ToString(); }
        }

        /// <summary>当前的分时点</summary>
        public List<TrendInfo> CurTrendInfoList
        {
            get { return StockTrendInfo ?? new List<TrendInfo>(); }
        }

        /// <summary>分笔（时间、成交价）</summary>
        public List<FenbiItem> CurFenbiList { get; set; } = new List<FenbiItem>();

        /// <summary>导出的指标</summary>
        public List<int> IndexList { get; set; } = new List<int>();

        /// <summary>导出用的分时数据</summary>
        public List<TrendInfo> ChartDtList { get; set; }

        /// <summary>导出的指标格</summary>
        private List<float> gird;

        /// <summary>导出的分时行</summary>
        public List<string> TimeLineList { get; set; }

        private readonly TrendExportView baseView = new TrendExportView();

        private void LoadDataFromDBFile()
        {
            ChartDtList = CurTrendInfoList;
        }

        private void ConvertToExcelExportData()
        {
            baseView.ExportObject.CalculateTimeLineIndices(ChartDtList ?? CurTrendInfoList);
        }

        /// <summary>本地保存的某日分时</summary>
        private List<TrendInfo> Query(uint date, string code)
        {
            return new LocalMemoryDB().GetAllTrendInfos(code, date);
        }
    }

    /// <summary>一笔成交</summary>
    public class FenbiItem
    {
        public string Time { get; set; }
        public decimal TransPrice { get; set; }
    }

    /// <summary>
    /// 分时的导出：分时点的行（时间、价格、均价、成交量）写成逗号分隔的文件
    /// </summary>
    public class TrendExportView
    {
        public TrendExportObject ExportObject { get; } = new TrendExportObject();

        private List<string> rows = new List<string>();

        public void GetIndexValueBySelectIndex(int index, uint date)
        {
            ExportObject.Date = date;
        }

        public List<float> ConvertIndexGridList(List<float> grids)
        {
            return grids.ToList();
        }

        public void ExportData2FileRealTime(string path, string fileName, int count)
        {
            Write(path, fileName, ExportObject.Rows(0));
        }

        public List<string> ExportData2FromTimeLine(Stock stock, int preclose)
        {
            rows = ExportObject.Rows(preclose);
            return rows;
        }

        public void ExportData2FileTimeLine(string path, string fileName)
        {
            Write(path, fileName, rows);
        }

        private static void Write(string path, string fileName, List<string> lines)
        {
            Directory.CreateDirectory(path);
            File.WriteAllLines(Path.Combine(path, fileName + ".csv"), new[] { "时间,价格,均价,成交量,涨跌" }.Concat(lines), Encoding.UTF8);
        }
    }

    public class TrendExportObject
    {
        private List<TrendInfo> points = new List<TrendInfo>();

        public uint Date { get; set; }

        public void CalculateTimeLineIndices(List<TrendInfo> trend)
        {
            points = (trend ?? new List<TrendInfo>()).ToList();
        }

        /// <summary>行：时间、价格、均价、成交量、相对昨收（分）的涨跌</summary>
        public List<string> Rows(int preclose)
        {
            return points.Select(t => string.Join(",", t.date.ToString("yyyy-MM-dd HH:mm"), t.close, t.AvgPrice, t.volume,
                preclose == 0 ? 0 : t.close - preclose / 100m)).ToList();
        }
    }
}
