/*
 * Shows today's orders in a grid with a total row, and sends cancel and change requests for a
 * selected order. QueryTodayOrder, CancelOrder and ChangeOrder each build an XML request by string
 * concatenation and send it with XmlQueryWebService. All three route their replies to the same
 * Callback, which runs DealDt on a pool thread and hands the list to dl for assignment on the
 * context thread. DealDt merges consecutive rows sharing a BNID into one entry and rebuilds
 * LstSummery. The ISendEntrust members answer their caller with fixed flags, a count-based prompt
 * and ResultBoxMessage.
 */
using Privirio.SpotSale.Pickup.Extensions;
using Privirio.SpotSale.Pickup.Model;
using Privirio.SpotSale.Pickup.Util;
using Privirio.SpotSale.ViewModelBase;
using HSU.WPF.Core.Common;
using TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// 今日委托
    /// </summary>
    public class TodayOrderViewModel : DataGridViewModelBase, COM.TradeCore.ISendEntrust
    {
        private TodayOrderViewModel()
                : base(new Input().ShowInOtherBackgroud())
        {
        }

        public static TodayOrderViewModel GetVm()
        {
            var vm = CommCtrlRes.GetVm<TodayOrderViewModel>();
            return vm;
        }

        #region 撤单
        /// <summary>
        /// 撤单
        /// </summary>
        public void CancelOrder(TodayEntrustModel model)
        {
            //刷新时的记录数量
            RefreshCurrentCount = model.COUNT;

            #region 撤单用传参
            //撤单传参，以下入参中BNETYPE = 01为委托请求，BEOPERTYPE = 02撤单标识
            string _inParams = "<data>"
                                + "<TDABSHEADER>"
                                + "<BCODE>" + model.COMMODITYCLASS + "</BCODE>"
                                + "<BCNTPERTYPE>" + 1 + "</BCNTPERTYPE>"
                                + "<BNETYPE>" + "01" + "</BNETYPE>"
                                + "<BEOPERTYPE>" + "02" + "</BEOPERTYPE>"//01委托请求，02撤单请求，03 成交
                                + "<TRADEMRK>" + "G" + "</TRADEMRK>"
                                + "<MARKETNO>" + "S1" + "</MARKETNO>"
                                + "</TDABSHEADER>"
                                + "<TDABSBODY>"
                                + "<COMMODITYCLASS>" + model.COMMODITYCLASS + "</COMMODITYCLASS>" // 标的物统一代码
                                + "<BUYSALE>" + model.BUYSALE + "</BUYSALE>"
                                + "<BNID>" + model.BNID + "</BNID>" // 撤单时，部内合同编号一定要传，其他查询交易的交易码可以不传。
                                + "</TDABSBODY>"
                                + "</data>";

            string _outDT = "TRADE_CANCELORDER";
            string _outParams = string.Empty;

            // The reply goes through the same Callback as the daily query, so whatever table comes
            // back under TRADE_CANCELORDER is fed to DealDt and replaces LstTodayEntrust.
            // RefreshCurrentCount keeps model.COUNT until RefreshCurrent resets it to 0.
            T2ESBUtil.XmlQueryWebService(TradeCodeRepository.QUERY_HANGQING, _inParams, _outDT, _outParams, URL_XML, Callback);
            #endregion
        }
        #endregion

        #region 改单
        /// <summary>
        /// 改单
        /// </summary>
        public void ChangeOrder(TodayEntrustModel model)
        {
            // Same envelope as CancelOrder with BEOPERTYPE 03 in place of 02. COMMODITYCLASS,
            // BUYSALE and BNID come from the selected model and are spliced in by concatenation.
            string _inParams = "<data>"
                                + "<TDABSHEADER>"
                                + "<BCODE>" + model.COMMODITYCLASS + "</BCODE>"
                                + "<BCNTPERTYPE>" + 1 + "</BCNTPERTYPE>"
                                + "<BNETYPE>" + "01" + "</BNETYPE>"
                                + "<BEOPERTYPE>" + "03" + "</BEOPERTYPE>"//01委托请求，02撤单请求，03 成交
                                + "<TRADEMRK>" + "G" + "</TRADEMRK>"
                                + "<MARKETNO>" + "S1" + "</MARKETNO>"
                                + "</TDABSHEADER>"
                                + "<TDABSBODY>"
                                + "<COMMODITYCLASS>" + model.COMMODITYCLASS + "</COMMODITYCLASS>"// 标的物统一代码
                                + "<BUYSALE>" + model.BUYSALE + "</BUYSALE>"
                                + "<BNID>" + model.BNID + "</BNID>"// 撤单时，部内合同编号一定要传，其他查询交易的交易码可以不传。
                                + "</TDABSBODY>"
                                + "</data>";

            string _outDT = "TRADE_CANCELORDER";
            string _outParams = string.Empty;

            // Shares Callback and the TRADE_CANCELORDER table name with CancelOrder, so its reply
            // is handled the same way.
            T2ESBUtil.XmlQueryWebService(TradeCodeRepository.QUERY_HANGQING, _inParams, _outDT, _outParams, URL_XML, Callback);
        }
        #endregion

        #region 查询今日委托
        /// <summary>
        /// 查询今日委托
        /// </summary>
        private void QueryTodayOrder()
        {
            // Fixed header values with BEOPERTYPE 05. In the body, COMMODITYCLASS and BNID are
            // empty and only BUYSALE carries a value.
            string _inParams = "<data>"
                                + "<TDABSHEADER>"
                                + "<BCODE>" + "H" + "</BCODE>"
                                + "<BCNTPERTYPE>" + 1 + "</BCNTPERTYPE>"
                                + "<BNETYPE>" + "01" + "</BNETYPE>"
                                + "<BEOPERTYPE>" + "05" + "</BEOPERTYPE>"//01委托请求，02撤单请求，03 成交
                                + "<TRADEMRK>" + "G" + "</TRADEMRK>"
                                + "<MARKETNO>" + "S1" + "</MARKETNO>"
                                + "</TDABSHEADER>"
                                + "<TDABSBODY>"
                                + "<COMMODITYCLASS>" + "" + "</COMMODITYCLASS>" // 标的物统一代码
                                + "<BUYSALE>" + "CS" + "</BUYSALE>"
                                + "<BNID>" + "" + "</BNID>" // 撤单时，部内合同编号一定要传，其他查询交易的交易码可以不传。
                                + "</TDABSBODY>"
                                + "</data>";

            string _outDT = "TRADE_JRWT";
            string _outParams = string.Empty;

            T2ESBUtil.XmlQueryWebService(TradeCodeRepository.QUERY_HANGQING, _inParams, _outDT, _outParams, URL_XML, Callback);
        }

        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // ResultBox is shown for every reply, but the grid updates only on success, so a
            // failed query, cancel or change leaves the current list in place.
            ResultBox(esbmsg);

            if (esbmsg.IsSucceed)
            {
                this.LockIn(() =>
                {
                    //数据投射
                    Task<ObservableCollection<TodayEntrustModel>>.Factory
                           .StartNew(() => DealDt(dataTable))
                           .ContinueWith(dl);
                }, null);
            }
        }

        /// <summary>
        /// 加载今日委托
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<TodayEntrustModel> DealDt(DataTable dt)
        {

            //委托合并重新计算
            //当序号为0时，说明为开始记录，记录行序，及对应的价格、量；
            //当序号不为0时，已经存在一个重复序列，需计算该序列的价格、量；
            ObservableCollection<TodayEntrustModel> lst = new ObservableCollection<TodayEntrustModel>();

            // A null or empty table hides the grid and returns null before LstSummery is touched,
            // so the previous total row stays; dl then assigns null to LstTodayEntrust.
            if (dt.IsNullOrEmptyRows())
            {
                VisOrder = Visibility.Hidden;
                return null;
            }

            VisOrder = Visibility.Visible;

            //序号计数
            int i = 1;

            // Holds the previous row's model. It starts blank, and the i != 1 test keeps the first
            // row from being compared with it.
            TodayEntrustModel backModel = new TodayEntrustModel();

            //总价保留10位小数
            decimal totalPrice = 0.0000000000M;
            //总数量
            int totalVolume = 0;

            // Each row is compared only with the row just before it, so matching BNIDs merge only
            // when the table lists them next to each other.
            foreach (DataRow r in dt.Rows)
            {


                TodayEntrustModel model = new TodayEntrustModel();


                //委托序号
                model.No = i;
                // Trace: row A (BNID X, volume 100, value 500) becomes entry No 1, and i becomes
                // 2. The next row B (BNID X, volume 50, value 300) gives volume 150 and value (500
                // + 300) / 100 = 8, dividing by the previous entry's volume. It gets RECORDCOUNT 2
                // and replaces A in the list. A merged entry takes No = i without advancing the
                // counter.
                if (r["BNID"].ToStr().Equals(backModel.BNID) && i != 1)
                {
                    model.PURCHASEVOLUME = (int)(backModel.PURCHASEVOLUME + r["PURCHASEVOLUME"].ToInt());
                    model.PURCHASEBUYVALUE = (decimal)((backModel.PURCHASEBUYVALUE + r["PURCHASEBUYVALUE"].ToDecimal()) / backModel.PURCHASEVOLUME);
                    // Drops the previous entry so the merged one takes its place at the end of the
                    // list.
                    lst.Remove(lst.Last());
                    model.RECORDCOUNT = backModel.RECORDCOUNT + 1;
                }
                else
                {
                    // Start of a new sequence: copies the row's volume and value unchanged, takes
                    // the next counter value as No and starts RECORDCOUNT at 1.
                    model.PURCHASEVOLUME = r["PURCHASEVOLUME"].ToInt();
                    model.PURCHASEBUYVALUE = r["PURCHASEBUYVALUE"].ToDecimal();

                    //i++ 函数为序号自加
                    model.No = i++;
                    //委托单合并计数
                    model.RECORDCOUNT = 1;
                }

                //委托编号//状态为已报的，撤单时，该笔记录中需要有BNID委托编号的出现，即合同编号，对应表中字段为BNID。
                model.BNID = r["BNID"].ToStr();
                //交易类型
                model.BUYSALE = r["BUYSALE"].ToStr();

                model.COULTTIME = r["COULTTIME"].ToStr();
                //委托状态
                model.CONTSTATUS = r["CONTSTATUS"].ToStr();
                //客户号
                model.OWNERNO = r["OWNERNO"].ToStr();
                //标的物名称
                model.COMMODITYCLASSNAME = r["COMMODITYCLASSNAME"].ToStr();
                //标的物分类清算模式
                model.BUNBALANCETYPE = r["BUNBALANCETYPE"].ToStr();
                //标的物统一代码
                model.COMMODITYCLASS = r["COMMODITYCLASS"].ToStr();
                //省份
                model.PROVINCE = r["PROVINCE"].ToStr();
                //执行价格
                model.EXECUTECD = r["PURCHASEBUYPRICE"].ToDecimal();
                // totalPrice adds the unit price of every raw row, merged or not, without
                // weighting by volume. totalVolume adds model.PURCHASEVOLUME, which for a merged
                // entry already holds its sequence's running volume; in the trace above, 100 then
                // 150 gives 250.
                totalPrice += model.EXECUTECD;
                //总数量
                totalVolume += model.PURCHASEVOLUME;

                //到期时间
                model.MATURITYTIME = r["MATURITYTIME"].ToStr();
                model.COMMODITYCLASS = r["COMMODITYCLASS"].ToStr();
                model.BCNTNUM = r["BCNTNUM"].ToStr();
                model.BCNTPERTYPE = r["BCNTPERTYPE"].ToStr();
                model.FGPH = r["FGPH"].ToStr();
                model.CHNCDE = r["CHNCDE"].ToStr();
                model.COMMODITYCLASSTYPE = r["COMMODITYCLASSTYPE"].ToStr();
                model.RISKTYPE = r["RISKTYPE"].ToStr();
                model.TRADERNM = r["TRADERNM"].ToStr();

                // Every model, merged ones included, becomes the comparison base for the next row.
                // A run of three same-BNID rows therefore chains into one entry with RECORDCOUNT
                // 3.
                backModel = model;
                lst.Add(model);
            }

            //合计
            LstSummery.Clear();
            // The total row is rebuilt only when entries exist. PRICEAVG divides the summed prices
            // by the raw row count, so prices 10, 12 and 14 over three rows give 12; it is 0 when
            // totalVolume is 0.
            if (lst.IsNotEmpty())
            {
                TodayEntrustSumModel sumEntrust = new TodayEntrustSumModel();
                sumEntrust.VOLSUM = totalVolume;
                sumEntrust.PRICEAVG = totalVolume == 0 ? 0 : totalPrice / dt.Rows.Count;
                LstSummery.Add(sumEntrust);
            }

            return lst;
        }

        //IDispatcher.Invoke
        private void dl(Task<ObservableCollection<TodayEntrustModel>> t)
        {
            // Continuation of the mapping task. The assignment goes through ContextInvoke so the
            // bound property changes on the context thread. If DealDt threw, t.Result rethrows
            // that exception wrapped in an AggregateException.
            ContextInvoke(() =>
                    {
                        LstTodayEntrust = t.Result;
                    });
        }
        #endregion

        #region 基类实现
        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            // Resets the count that CancelOrder sets from model.COUNT, then queries again.
            RefreshCurrentCount = 0;
            QueryTodayOrder();
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(dynamic obj)
        {
            QueryTodayOrder();
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            // Exports the total rows with a list copy of the current entries under the sheet
            // title.
            return ExportUIExcel.Export<TodayEntrustModel>(file, "今日委托", LstSummery, LstTodayEntrust.ToList(), out result);
        }

        /// <summary>
        /// 是否可以导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            return LstTodayEntrust.IsNotEmpty() &&
                       LstTodayEntrust.Count > 0;
        }
        #endregion

        #region ISendEntrust
        /// <summary>
        /// 是否弹提示
        /// </summary>
        /// <returns></returns>
        public bool IsShowMsg()
        {
            return true;
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        /// <returns></returns>
        public string GetMsg()
        {
            // The prompt counts the entries now in LstTodayEntrust, where each merged sequence
            // counts once.
            return string.Format("你确定提交{0}数据吗？", LstTodayEntrust.Count);
        }

        /// <summary>
        /// 提交委托单指令
        /// </summary>
        public bool SendEntrust(out string result)
        {
            // Sets a fixed acknowledgement and reports success; no request is sent from here.
            result = "委托收到";
            return true;
        }

        /// <summary>
        /// 是否弹结果框
        /// </summary>
        /// <returns></returns>
        public bool IsShowResult()
        {
            return false;
        }

        /// <summary>
        /// 是否清除数据
        /// </summary>
        /// <returns></returns>
        public bool IsClearData()
        {
            return false;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            // Clears the existing collections in place rather than replacing them, so bound views
            // see the removals.
            LstTodayEntrust.Clear();
            LstSummery.Clear();
        }

        public bool IsRefresh()
        {
            return true;
        }

        public void SetBusy(bool isBusy)
        {
            // Forwards the caller's busy state to the base IsBusy flag.
            this.IsBusy = isBusy;
        }

        /// <summary>
        /// 返回结果字符串
        /// </summary>
        /// <returns></returns>
        public string GetResultStr()
        {
            // Returns the base class's ResultBoxMessage as the result text.
            return ResultBoxMessage ;
        }
        #endregion

        /// <summary>
        /// 今日委托合计
        /// </summary>
        public ObservableCollection<TodayEntrustSumModel> LstSummery
        {
            get { return Get(() => LstSummery, new ObservableCollection<TodayEntrustSumModel>()); }
        }

        public Visibility VisOrder
        {
            get { return Get(() => VisOrder, Visibility.Visible); }
            set { Set(() => VisOrder, value); }
        }

        /// <summary>
        /// 今日委托
        /// </summary>
        public ObservableCollection<TodayEntrustModel> LstTodayEntrust
        {
            get { return Get(() => LstTodayEntrust, new ObservableCollection<TodayEntrustModel>()); }
            set { Set(() => LstTodayEntrust, value); }
        }
    }
}
