/*
 * Turns entrust and market-link responses into readable message lines in LstResponse.
 * DealRspEntrustState copies the first row of a response table into an EntrustStateMode, stores it
 * in curReponseDetailInfo, and calls SetResponseInfo. SetResponseInfo formats that record
 * according to its status code, adds the entry on the UI dispatcher, selects it, and clears the
 * field. AddResponseInfo formats an EntrustModel directly, and AddResponseHQInfo adds a link-state
 * line. CurResponseType is shared state: callers set it before the table path, and it becomes each
 * entry's MsgType.
 */
using System;
using System.Linq;
using TORREBEX.WPF.Core;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data;
using COM.Model;
using COM.XmlOperate;
namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 委托应答数据结构
    /// </summary>
    public class ResponseInfoModel
    {
        /// <summary>
        /// 应答类型
        /// </summary>
        public ResponseMsgType MsgType
        {
            // The type also picks the entry's background when it is bound through
            // ResponseBgConvert.
            get;
            set;
        }

        /// <summary>
        /// 应答内容
        /// </summary>
        public string MsgContent
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 委托应答详细信息
    /// </summary>
    public class EntrustStateMode
    {
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount
        {
            get;
            set;
        }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCode
        {
            get;
            set;
        }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string GoodsCodeOther
        {
            // Deal messages in SetResponseInfo show this code, while pending and split messages
            // show GoodsCode.
            get;
            set;
        }

        /// <summary>
        /// 委托单号
        /// </summary>
        public string EntrustNo
        {
            get;
            set;
        }

        /// <summary>
        /// 委托价格
        /// </summary>
        public string EntrustPrice
        {
            // DealRspEntrustState fills this with the raw entrust_price divided by 100, as text in
            // the current culture. For example, 12345 becomes 123.45.
            get;
            set;
        }
        /// <summary>
        /// 委托数量
        /// </summary>
        public string EntrustAmount
        {
            get;
            set;
        }
        /// <summary>
        /// 成交数量
        /// </summary>
        public string BusinessAmount
        {
            get;
            set;
        }
        /// <summary>
        /// 成交价格
        /// </summary>
        public string BusinessPrice
        {
            // Filled the same way as EntrustPrice: the raw business_price divided by 100.
            get;
            set;
        }
        /// <summary>
        /// 委托状态
        /// </summary>
        public string EntrustStatus
        {
            get;
            set;
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperatorNo
        {
            get;
            set;
        }

        /// <summary>
        /// 会员号
        /// </summary>
        public string UserId
        {
            // Filled from the trade_user_account column, and shown as the member in every
            // SetResponseInfo message.
            get;
            set;
        }


        /// <summary>
        /// 委托方式
        /// </summary>
        public string EntrustWay
        {
            // SetResponseInfo compares this with "3" and "Q" to choose a message prefix.
            get;
            set;
        }

        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustTime
        {
            get;
            set;
        }

        /// <summary>
        /// 成交单号
        /// </summary>
        public string BusinessNo { get; set; }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public string EntrustBS { get; set; }

        /// <summary>
        /// 订立转让方向
        /// </summary>
        public string EntrustTS { get; set; }

        /// <summary>
        /// 是否是套利委托
        /// </summary>
        public string EntrustPro { get; set; }

        /// <summary>
        /// 委托类型
        /// </summary>
        public string EntrustStyle { get; set; }
    }

    /// <summary>
    /// 委托回报通道
    /// </summary>
    public class UCResponseViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the most recently built entry. Each add path assigns it just before the dispatcher
        /// call and then selects it.
        /// </summary>
        public ResponseInfoModel CurResponseInfo = null;
        /// <summary>
        /// Serializes DealRspEntrustState calls on this instance. The HQ path uses the static
        /// lockObj instead.
        /// </summary>
        private object lockResponse = new object();
        /// <summary>
        /// Carries the parsed row from DealRspEntrustState to SetResponseInfo. It is reset to null
        /// after each message is added.
        /// </summary>
        private EntrustStateMode curReponseDetailInfo = null;
        /// <summary>
        /// Callers assign this before the table path. The 7/8 status branch overwrites it with
        /// DealState, and that value stays until a caller assigns it again.
        /// </summary>
        public ResponseMsgType CurResponseType;
        public UCResponseViewModel()
        {
            // The collection is created once. Every add path changes this same instance in place.
            LstResponse = new ObservableCollection<ResponseInfoModel>();
        }

        /// <summary>
        /// 回报信息列表
        /// </summary>
        public ObservableCollection<ResponseInfoModel> LstResponse
        {
            get { return GetValue(() => LstResponse); }
            set { SetValue(() => LstResponse, value); }
        }

        public ResponseInfoModel SelectedResponse
        {
            // Set to each newly added entry on the UI thread, which makes the newest line the
            // current one.
            get { return GetValue(() => SelectedResponse); }
            set { SetValue(() => SelectedResponse, value); }
        }


        /// <summary>
        /// 增加行情信息
        /// </summary>
        /// <param name="h5status"></param>
        public void AddResponseHQInfo(string h5status, bool isOK)
        {
            // Locks on the static lockObj, so link-state messages from all view-model instances
            // run one at a time. Dispatcher.Invoke blocks inside the lock until the UI thread has
            // added the entry.
            lock (lockObj)
            {
                string str = h5status;
                ResponseInfoModel rspn = new ResponseInfoModel();
                if (isOK)
                {
                    // HQLinkStateOk falls through to blue in ResponseBgConvert, and
                    // HQLinkStateFail maps to red.
                    CurResponseType = ResponseMsgType.HQLinkStateOk;
                }
                else
                {
                    CurResponseType = ResponseMsgType.HQLinkStateFail;
                }
                rspn.MsgContent = str;
                rspn.MsgType = CurResponseType;
                CurResponseInfo = rspn;
                // WPF only accepts changes to a bound ObservableCollection on the dispatcher
                // thread, so the add is marshalled there and waited on.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ObservableCollection<ResponseInfoModel> objs = null;
                    objs = this.LstResponse;
                    objs.Add(CurResponseInfo);
                    // objs is the same instance as LstResponse, so the Add has already changed the
                    // list. This assignment passes the same reference back to SetValue.
                    this.LstResponse = objs;
                    SelectedResponse = CurResponseInfo;
                }));
            }
        }

        /// <summary>
        /// 增加委托信息
        /// </summary>
        /// <param name="curReponseDetailInfo"></param>
        public void AddResponseInfo(EntrustModel curReponseDetailInfo)
        {
            ResponseInfoModel rspn = new ResponseInfoModel();
            string msgContent = "";
            // A null model returns before anything is formatted, so no entry is added.
            if (curReponseDetailInfo == null) return;

            string strBS = "";
            string strTS = "";

            // Only "1" yields 买入. Any other value, including null, yields 卖出.
            if (curReponseDetailInfo.EntrustBS == "1")
            {
                strBS = "买入";
            }
            else
            {
                strBS = "卖出";
            }

            if (curReponseDetailInfo.EntrustTS == "1")
            {
                strTS = "订立";
            }
            else
            {
                strTS = "转让";
            }
            string behind = "";
            // Only an empty string drops the time suffix. A null time still adds "，委托时间 " with
            // nothing after it.
            if (curReponseDetailInfo.EntrustTime != "")
            {
                behind = "，委托时间 " + curReponseDetailInfo.EntrustTime;
            }
            string strEntrustType = "普通委托";
            // Only "1" changes the default text. This label appears only in the non-arbitrage
            // message.
            if (curReponseDetailInfo.EntrustStyle == "1")
            {
                strEntrustType = "市价委托";
            }
            else
            {
                strEntrustType = "普通委托";
            }

            // When EntrustPro is "1", the arbitrage template joins StockCode and StockCodeFar with
            // "&" and labels the price as a spread (价差). Otherwise the single-code template labels
            // it as a price.
            if (curReponseDetailInfo.EntrustPro == "1")
            {

                msgContent = "【现货购销】套利约定单：会员 " + curReponseDetailInfo.UserTradeAccount + ",单号 " + curReponseDetailInfo.EntrustNo + behind
                + ", 购销计划 " + curReponseDetailInfo.StockCode + "&" + curReponseDetailInfo.StockCodeFar + ", 价差" + curReponseDetailInfo.EntrustPrice.ToString()
                + ", 数量" + curReponseDetailInfo.EntrustAmount.ToString()
                + ", " + strBS + ", " + strTS + ", 排队等待！";
            }
            else
            {

                msgContent = "【现货购销】约定单：会员 " + curReponseDetailInfo.UserTradeAccount + ", " + strEntrustType + ", 单号 " + curReponseDetailInfo.EntrustNo + behind
                + ", 购销计划 " + curReponseDetailInfo.StockCode + ", 价格" + curReponseDetailInfo.EntrustPrice.ToString()
                + ", 数量" + curReponseDetailInfo.EntrustAmount.ToString()
                + ", " + strBS + ", " + strTS + ", 排队等待！";
            }

            // Entries from this path are always EntrustState. This method takes neither lock.
            CurResponseType = ResponseMsgType.EntrustState;
            rspn.MsgContent = msgContent;
            rspn.MsgType = CurResponseType;
            CurResponseInfo = rspn;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ObservableCollection<ResponseInfoModel> objs = null;
                objs = this.LstResponse;
                objs.Add(rspn);
                this.LstResponse = objs;
                SelectedResponse = CurResponseInfo;
            }));
            // This clears the parameter, which hides the field of the same name, so the field
            // curReponseDetailInfo is left unchanged.
            curReponseDetailInfo = null;
        }

        /// <summary>
        /// 委托状态回报
        /// </summary>
        public void SetResponseInfo()
        {
            UcfContext.LogInfo("委托应答：SetResponseInfo：1");
            ResponseInfoModel rspn = new ResponseInfoModel();
            string msgContent = "";
            // Returns without adding an entry when the handoff field is null. This happens when
            // DealRspEntrustState saw no rows, because the previous message already cleared the
            // field.
            if (curReponseDetailInfo == null) return;

            string strBS = "";
            string strTS = "";

            // This path labels the sides 采购/销售, while AddResponseInfo uses 买入/卖出.
            if (curReponseDetailInfo.EntrustBS == "1")
            {
                strBS = "采购";
            }
            else
            {
                strBS = "销售";
            }

            if (curReponseDetailInfo.EntrustTS == "1")
            {
                strTS = "订立";
            }
            else
            {
                strTS = "转让";
            }
            string strStatus = "";
            string behindContent = "";
            if (curReponseDetailInfo.EntrustTime != "")
            {
                behindContent = "，委托时间 " + curReponseDetailInfo.EntrustTime;
            }

            // DealRspEntrustState never fills EntrustStyle, so on that path this label stays 普通委托.
            string strEntrustType = "普通委托";
            if (curReponseDetailInfo.EntrustStyle == "1")
            {
                strEntrustType = "市价委托";
            }
            else
            {
                strEntrustType = "普通委托";
            }

            string strEWTpye = "";
            // "3" adds the 强平 prefix and "Q" adds 套利拆单. Any other value adds no prefix. The prefix
            // appears in the non-arbitrage pending text and in the fallback text.
            if (curReponseDetailInfo.EntrustWay == "3")
            {
                strEWTpye = "强平";
            }
            else if (curReponseDetailInfo.EntrustWay == "Q")
            {
                strEWTpye = "套利拆单";
            }
            else {
                strEWTpye = "";
            }

            UcfContext.LogInfo("委托应答：SetResponseInfo：2");

            // The status code is turned into display text through the EntrustStatus dictionary of
            // TradeKeyValues.
            strStatus = TradeKeyValues.GetDictionryValue("EntrustStatus", curReponseDetailInfo.EntrustStatus);//委托状态
            // Statuses "1" and "2" produce queued messages that end in 排队等待 and keep the caller's
            // CurResponseType. Statuses "7" and "8" switch the type to DealState. Any other status
            // gets a short line ending in the looked-up status text.
            if (curReponseDetailInfo.EntrustStatus == "1" || curReponseDetailInfo.EntrustStatus == "2")
            {

                if (curReponseDetailInfo.EntrustPro == "1")
                {
                    msgContent = "【现货购销】套利约定单：会员 " + curReponseDetailInfo.UserId + ",单号 " + curReponseDetailInfo.EntrustNo + behindContent
                  + ", 购销计划 " + curReponseDetailInfo.GoodsCode + ", 价差" + curReponseDetailInfo.EntrustPrice + ", 数量" + curReponseDetailInfo.EntrustAmount
                  + ", " + strBS + ", " + strTS + ", 排队等待！";
                }
                else
                {
                    msgContent = "【现货购销】" + strEWTpye + "约定单：会员 " + curReponseDetailInfo.UserId + ", " + strEntrustType + ", 单号 " + curReponseDetailInfo.EntrustNo + behindContent
                     + ", 购销计划 " + curReponseDetailInfo.GoodsCode + ", 价格" + curReponseDetailInfo.EntrustPrice + ", 数量" + curReponseDetailInfo.EntrustAmount
                     + ", " + strBS + ", " + strTS + ", 排队等待！";
                }

            }
            else if (curReponseDetailInfo.EntrustStatus == "7" || curReponseDetailInfo.EntrustStatus == "8")
            {
                CurResponseType = ResponseMsgType.DealState;

                // EntrustWay "Q" is checked before the arbitrage flag, so a split leg reports only
                // quantity, with no price and no deal number.
                if (curReponseDetailInfo.EntrustWay == "Q")
                {
                    msgContent = "【现货购销】套利拆单：会员 " + curReponseDetailInfo.UserId + ",单号 " + curReponseDetailInfo.EntrustNo + behindContent
                   + ", 购销计划 " + curReponseDetailInfo.GoodsCode + ", 数量" + curReponseDetailInfo.EntrustAmount
                   + ", " + strBS + ", " + strTS + "， " + strStatus + " !";
                }
                else if (curReponseDetailInfo.EntrustPro == "1")
                {
                    // Deal messages use GoodsCodeOther, BusinessNo, BusinessPrice and
                    // BusinessAmount rather than the entrust fields.
                    msgContent = "【现货购销】套利成交：会员" + curReponseDetailInfo.UserId + "，单号 " + curReponseDetailInfo.EntrustNo +
                  "，成交号 " + curReponseDetailInfo.BusinessNo + ", 购销计划 " + curReponseDetailInfo.GoodsCodeOther + ", 价格" + curReponseDetailInfo.BusinessPrice +
                  ", 数量" + curReponseDetailInfo.BusinessAmount + ", " + strBS + ", " + strTS + "， " + strStatus + " !";
                }
                else
                {

                    msgContent = "【现货购销】成交：会员" + curReponseDetailInfo.UserId + "，单号 " + curReponseDetailInfo.EntrustNo +
                  "，成交号 " + curReponseDetailInfo.BusinessNo + ", 购销计划 " + curReponseDetailInfo.GoodsCodeOther + ", 价格" + curReponseDetailInfo.BusinessPrice +
                  ", 数量" + curReponseDetailInfo.BusinessAmount + ", " + strBS + ", " + strTS + "， " + strStatus + " !";
                }
            }
            else
            {
                // The fallback line inserts EntrustTime directly instead of behindContent, so the
                // time label is present even when the time is empty.
                msgContent = "【现货购销】" + strEWTpye + "约定单：会员 " + curReponseDetailInfo.UserId + "，单号 " + curReponseDetailInfo.EntrustNo +
               "，委托时间 " + curReponseDetailInfo.EntrustTime + "， " + strStatus + "!";
            }
            UcfContext.LogInfo("委托应答：SetResponseInfo：3");
            rspn.MsgContent = msgContent;
            rspn.MsgType = CurResponseType;
            UcfContext.LogInfo("委托应答：SetResponseInfo：4");
            CurResponseInfo = rspn;
            // Runs while DealRspEntrustState still holds lockResponse. The caller's thread waits
            // until the UI thread has added and selected the entry.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                UcfContext.LogInfo("委托应答：SetResponseInfo：5");
             LstResponse.Add(rspn);
             SelectedResponse = CurResponseInfo;
                UcfContext.LogInfo("委托应答：SetResponseInfo：6");
         }));
            // Clearing the field makes the next call depend on a fresh row from
            // DealRspEntrustState.
            curReponseDetailInfo = null;
            UcfContext.LogInfo("委托应答：SetResponseInfo：7");
        }

        /// <summary>
        /// 委托回报处理
        /// </summary>
        /// <param name="dt">回报内容</param>
        public void DealRspEntrustState(DataTable dt)
        {
            // The whole parse-and-add sequence is locked, so two tables handled on one instance
            // cannot overwrite each other's handoff record.
            lock (lockResponse)
            {
                // Only the first row is read, and each column is optional. A missing column leaves
                // its property null, and SetResponseInfo treats null as any other non-matching
                // code.
                if (dt != null && dt.Rows.Count > 0)
                {
                    EntrustStateMode entrustInfo = new EntrustStateMode();
                    if (dt.Columns.Contains("trade_account"))
                    {
                        entrustInfo.TradeAccount = dt.Rows[0]["trade_account"].ToString();//交易账户
                    }
                    if (dt.Columns.Contains("goods_code"))
                    {
                        entrustInfo.GoodsCode = dt.Rows[0]["goods_code"].ToString();//商品代码
                    }
                    if (dt.Columns.Contains("goods_code_other"))
                    {
                        entrustInfo.GoodsCodeOther = dt.Rows[0]["goods_code_other"].ToString();//商品代码
                    }

                    if (dt.Columns.Contains("entrust_no"))
                    {
                        entrustInfo.EntrustNo = dt.Rows[0]["entrust_no"].ToString();//委托单号
                    }
                    if (dt.Columns.Contains("entrust_price"))
                    {
                        // Convert.ToDecimal throws for DBNull or non-numeric text. Dividing by 100
                        // turns 12345 into 123.45.
                        decimal db = Convert.ToDecimal(dt.Rows[0]["entrust_price"]) / 100;
                        entrustInfo.EntrustPrice = db.ToString();//委托价格
                    }

                    if (dt.Columns.Contains("entrust_amount"))
                    {
                        entrustInfo.EntrustAmount = dt.Rows[0]["entrust_amount"].ToString();//委托数量
                    }

                    if (dt.Columns.Contains("entrust_status"))
                    {
                        entrustInfo.EntrustStatus = dt.Rows[0]["entrust_status"].ToString();//委托状态
                    }

                    if (dt.Columns.Contains("operator_no"))
                    {
                        entrustInfo.OperatorNo = dt.Rows[0]["operator_no"].ToString();//操作员
                    }
                    if (dt.Columns.Contains("entrust_time"))
                    {
                        string vtime = dt.Rows[0]["entrust_time"].ToString();
                        entrustInfo.EntrustTime = FormatterHelper.DealTime(vtime);//委托时间
                    }
                    if (dt.Columns.Contains("entrust_bs"))
                    {
                        entrustInfo.EntrustBS = dt.Rows[0]["entrust_bs"].ToString();//买卖方向
                    }
                    if (dt.Columns.Contains("entrust_ts"))
                    {
                        entrustInfo.EntrustTS = dt.Rows[0]["entrust_ts"].ToString();//订立转让方向
                    }

                    if (dt.Columns.Contains("business_no"))
                    {
                        entrustInfo.BusinessNo = dt.Rows[0]["business_no"].ToString();//成交单号

                    }
                    UcfContext.LogInfo("委托应答：委托单号：" + entrustInfo.EntrustNo + "委托状态：" + entrustInfo.EntrustStatus + "成交单号" + entrustInfo.BusinessNo);

                    if (dt.Columns.Contains("business_amount"))
                    {
                        entrustInfo.BusinessAmount = dt.Rows[0]["business_amount"].ToString();//成交数量
                    }
                    if (dt.Columns.Contains("business_price"))
                    {
                        // Same scaling as entrust_price: the raw value divided by 100.
                        decimal db = Convert.ToDecimal(dt.Rows[0]["business_price"]) / 100;
                        entrustInfo.BusinessPrice = db.ToString();//成交价格
                    }

                    if (dt.Columns.Contains("trade_user_account"))
                    {
                        entrustInfo.UserId = dt.Rows[0]["trade_user_account"].ToString();//会员号
                    }

                    if (dt.Columns.Contains("entrust_way"))
                    {
                        entrustInfo.EntrustWay = dt.Rows[0]["entrust_way"].ToString();//委托类型
                    }

                    if (dt.Columns.Contains("entrust_type"))
                    {
                        // The entrust_type column feeds EntrustPro, which SetResponseInfo treats
                        // as the arbitrage flag when it equals "1".
                        entrustInfo.EntrustPro = dt.Rows[0]["entrust_type"].ToString();//是否是套利委托
                    }          
                    curReponseDetailInfo = entrustInfo;
                }
                UcfContext.LogInfo("委托应答：委托单号：1");
                // This is called even for a null or empty table. In that case it normally finds
                // the handoff field null and adds nothing.
                SetResponseInfo();
                UcfContext.LogInfo("委托应答：委托单号：2");
            }
        }
        

        //接收行情异步锁
        private static object lockObj = new object();
       
    }
}
