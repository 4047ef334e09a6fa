/*
 * Base view model for K-line data that talks to both a remote K-line store and a local database.
 * DeleteLastData asks the remote store how many rows share the last bar's time, then removes that
 * many rows locally. SaveKLineData fetches up to 1000 bars from the quotation service and hands
 * them to the local table for the product and period.
 */
using TORREBEX.WPF.Core;
using System.Windows;
using H5SDK.Connection;
using Alnonex.Framework.H5Common;
using System.Collections;
using System.Linq;
using Alnonex.Framework.H5Service;
using COM.QuotationDataBase;

namespace PRIVIRIO.Controls.BaseClass
{
    public class KLineBase : ViewModelBase
    {
        public static object locker = new object();

        /// <summary>
        /// Milliseconds to wait for the K-line store's answer.
        /// </summary>
        protected const int HQ_TIMEOUT = 10000;

        #region K线数据初始化 相关K线数据类型都要调用此方法
        /// <summary>
        /// K线数据初始化 相关K线数据类型都要调用此方法
        /// </summary>
        public virtual KLine InitialKLineData(Peroid klineType, string prodCode, string hqTypeCode)
        {
           return null;
        }
        #endregion

        #region 删除最后一根k线根数据库的数据
        /// <summary>
        /// 删除最后一根k线根数据库的数据
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="tableName"></param>
        /// <param name="lastItem"></param>
        public void DeleteLastData(string baseName, string tableName, Kentity lastItem)
        {
            // The table argument carries a where-clause on lastItem.TIME, so the query counts only
            // rows at that bar's time.
            packet req = h5Helper.GetPacket(baseName, tableName + " where datetime=" + lastItem.TIME + "", 1);
            packet res = null;
            // Blocks for at most HQ_TIMEOUT (10 seconds); if res is still null afterwards, no
            // local rows are deleted.
            connManager.client.sendAndWait(req, ref res, HQ_TIMEOUT);
            if (res != null)
            {
                int num = res.GetInt("num");
                // Removes num rows from the front of the local table, one call each; a num of 0
                // deletes nothing.
                for (int i = 0; i < num; i++)
                {
                    sqlData.DeleteFirstData(baseName, tableName, new ArrayList());
                }
            }
        }
        #endregion

        #region 保存K线数据到本地库
        /// <summary>
        /// 保存K线数据到本地库（库名为代码，表名为代码加周期）
        /// </summary>
        protected const int SAVE_KLINE_COUNT = 1000;

        public void SaveKLineData(Peroid klineType, string prodCode, string hqTypeCode)
        {
            // The market key is the text before the first dot, so "ABC.D" looks up "ABC"; a key
            // absent from the dictionary throws.
            int marketNo = H5CommonData.MicMarketNoDic[hqTypeCode.Split('.').First()];
            KLine kline = H5ServiceCaller.GetKline(marketNo, prodCode, klineType, Kmode.UnDResumtion, SAVE_KLINE_COUNT, SearchDirection.BACK);
            // A null answer or null bar list leaves the local table untouched.
            if (kline != null && kline.kList != null)
            {
                OprateDataBase.Instance.ReloadTable<Kentity>(kline.kList, prodCode, prodCode + klineType);
            }
        }
        #endregion

        #region 获取文件名
        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="klineType"></param>
        /// <returns></returns>
        private string GetDBFileName(string prodCode, Peroid klineType)
        {
            string dbFile = "";
            return dbFile;
        }
        
        #endregion
    }
}
