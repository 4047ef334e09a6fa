/*
 * Submits pre-buy orders through BuyInvoke.Action.PreBuy and, for each order accepted, adds its
 * row to the current list through the base class's Add2LstInternal. There are three entry points:
 * one row (SubmitSelect), every row in listAll (SubmitAll), and the selected rows of LstPreBuy
 * (SubmitSelectPre). The last two are reached through the base class's SubmitPre command. Each
 * builds a list of BUY ClsTrade objects from the rows' string fields and sends it with a client
 * from a new BuyClientModel. On failure the batch paths split the comma-separated result text and
 * add only the rows whose entry at the same position is "0". The load, refresh, unload,
 * SendEntrust and RefreshCurrent members do no work.
 */
using System;
using System.Collections.Generic;
using COM.Interface;
using COM.XmlOperate;
using COM.Model.TradeModel;
using COM.ModelBase;
using COM.TradeCore;
using TORREBEX.WPF.Core;
using System.Windows;
using H5SDK.Connection;
using COM.Model;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 预买入ViewModel
    /// </summary>
    class PreBuyViewModel : PreEntrustBase, ITradeFunc, ITradeViewModelSet
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PreBuyViewModel()
        {
        }
        #endregion

        #region 选中执行预买入
        /// <summary>
        /// 选中执行预买入
        /// </summary>
        /// <param name="model">操作对象</param>
        internal void SubmitSelect(HangPreBuyModel model)
        {
            // Sends a single-item batch so the same PreBuy call serves one row and many rows
            // alike.
            List<ClsTrade> listTrade = new List<ClsTrade>();

            // Price and count are stored as strings: Convert throws FormatException on text that
            // is not numeric, and turns a null string into 0.
            listTrade.Add(new ClsTrade(model.CodeValue,
                        model.NameValue,
                        Convert.ToDecimal(model.PriceValue),
                        Convert.ToInt32(model.CountValue),
                        enumOptType.BUY));

            BuyClientModel buylient = new BuyClientModel();
            string result;
            // If the call succeeds the row joins the current list; otherwise nothing is added and
            // the returned text is shown as is.
            if (BuyInvoke.Action.PreBuy(buylient.GetClient(),
                listTrade, out result))
            {
                // 加入到当前预买入列委托中
                Add2LstInternal(model);
            }
            else
            {
                // 加入失败,弹框真实提示
                MessageBox.Show(result, "预买入", MessageBoxButton.OK);
            }
        }
        #endregion

        #region 加载(实现 ITradeFunc)
        /// <summary>
        /// 加载
        /// </summary>
        public void LoadPage()
        {

        }
        #endregion

        #region 刷新
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {

        }
        #endregion

        #region 卸载页面
        /// <summary>
        /// 卸载页面
        /// </summary>
        public void UnLoadPage()
        {
        }
        #endregion

        #region 一键预买入
        /// <summary>
        /// 一键预买入
        /// </summary>
        protected override void SubmitAll()
        {
            // With no rows, a message is shown and no request is sent.
            if (listAll.Count == 0)
            {
                MessageBox.Show(ErrorInfo.BtnSubmitEmpty, "预买入", MessageBoxButton.OK);
                return;
            }

            List<ClsTrade> listTrade = new List<ClsTrade>();

            // ClsTrade items follow the order of listAll, because a failure reply is matched to
            // the rows by position.
            for (int i = 0, len = listAll.Count; i < len; i++)
            {
                listTrade.Add(new ClsTrade(listAll[i].CodeValue,
                    listAll[i].NameValue,
                    Convert.ToDecimal(listAll[i].PriceValue),
                    Convert.ToInt32(listAll[i].CountValue),
                    enumOptType.BUY));
            }

            BuyClientModel buylient = new BuyClientModel();
            string result;
            if (BuyInvoke.Action.PreBuy(buylient.GetClient(),
                listTrade, out result))
            {
                // 将委托加入到当前预买入列表
                for (int i = 0, len = listAll.Count; i < len; i++)
                {
                    Add2LstInternal(listAll[i]);
                }
            }
            else
            {
                // 处理返回结果
                if (result == null || result == string.Empty)
                    return;
                // Example: with 3 rows and the reply "0,1,0", arr has 3 entries, so rows 0 and 2
                // are added. A reply such as "timeout" gives 1 entry, fewer than 3, and is shown
                // as a message instead.
                string[] arr = result.Split(',');
                if (arr.Length < listAll.Count)
                {
                    MessageBox.Show(result, "预买入", MessageBoxButton.OK);
                    return;
                }
                // Extra entries beyond listAll.Count are ignored. An empty or null reply already
                // returned above without adding anything.
                for (int i = 0, len = listAll.Count; i < len; i++)
                {
                    if (arr[i] == "0")
                    {
                        Add2LstInternal(listAll[i]);
                    }
                }
            }
        }
        #endregion

        #region 选中预买入
        /// <summary>
        /// 选中预买入
        /// </summary>
        protected override void SubmitSelectPre()
        {
            // A cheap first check that uses the counter kept by the base class's selection
            // commands.
            if (selectCounter == 0)
            {
                MessageBox.Show(ErrorInfo.BtnSubmitSelectEmpty, "预买入", MessageBoxButton.OK);
                return;
            }

            // 从currentBuyLst中找出已选中的项
            List<HangPreBuyModel> currentBuyLst = new List<HangPreBuyModel>();
            List<ClsTrade> listTrade = new List<ClsTrade>();
            // currentBuyLst and listTrade are filled together, so index i in one matches index i
            // in the other, and therefore entry i of the reply.
            for (int i = 0, len = LstPreBuy.Count; i < len; i++)
            {
                if (LstPreBuy[i].IsSelected)
                {
                    currentBuyLst.Add(LstPreBuy[i]);

                    listTrade.Add(new ClsTrade(LstPreBuy[i].CodeValue,
                        LstPreBuy[i].NameValue,
                        Convert.ToDecimal(LstPreBuy[i].PriceValue),
                        Convert.ToInt32(LstPreBuy[i].CountValue),
                        enumOptType.BUY));
                }
            }

            // A second guard for the case where the counter is nonzero but no row of LstPreBuy is
            // marked selected.
            if (currentBuyLst.Count == 0)
            {
                MessageBox.Show(ErrorInfo.BtnSubmitSelectEmpty, "预买入", MessageBoxButton.OK);
                return;
            }

            BuyClientModel buylient = new BuyClientModel();
            string result;
            if (BuyInvoke.Action.PreBuy(buylient.GetClient(),
                listTrade, out result))
            {
                for (int i = 0, len = currentBuyLst.Count; i < len; i++)
                {
                    Add2LstInternal(currentBuyLst[i]);
                }
            }
            else
            {
                // 处理返回结果
                if (result == null || result == string.Empty)
                    return;
                string[] arr = result.Split(',');
                // Same positional rule as in SubmitAll: a reply shorter than the selection is
                // shown as a message, and otherwise rows whose entry is "0" are added.
                if (arr.Length < currentBuyLst.Count)
                {
                    MessageBox.Show(result, "预买入", MessageBoxButton.OK);
                    return;
                }
                for (int i = 0, len = currentBuyLst.Count; i < len; i++)
                {
                    if (arr[i] == "0")
                    {
                        Add2LstInternal(currentBuyLst[i]);
                    }
                }
            }
        }
        #endregion

        #region 委托请求(实现 ITradeFunc)
        /// <summary>
        /// 委托请求
        /// </summary>
        /// <param name="result">处理结果</param>
        /// <returns>返回值表示成功与否</returns>
        public override bool SendEntrust(out string result)
        {
            // No request is made here; the method always reports success with a null result.
            result = null;
            return true;
        }
        #endregion

        #region 重新买卖一次(实现IEntrustViewModel)
        /// <summary>
        /// 重新买卖一次
        /// </summary>
        public override void RefreshCurrent()
        { }
        #endregion
    }
}
