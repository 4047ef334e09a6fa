/*
 * Loads a balance-sheet query result from an ESB service into a bindable list of AssetModel rows
 * for a WPF view, through one shared instance. RefreshAsset shows the loading indicator, clears
 * the list and starts a task that builds a request from a cached DataRow and sends it with
 * CallbackAsset as the reply handler. CallbackAsset parses the returned content table with
 * DealAssetDt, sets the stripe, red and highlight flags on each row, and adds the rows through the
 * dispatcher. It then takes the third-from-last row as the current asset model, and may keep it as
 * TmpAssetData and recalculate from it. FundDataItems is rebuilt from TmpAssetData as a list of
 * labelled values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Privirio.Continuous.T2;
using System.Data;
using TORREBEX.Communication;
using System.Windows.Resources;
using System.Windows.Interop;
using COM.T2;
using DB.Database;
using COM.Model;
using System.Threading.Tasks;
using COM.XmlOperate.MyGrid;
using Privirio.Continuous.Home;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class AssetQueryViewModel:QueryViewModelBase
    {
        /// <summary>
        /// Backing field for the shared instance, created on the first call to GetAssetVm and
        /// returned by every later call.
        /// </summary>
        private static AssetQueryViewModel assetVm;
        private Dictionary<string, string> dicAsset;
        private Visibility assetVis;
        /// <summary>
        /// Request row, read once from BLocalQuery on the first query and reused by every later
        /// refresh. It supplies the request fields, the CmccCode_ID test in DealAssetDt and
        /// SSPERFORMFACTOR in GetDefaultFundDataItems.
        /// </summary>
        private DataRow BanlanceQueryData;
        /// <summary>
        /// Holds the third-from-last row only when its balanceoftrusteeship matches AssetSupportID.
        /// It is null until that happens, and GetDefaultFundDataItems reads it.
        /// </summary>
        private AssetModel TmpAssetData;
        
        /// <summary>
        /// Private, so code outside the class can only reach the instance through GetAssetVm.
        /// </summary>
        private AssetQueryViewModel()
        {
        }

        public static AssetQueryViewModel GetAssetVm()
        {
            return assetVm ?? (assetVm = new AssetQueryViewModel());
        }

        /// <summary>
        /// 显示进度框属性
        /// </summary>
        public Visibility AssetVis
        {
            get
            {
                return this.assetVis;
            }
            set
            {
                this.assetVis = value;
                // The string passed here must match the property name exactly, or bindings on
                // AssetVis are not refreshed.
                NotifyOfPropertyChange("AssetVis");
            }
        }



        /// <summary>
        /// 查询数据集合
        /// </summary>
        public ObservableCollection<AssetModel> LstAsset
        {
            get;
            set;
        }



        /// <summary>
        /// 备份查询数据集合
        /// </summary>
        public ObservableCollection<FundDataItem> FundDataItems
        {
            get;
            set;
        }



        /// <summary>
        /// 刷新当前日期查询
        /// </summary>
        public override void RefreshCurrent()
        {
            this.RefreshAsset();
        }

        /// <summary>
        /// 刷新资产负债查询
        /// </summary>
        public void RefreshAsset()
        {
            // Shown before the request starts. It is hidden again by iu, by CallbackAsset, or by
            // AsyncQueryAsset when the send returns nothing.
            this.AssetVis = Visibility.Visible;
            if (null==LstAsset)
            {
                // The list is created before the dispatcher call below, because that call clears
                // it.
                LstAsset=new ObservableCollection<AssetModel>();
                
            }
            // Clearing goes through the dispatcher, like the other changes to LstAsset, so the
            // bound view sees the change on its own thread.
            AppEx.DispatcherInvoke(()=>LstAsset.Clear());
            List<Task<ObservableCollection<AssetModel>>> lstTask=new List<Task<ObservableCollection<AssetModel>>>();

            //查询数据
            Task<ObservableCollection<AssetModel>> t=new Task<ObservableCollection<AssetModel>>(delegate()
                {
                    // The rows reach the view through CallbackAsset, which the ESB client calls,
                    // not through the task's return value.
                    AsyncQueryAsset();
                    return null;
                });
            lstTask.Add(t);

            foreach (Task<ObservableCollection<AssetModel>> task in lstTask)
            {
                // The continuation is attached before Start, so iu runs once the task finishes,
                // whether it ran to completion or threw.
                task.ContinueWith(iu);
                
                task.Start();
            }

        }

        /// <summary>
        /// Continuation of the query task. Wait returns at once for a finished task but rethrows
        /// its exception. Under a lock on this instance, a non-null result replaces the list
        /// contents with striped rows and refreshes FundDataItems. The indicator is then collapsed.
        /// </summary>
        private void iu(Task<ObservableCollection<AssetModel>> t)
        {
            t.Wait();

            lock (this)
            {
                ObservableCollection<AssetModel> tmpLstAsset = t.Result;
                int i = 0;

                if (null != tmpLstAsset)
                {
                    if (null == LstAsset)
                    {
                        LstAsset = new ObservableCollection<AssetModel>();
                    }
                    AppEx.DispatcherInvoke(() => LstAsset.Clear());


                    foreach (AssetModel item in tmpLstAsset)
                    {
                        // Stripes by position: indexes 0, 1, 2, 3 give IsSecondRow false, true,
                        // false, true.
                        if (0 == i % 2)
                        {
                            item.IsSecondRow = false;
                        }
                        else
                        {
                            item.IsSecondRow = true;
                        }

                        i++;



                        AppEx.DispatcherInvokeAtLast(() => LstAsset.Add(item));
                    }

                    //缓存结果
                    UpdateFundDataItems();
                }

                this.AssetVis = Visibility.Collapsed;

            }
        }

        /// <summary>
        /// 异步请求资产负债
        /// </summary>
        private void AsyncQueryAsset()
        {
            // Loaded only once, so later refreshes send the same row until this field is set to
            // something else.
            if (null == BanlanceQueryData)
            {
                BanlanceQueryData = BLocalQuery.GetDataRow();
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The request carries the configured serial number plus six values copied from the
            // request row. Only YW_CODE is converted to trimmed text; the others are passed as
            // stored objects.
            dic.Add(PrivirioField.JYLS, ConfigDef.Serial);
            dic.Add(PrivirioField.YW_CODE, BanlanceQueryData[PrivirioField.YW_CODE].ToString().Trim());
            dic.Add(PrivirioField.JYS, BanlanceQueryData[PrivirioField.JYS]);
            dic.Add(PrivirioField.ZQDM, BanlanceQueryData[PrivirioField.ZQDM]);
            dic.Add(PrivirioField.CRQ, BanlanceQueryData[PrivirioField.CRQ]);
            dic.Add(PrivirioField.YSR, BanlanceQueryData[PrivirioField.YSR]);
            dic.Add(PrivirioField.ItemList, BanlanceQueryData[PrivirioField.ItemList]);

            


            // A null or empty string from SendSync is treated as a failed send, and the indicator
            // is hidden here.
            if (string.IsNullOrEmpty(new ESBClient().SendSync(dic, this.CallbackAsset)))
            {
                AssetVis = Visibility.Collapsed;
            }
            EzCache.DispatcherInvokeBufferProc();
        }

        /// <summary>
        /// 异步请求回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackAsset(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A null or empty table hides the indicator and leaves LstAsset as RefreshAsset left
            // it, already cleared.
            if (null == dataTable || dataTable.Rows.Count <= 0)
            {
                this.AssetVis = Visibility.Collapsed;
                return;
            }

            // The wrapper splits the reply into a title table and a content table. Only the
            // content is turned into rows.
            FundQueryResultModelEx result = new FundQueryResultModelEx(dataTable);

            //查询表为表头
            DataTable t2Title = result.Title;
            //查询表为内容
            DataTable t2Content = result.Content;

            // Null when DealAssetDt hit any parse error. The list is then left untouched, but the
            // indicator is still hidden below.
            ObservableCollection<AssetModel> tmpLstAsset = DealAssetDt(t2Content);

            int i = 0;

            if (null != tmpLstAsset)
            {
                if (null == LstAsset)
                {
                    LstAsset = new ObservableCollection<AssetModel>();
                }

                AppEx.DispatcherInvoke(() => LstAsset.Clear());


                foreach (AssetModel item in tmpLstAsset)
                {

                    //   （1）、具体数值“负数”、“盈亏”列内容用红色显示
                    //     （2）、合计行、交易情况合计行，内容用高亮显示

                    if (IsHighlightColomn(item.sploantype) || (i >= tmpLstAsset.Count - 3))
                    {
                        // The test runs before i is incremented, so i is the row's own index. With
                        // 10 rows, indexes 7, 8 and 9 (the last three) turn red, as do rows whose
                        // sploantype is listed in the HighlightColomn/Name2 setting.
                        item.IsCell_Red = true;
                    }
                    else
                    {
                        item.IsCell_Red = false;
                    }


                    if (0 == i % 2)
                    {
                        item.IsSecondRow = false;
                    }
                    else
                    {
                        item.IsSecondRow = true;
                    }

                    i++;


                    //   （1）、具体数值“负数”、“盈亏”列内容用红色显示
                    //     （2）、合计行、交易情况合计行，内容用高亮显示

                    if (item.sploantype.Replace("&nbsp;", "") == "净值" || (i >= tmpLstAsset.Count - 4))
                    {
                        // This test runs after the increment, so i is the index plus one. With 10
                        // rows, i >= 6 holds for indexes 5 to 9, the last five rows. Rows whose
                        // label reads 净值 once every &nbsp; is removed are highlighted too. With
                        // four rows or fewer, every row is highlighted.
                        item.IsHighLight = true;
                    }
                    else
                    {
                        item.IsHighLight = false;
                    }

                    AppEx.DispatcherInvoke(() => LstAsset.Add(item));
                }

                //更新缓存
                UpdateFundDataItems();
            }

            this.AssetVis = Visibility.Collapsed;


            // The third-from-last entry of LstAsset is read right after its rows were sent through
            // the dispatcher. Fewer than three entries skips this step.
            if (null != LstAsset && LstAsset.Count >= 3)
            {

                AssetModel tempModel = LstAsset[LstAsset.Count - 3];
                // Any non-null row found here becomes AssetModelCur, whether or not it matched
                // AssetSupportID.
                if (null != tempModel)
                {
                    // The value is formatted with {0} and compared as text with AssetSupportID. A
                    // match keeps the row as TmpAssetData and recalculates from it. The new
                    // VwDapper4asset is published as GetLatestInstance only after
                    // AssetModelReCalculateHolder returns.
                    if (ConfigDef.InternalPara.AssetSupportID == GetPropertyValue(tempModel, "balanceoftrusteeship", "{0}"))
                    {
                        this.TmpAssetData = tempModel;
                        VwDapper4asset controlDapper4FundCalculate = new VwDapper4asset();

                        this.AssetModelReCalculateHolder(tempModel);

                        VwDapper4asset.GetLatestInstance = controlDapper4FundCalculate;
                    }

                    //更新当前资产负债对象
                    QueryViewModelHolder1.Instance.AssetModelCur = tempModel;
                }
            }

        }


        /// <summary>
        /// 处理资产负债数据
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<AssetModel> DealAssetDt(DataTable dt)
        {
            // Any exception stops the whole loop, and no rows are returned.
            ObservableCollection<AssetModel> lstAsset = new ObservableCollection<AssetModel>();

            try
            {


                // Each content row becomes one AssetModel. Columns are matched by exact name, and
                // columns that match no branch are ignored.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    AssetModel assetData = new AssetModel();
                    foreach (DataColumn col in dt.Columns)
                    {
                        if ((col.ColumnName == PrivirioField.sploantype))
                        {
                            // The trimmed label starts with a one-digit indent level, which is
                            // multiplied by 10, and the label text follows it. For example, "2现金"
                            // gives an indent of 20 and the label "现金". A label that is empty or
                            // does not start with a digit throws.
                            int indent = Convert.ToInt32(dt.Rows[i][col.ColumnName].ToString().Trim().Substring(0, 1)) * 10;
                            assetData.sploantype = dt.Rows[i][col.ColumnName].ToString().Trim().Substring(1);
                            assetData.atIndent.Length = indent;
                        }
                        else if ((col.ColumnName == PrivirioField.SpBalanceOfTustees) ||
                                   (col.ColumnName == PrivirioField.SpShareNet) ||
                                   (col.ColumnName == PrivirioField.SpUnitNatAssetValue) ||
                                   (col.ColumnName == PrivirioField.SpTotalNetAssetValue) ||
                                   (col.ColumnName == PrivirioField.SpShareNetAm) ||
                                   (col.ColumnName == PrivirioField.SpTotalNetAssetValueAm))
                        {

                            // All six columns write the same atBalanceOfTrusteeship field, so the
                            // last non-empty one in column order wins. The N4 format rounds to
                            // four decimals with grouping: 1234.5 becomes "1,234.5000" under a
                            // culture that groups with commas.
                            if (dt.Rows[i][col.ColumnName].ToString().Equals("") == false)
                            {
                                string value1 = dt.Rows[i][col.ColumnName].ToString();
                                value1 = ConfigDef.GetHandleValue(value1);
                                string value = "{0:N4}";
                                value = String.Format(value, Convert.ToDecimal(value1));
                                assetData.atBalanceOfTrustees = value;
                            }

                        }
                        else if ((col.ColumnName == PrivirioField.OfBalanceOfTustees))
                        {
                            if (dt.Rows[i][col.ColumnName].ToString().Equals("") == false)
                            {
                                string value1 = dt.Rows[i][col.ColumnName].ToString();
                                value1 = ConfigDef.GetHandleValue(value1);
                                string value = "{0:N4}";
                                value = String.Format(value, Convert.ToDecimal(value1));
                                assetData.ofBalanceOfTrustees = value;
                            }
                        }
                        else if ((col.ColumnName == PrivirioField.OfShareNet) ||
                                   (col.ColumnName == PrivirioField.OfUnitNatAssetValue) ||
                                   (col.ColumnName == PrivirioField.OfTotalNetAssetValue) ||
                                   (col.ColumnName == PrivirioField.OfShareNetAm) ||
                                   (col.ColumnName == PrivirioField.OfTotalNetAssetValueAm))
                        {
                            // Stored as raw text with no number formatting. As above, the last
                            // non-empty column of the five wins.
                            if (dt.Rows[i][col.ColumnName].ToString().Equals("") == false)
                            {
                                assetData.ofShareNet = dt.Rows[i][col.ColumnName].ToString();
                            }

                        }
                        else if ((col.ColumnName == PrivirioField.ofBalanceOfTustees))
                        {
                        }
                        else if (col.ColumnName.StartsWith(PrivirioField.RowKey))
                        {
                            // Each RowKey-prefixed value goes to two places: a decimal in
                            // AssetxtArgs and N4 text on the model under the same column name.
                            if (dt.Rows[i][col.ColumnName].ToString().Equals("") == false)
                            {
                                string value1 = dt.Rows[i][col.ColumnName].ToString();

                                if (true)
                                {
                                    //在【基金资产负债表】的风险准备金项目，处理后为"#"。
                                    //模拟T＋1第一天运行情况的时候，风险准备金的科目为"#"，影响资产负债查询结果，需要转化为降为转化为0的数值。

                                    if (this.BanlanceQueryData[Privirio.Continuous.T2.PrivirioField.CmccCode_ID] as string == ConfigDef.InternalPara.CmccCodeID)
                                    {
                                        // The "#" to "0" swap applies only when the request row's
                                        // CmccCode_ID equals the configured CmccCodeID. In any
                                        // other case "#" reaches the decimal conversion as it is.
                                        if (value1 == "#")
                                        {
                                            value1 = "0";
                                        }
                                    }
                                }


                                value1 = ConfigDef.GetHandleValue(value1);

                                string value2 = "{0:N4}";
                                try
                                {
                                    // Round-trips through the N4 text, so the stored decimal is
                                    // rounded to four places: 1234.56789 becomes "1,234.5679" and
                                    // then 1234.5679. A failure here is only logged, but the
                                    // unguarded conversion just below uses the same input.
                                    AssetxtArgs[col.ColumnName] = Convert.ToDecimal(String.Format(value2, Convert.ToDecimal(value1)));
                                }
                                catch (Exception ex1)
                                {
                                    FundQueryViewModelBase.EnLog("Error", "stack: " + ex1.StackTrace + "\r\n" + ex1.Message);
                                }


                                value2 = String.Format(value2, Convert.ToDecimal(value1));

                                assetData.SetPropertyValue(col.ColumnName, value2);
                            }

                        }

                    }//end for each .... 

                    lstAsset.Add(assetData);
                }//end for

            }
            catch (Exception ex)
            {
                FundQueryViewModelBase.EnLog("DealAssetDt", "Stack:" + ex + "" + ex.StackTrace + "======" + ex.Message);
                return null;
            }

            return lstAsset;
        }

        /// <summary>
        /// 更新备份数据
        /// </summary>
        private void UpdateFundDataItems()
        {
            // TmpAssetData is assigned later in CallbackAsset, after this call. The items
            // therefore come from the row kept by an earlier response, or from null on the first
            // one, which makes most values empty.
            FundDataItems = GetDefaultFundDataItems(TmpAssetData);
        }

        /// <summary>
        /// 取初始资产负债
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private ObservableCollection<FundDataItem> GetDefaultFundDataItems(AssetModel model)
        {
            // Labels and property names are paired by position i - 1, and the number of pairs
            // comes from the AssetLiabilitys/count setting. There are 28 labels, so a count above
            // 28 throws.
            ObservableCollection<FundDataItem> items = new ObservableCollection<FundDataItem>();
            string[] asetNameArr = new string[] 
            {
                "证券清算款","交易保证金","银行存款","债券投资(净价)","债券投资(应收利息)","债券投资(估值增值)","资产支持证券投资(净价)","资产支持证券投资(应收利息)",
                "资产支持证券投资(估值增值)","股票投资(成本)","股票投资(估值增值)","衍生金融工具投资(成本)","衍生金融工具投资(估值增值)","基金投资(成本)","基金投资(估值增值)",
                "集合资产管理计划投资(成本)","合计","所有负债(估值费除外)","估值费","合计定增份额(已计提业绩报酬)","每份本期业绩报酬","每份应计提业绩报酬","每份基准净值",
                "上一开放日每份应付业绩报酬","合计定增份额(未计提业绩报酬)","预留份额","审慎份额","基金净值"
            };

            string[] propertyName = new string[] 
            {
                "BalanceOfTrusinJishu","basicRes","row11","row12","row13","row14","row15","row16",
                "row17","row18","row19","row20","row21","row22","row23",
                "row24","BalnceOfTrusinTrana","row25","row26","SpShareNet","SpUnitNatAssetValue","SpTotalNetAssetValue","mobu_trans_profit",
                "ReserveSpShareNet","ReserveSpUnitNatAssetValue","ReserveSpTotalNetAssetValue","PrudentialSpShareNet","PrudentialSpUnitNatAssetValue","PrudentialSpTotalNetAssetValue"
            };

            //150之前的行
            string[] row150Befores = new string[] 
            {
                "BalanceOfTrusin,","basicRes","row60"
            };

            // The configured count decides how many of the labels are emitted, starting from the
            // first.
            int rowCount = Convert.ToInt32(COM.XmlOperate.ConfigurationManage.GetInstance.GetConfig("AssetLiabilitys", "count"));

            int beforeBeginIndex = 0;
            int beforeEndIndex = 3;


            int beforeBeginIndex1 = 3;
            int beforeEndIndex1 = 5;

            int beforeBeginIndex2 = 5;
            int beforeEndIndex2 = -1;
            int i = 1;
            for (i = 1; i <= rowCount; i++)
            {
                // Positions 1 to 3 are handled here. Position 3 also falls within the second
                // range, but it never reaches that branch because this one is tested first.
                if (i >= beforeBeginIndex && (i <= beforeEndIndex || beforeEndIndex == -1))
                {
                    FundDataItem item = new FundDataItem();
                    item.ShowText = asetNameArr[i - 1];

                    item.Value = this.GetPropertyValue(model, propertyName[i - 1], "{0}");
                    if (item.ShowText == ConfigDef.InternalPara.ssLevelConst)//业绩报酬特别处理
                    {
                        // In this branch a label equal to ssLevelConst gets an empty value.
                        item.Value = "";
                    }
                    items.Add(item);
                }
                else if (i >= beforeBeginIndex1 && (i <= beforeEndIndex1 || beforeEndIndex1 == -1))
                {
                    FundDataItem item = new FundDataItem();
                    item.ShowText = asetNameArr[i - 1];

                    // Only positions 4 and 5 get this far, and they take the unformatted ToString
                    // value.
                    if (i == 1)
                    {
                        item.Value = this.GetPropertyValue(model, propertyName[i - 1], "{0}");
                    }
                    else
                    {
                        item.Value = GetPropertyValue(model, propertyName[i - 1], "");
                    }

                    if (item.ShowText == ConfigDef.InternalPara.ssLevelConst)//业绩报酬特别处理
                    {
                        // For ssLevelConst, the value is the request row's SSPERFORMFACTOR text
                        // followed by the literal row150Befores[1], "basicRes".
                        item.Value = BanlanceQueryData["SSPERFORMFACTOR"].ToString() + row150Befores[1];
                    }

                    items.Add(item);
                }
                else
                {
                    FundDataItem item = new FundDataItem();
                    item.ShowText = asetNameArr[i - 1];
                    // From position 6 on, positions 23, 25 and 28 go through string.Format with
                    // "{0}", and the rest use plain ToString.
                    if (i == 23 || i == 25 || i == 28)
                    {
                        item.Value = this.GetPropertyValue(model, propertyName[i - 1], "{0}");
                    }
                    else
                    {
                        item.Value = GetPropertyValue(model, propertyName[i - 1], "");
                    }

                    if (item.ShowText == ConfigDef.InternalPara.ssLevelConst)//业绩报酬特别处理
                    {
                        item.Value = BanlanceQueryData["SSPERFORMFACTOR"].ToString() + row150Befores[1];
                    }

                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Returns an empty string when the model or the property value is null. Otherwise it
        /// returns ToString, or string.Format when a format is given: "{0}" with 12.5 gives "12.5".
        /// </summary>
        private string GetPropertyValue(AssetModel model, string propertyName, string displayFormat)
        {
            object value = null == model ? null : model.GetPropertyValue(propertyName);

            if (null != value)
            {
                if (string.IsNullOrEmpty(displayFormat))
                {
                    return value.ToString();
                }
                else
                {
                    return string.Format(displayFormat, value);
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 是否为损益列
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private bool IsProfitLossColumn(string columnName)
        {
            return columnName.Equals(COM.XmlOperate.ConfigurationManage.GetInstance.GetConfig("HighlightColomn", "Name1"));
        }

        /// <summary>
        /// 是否为负值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsNegativeValue(string value)
        {
            // The value is trimmed before the test, so " -0.5" counts as negative. A null value
            // throws.
            return value.Trim().StartsWith("-");
        }

        /// <summary>
        /// 是否需要强制高亮
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsHighlightColomn(string value)
        {
            // The setting is split on commas without trimming and compared case-insensitively. "A,
            // B" yields " B", which does not match "B".
            string forceHightLightColoumns = COM.XmlOperate.ConfigurationManage.GetInstance.GetConfig("HighlightColomn", "Name2");
            foreach (string oneColomn in forceHightLightColoumns.Split(new char[] { ',' }))
            {
                if (0 == string.Compare(oneColomn, value, true))
                {
                    return true;
                }
            }
            return false;
        }

        #region Export2Excel
        public override bool Export2Excel(string file, out string result)
        {
            //取xml格式数据释放excel
            result = string.Empty;

            string xmlString = string.Empty;
            string templateFile = string.Empty;
            if (ConfigDef.InternalPara.ConfigName == COM.XmlOperate.ConfigurationManage.GetInstance.GetConfig("AlneViaJJConfig", "ConfigName"))
            {
                //资产负债表
                xmlString = FundImportAndDownLoader.FundImportAndDownLoader1.Instance.GetAssetExportXmlString();
                templateFile = ConfigDef.InternalPara.AssetSupportTitle + ".xml";
            }

            return true;
        }

        public override bool CanExport()
        {
            return true;
        }

        #endregion
    }
}
