/*
 * The view model holds a window's stock-group data: the group names, the stocks of the current
 * group, the full stock list and the current group name. Each setter raises a change notification
 * under its own property name, so bindings follow replacements of whole collections. Its methods
 * build request lists from the current group, send deletion requests, import or export a group
 * through a file, and turn objects into a DataTable of string columns captioned by a dictionary.
 * The current group name must be set before DelStock, BoundIn or Export run, because each reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using TORREBEX.WPF.Core;
using TORREBEX.Communication;
using COM.Model;
using COM;
using COM.T2;
using COM.OpDataBase;
using TORREBEX.Tools;
using H5CommonClass;
using COM.HSCustomWnd;
using COM.CommService;
using System.Data;

namespace PRIVIRIO.Controls
{
    public class CustomSelViewModel:ViewModelBase
    {
        
        /// <summary>
        /// Holds the name of the group chosen in the window, which requests and exported table
        /// names use.
        /// </summary>
        private String curlistBoxItem;
        //自选名
        private ObservableCollection<string> optionalNameList;
        public ObservableCollection<String> OptionalNameList
        {
            get
            {
                return optionalNameList;
            }
            set
            {
                optionalNameList = value;
                // The string passed must match the property name exactly, or bound controls miss
                // the update.
                DoPropertyChanged("OptionalNameList");
            }
        }
        //当前自选的股票集合
        private ObservableCollection<Stock> curOptionalStockList;
        public ObservableCollection<Stock> CurOptionalStockList
        {
            get
            {
                return curOptionalStockList;
            }
            set
            {
                curOptionalStockList = value;
                DoPropertyChanged("CurOptionalStockList");
            }
        }
        /// <summary>
        /// 获取股票代码，交易市场
        /// </summary>
        /// <returns></returns>
        public  List<StockXMLIn> GetSelStock()
        { 
            // A null or empty current list yields the four fixed codes below. Otherwise there is
            // one entry per stock code, in list order.
            List<StockXMLIn> tempList = new List<StockXMLIn>();
            //上证指数 深圳成指 创业板 中小板
            if (CurOptionalStockList==null||CurOptionalStockList.Count==0)
            {
                StockXMLIn stockxml = new StockXMLIn();
                stockxml.sp_list_code = "999999";
                tempList.Add(stockxml);
                StockXMLIn stockxml2 = new StockXMLIn();
                stockxml2.sp_list_code = "399001";
                tempList.Add(stockxml2);
                StockXMLIn stockxml3 = new StockXMLIn();
                stockxml3.sp_list_code = "399006";
                tempList.Add(stockxml3);
                StockXMLIn stockxml4 = new StockXMLIn();
                stockxml4.sp_list_code = "399005";
                tempList.Add(stockxml4);
            }
           
            else{
                foreach (var item in CurOptionalStockList)
                {
                    StockXMLIn stockxml = new StockXMLIn();
                    stockxml.sp_list_code = item.StockCode;
                    tempList.Add(stockxml);
                }
            }
            return tempList; 
        }
        /// <summary>
        /// 删除自选股
        /// </summary>
        /// <param name="selectItem"></param>
        public void DelStock(Stock selectItem)
        { 
            
            //删除本地记录
            String[] paraArray = { 
                             "HSZXADM",
                            selectItem.Market.ToString(),
                            selectItem.StockCode,
                            CurListBoxItem,
                            "0" };
            Alnonex.H5.WebClientService.HSWebClient client = QuotationHelper.getClientInstance();
            int autoid =  client.sendRequest<Int32>("atmg_zx_saopzx", paraArray);
            StockXMLIn stockxmlIn = new StockXMLIn();
            stockxmlIn.sp_list_code=selectItem.StockCode;
            int resu = client.sendRequest<Int32>("atmg_zx_delzx", stockxmlIn);
           
            

        }
        /// <summary>
        /// 业务辅助导入
        /// </summary>
        /// <param name="fileName"></param>
        public void BoundIn(String fileName,int flag)
        {
            // This assigns a new collection, not a modified one, so the setter's notification
            // makes bound lists switch to the imported stocks.
            CurOptionalStockList = OptionalDataProvider.GetStockByFile(fileName, CurListBoxItem, flag);
        }
        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="tempList"></param>
        public void Export(String fileName, List<StockXMLIn> tempList)
        {
            // The request entries are turned into Stock objects. They are then written as a table
            // named after the current group with the 代码 and 名称 columns.
            var entityList = CommService.STKList2StockList(tempList);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("StockCode", "代码");
            dic.Add("StockName", "名称");
            DataTable dt = CustomSelViewModel.ConvertToDataTable<Stock>(entityList.ToList(), CurListBoxItem, dic);
            H5CommonClass.ExcelUtility.ExportByNPOI<Stock>(dt, fileName);
        }

        /// <summary>
        /// This returns null for a null or empty list, so callers must check the result. Only
        /// members of T whose names are keys in columnCaptions become columns, and keys with no
        /// matching member are ignored.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(List<T> entityList, string tableName, Dictionary<string, string> columnCaptions)
                
        {
            

            if(null==entityList || entityList.Count==0)
                return null;

			// 此版本只导出传入的属性或字段
            var propertyInfos = from p in typeof(T).GetProperties()
                                where columnCaptions.ContainsKey(p.Name)
                                select p.Name;

            // Public fields are matched the same way as properties. Their columns are added after
            // all property columns.
            var fieldsInfos = from p in typeof(T).GetFields()
                              where columnCaptions.ContainsKey(p.Name)
                              select p.Name;

            DataTable dtOut = new DataTable();
            // The table name is the given name plus ".xls", so an empty name gives ".xls".
            dtOut.TableName = tableName + ".xls";
            foreach (string propertyName in propertyInfos)
                dtOut.Columns.Add(columnCaptions[propertyName], typeof(string));
            foreach (string fieldName in fieldsInfos)
                dtOut.Columns.Add(columnCaptions[fieldName], typeof(string));

            // Values are read through each entity's runtime type. For example, with captions
            // {StockCode: 代码, StockName: 名称}, one Stock gives one row with its code under 代码 and
            // its name under 名称.
            foreach (T entity in entityList)
            {
                DataRow row = dtOut.NewRow();
                foreach (string propertyName in propertyInfos)
                    row[columnCaptions[propertyName]] = entity.GetType().GetProperty(propertyName).GetValue(entity, null);
                foreach (string fieldName in fieldsInfos)
                    row[columnCaptions[fieldName]] = entity.GetType().GetField(fieldName).GetValue(entity);
				dtOut.Rows.Add(row);
            }

			return dtOut;
		}
        /// <summary>
        /// 对lb_template当前item的更改
        /// </summary>
        public String CurListBoxItem
        {
            get
            {
                return curlistBoxItem;
            }
            set
            {
                curlistBoxItem = value;
                DoPropertyChanged("CurListBoxItem");
             }
        }
        /// <summary>
        /// Backs StockDataSource, the full stock list that the constructor of CustomSel fills from
        /// the database.
        /// </summary>
        private ObservableCollection<Stock> stockDataSource;
        /// <summary>
        /// lb_suggest中显示的所有stock
        /// </summary>
        public ObservableCollection<Stock> StockDataSource
        {
            get { return stockDataSource; }
            set
            {
                stockDataSource = value;
                DoPropertyChanged("StockDataSource");
            }
        }

    }
}
