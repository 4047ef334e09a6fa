/*
 * Loads goods information through an asynchronous T2 query and publishes the result to GlobalData.
 * RefreshCurrent starts the query, and the callback normalises the returned table. Each row is
 * then turned into a GoodsInfo_ys on a worker task. A continuation stores the resulting collection
 * here and in GlobalData, and sets the found flag. DealDt also records in
 * GlobalData.UFTGoodsInfoDic whether any rows arrived. A single shared instance is handed out by
 * GetGoodsInfoVm.
 */
using System.Collections.ObjectModel;

namespace EntrustAll.ViewModel
{
    public class GoodsInfoViewModel_YS : TORREBEX.WPF.Core.ViewModelBase
    {
        private System.Collections.Generic.Dictionary<string, string> dicGoodsInfo;

        /// <summary>
        /// Replaced as a whole by the task continuation, never changed in place, and also shared
        /// through GlobalData.goodInfoList_ys.
        /// </summary>
        public ObservableCollection<COM.Model.GoodsInfo_ys> LstGoodsInfo;                            
        private static GoodsInfoViewModel_YS goodsInfoVm;
        /// <summary>
        /// Lazily creates the shared instance on first call, and returns that same object after
        /// that.
        /// </summary>
        public static GoodsInfoViewModel_YS GetGoodsInfoVm()
        {
            if (goodsInfoVm == null)
            {
                goodsInfoVm = new GoodsInfoViewModel_YS();
            }
            return goodsInfoVm;
        }
        
        public void RefreshCurrent()
        {
            GoodsInfoQuery();
        }
        private void GoodsInfoQuery()
        {
            // An empty string and "26" are passed as query arguments. A false return only logs a
            // failure; the result itself arrives later through CallbackGoodInfo.
            if (!Galriro.SpotSale.T2.T2Func.GetGoodsInfo("", CallbackGoodInfo,"26"))
            {
                TORREBEX.WPF.Core.UcfContext.LogInfo("查询预售商品信息失败");
            }
            TORREBEX.WPF.Core.UcfContext.LogInfo("查询预售商品信息");
        }

        private void CallbackGoodInfo(TORREBEX.Communication.IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            // The table is adjusted for the QueryGoodInfo command on the callback thread before it
            // is passed to the worker task.
            COM.T2.T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryGoodInfo, dataTable);
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                return DealDt(dataTable);
            }).ContinueWith((System.Threading.Tasks.Task<ObservableCollection<COM.Model.GoodsInfo_ys>> t) =>
            {
                // Runs after DealDt finishes. It sets the list, the global copy and
                // GoodInfoFind_ys to true, so the found flag is set even when the list is empty.
                LstGoodsInfo = t.Result;
                COM.Model.GlobalData.goodInfoList_ys = LstGoodsInfo;
                COM.Model.GlobalData.GoodInfoFind_ys = true;
            });
        }
        private ObservableCollection<COM.Model.GoodsInfo_ys> DealDt(System.Data.DataTable dt)
        {
            // The flag starts out true and is set back to false when the table is null or has no
            // rows. Both cases return an empty collection.
            COM.Model.GlobalData.UFTGoodsInfoDic[11115] = true;
            ObservableCollection<COM.Model.GoodsInfo_ys> LstGoodsInfo_yss = new ObservableCollection<COM.Model.GoodsInfo_ys>();
            if (dt != null)
            {
                if (dt.Rows.Count == 0)
                {
                    COM.Model.GlobalData.UFTGoodsInfoDic[11115] = false;
                    return LstGoodsInfo_yss;
                }
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    COM.Model.GoodsInfo_ys entity = new COM.Model.GoodsInfo_ys();
                    entity.GoodCode = COM.XmlOperate.FormatterHelper.GetColStringValue(dt, dr, "goods_code");
                    entity.StockName = COM.XmlOperate.FormatterHelper.GetColStringValue(dt, dr, "goods_name");
                    // exchange_unit and min_limit_amount are read through GetColIntValue with 1 as
                    // the extra argument, while the three price columns are parsed from their
                    // string form with Convert.ToDecimal.
                    entity.StepAmount = COM.XmlOperate.FormatterHelper.GetColIntValue(dt, dr, "exchange_unit", 1);
                    entity.MaketId = COM.XmlOperate.FormatterHelper.GetColStringValue(dt, dr, "market_id");
                    entity.StepPrice = System.Convert.ToDecimal(dr["price_step_t"].ToString());
                    // The display format and decimal count are both derived from the row's price
                    // step.
                    entity.FormatPrice = PRIVIRIO.Controls.BizHelper.PriceHelper.GetDecimalFormat(entity.StepPrice);
                    entity.DecimalCount = PRIVIRIO.Controls.BizHelper.PriceHelper.GetDecimalCount(entity.StepPrice);
                    entity.UpPrice = System.Convert.ToDecimal(dr["uplimited_price_t"].ToString());
                    entity.DownPrice = System.Convert.ToDecimal(dr["downlimited_price_t"].ToString());
                    entity.minAmount = COM.XmlOperate.FormatterHelper.GetColIntValue(dt, dr, "min_limit_amount", 1);
                    LstGoodsInfo_yss.Add(entity);
                }
            }
            else
            {
                COM.Model.GlobalData.UFTGoodsInfoDic[11115] = false;
            }
            return LstGoodsInfo_yss;
        }
    }
}
