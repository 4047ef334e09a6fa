/*
 * A WPF page for continuous trading that puts a buy panel, a sell panel, a quoter panel and a tab
 * control of query grids side by side. The constructor sets each panel's business types and
 * default type, hides entrust columns by integration, user rights, broker and credit access, and
 * builds the four grids into their tabs. It then collects stock codes from both panels and sends
 * them to UIDataModel.Default. The focus handlers record the active panel in curPanel, and tab
 * changes pass that key along when a grid is bound. Double-clicking a holding row loads its code
 * into the quoter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using Privirio.Continuous.Query;
using Privirio.Continuous.VMBase;
using TORREBEX;
using QingUe;
using System.Media;
using PRIVIRIO.Controls;
using COM.XmlOperate;
using COM.XmlOperate.ToClientConvertor;
using COM.Util;
using COM.Manager;
using COM.MessageCenter;


namespace Privirio.Continuous.BuyAndSell
{
    /// <summary>
    /// PgBuyAndSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgBuyAndSell : Page
    {
        #region 右侧浮动面板对象声明
        /// <summary>
        /// Set once, in buyPanel_Loaded; null means that panel's model has not yet been added to
        /// UIDataModel.Default.BuySellPanel.
        /// </summary>
        private VMBase.BuySellViewModel vmBuy = null;//买入委托VM
        private VMBase.BuySellViewModel vmSell = null;//卖出委托VM
        /// <summary>
        /// Holds whichever panel's model last got focus; only the GotFocus handlers assign it.
        /// </summary>
        private VMBase.BuySellViewModel vm;
        #endregion

        /// <summary>
        /// Entrust-type key of the panel in focus, starting as the buy key;
        /// tbCtrQuery_SelectionChanged passes it to DataGridServices when it binds a grid.
        /// </summary>
        private string curPanel = "";

        public PgBuyAndSell()
        {
            InitializeComponent();
            this.curPanel = Res.IDS_EntrustBuy;
            // Each panel's choices are what SortBSTypeName returns for "市价" over ALL types, and
            // its default is the first entry of the BUY or SELL result.
            buyPanel.vm.BusinessTypes = buyPanel.vm.AreaInfo.SortBSTypeName("市价", COM.XmlOperate.enumBizType.ALL);
            buyPanel.vm.TabPriceType = TabID.BTW_ContinuousEntrust;
            buyPanel.vm.BusinessType = Res.IDS_MarketLimit;
            // This replaces the value assigned just above; if SortBSTypeName returns an empty
            // list, the [0] index throws ArgumentOutOfRangeException.
            buyPanel.vm.BusinessType = buyPanel.vm.AreaInfo.SortBSTypeName("市价", COM.XmlOperate.enumBizType.BUY)[0];
            sellPanel.vm.BusinessTypes = sellPanel.vm.AreaInfo.SortBSTypeName("市价", COM.XmlOperate.enumBizType.ALL);
            sellPanel.vm.TabPriceType = TabID.STW_ContinuousEntrust;
            sellPanel.vm.BusinessType = sellPanel.vm.AreaInfo.SortBSTypeName("市价", COM.XmlOperate.enumBizType.SELL)[0];
            //注册并获取股票代码列表
            List<string> szCodes = new List<string>();
            // Codes from both panels go into one list with duplicates kept; the list is sent only
            // at the end of the constructor, after both panels have built their entrust data.
            foreach (var item in this.buyPanel.vm.StkList)
            {
                szCodes.Add(item.MakeID);
            }
            foreach (var item in this.sellPanel.vm.StkList)
            {
                szCodes.Add(item.MakeID);
            }
            #region 金融终端处理

            this.dgvContinousAssetQuery.Theme = Res.GetString("TabHoldTheme"); 
            this.dgvContinousOrder.Theme = Res.GetString("TabEntrustTheme");
            this.dgvContinousQueryDeal.Theme = Res.GetString("TabDealTheme");
            this.dgvContinousHold.Theme = Res.GetString("TabHoldTheme");
            
            // The quoter's own buy and sell buttons are off and both click flags start true; the
            // GotFocus handlers later leave only the flag for the focused panel set.
            this.quoterPanel.vm.BuyEnabled = false;
            this.quoterPanel.vm.SellEnabled = false;
            this.quoterPanel.vm.ClickCurStkBuy = true;
            this.quoterPanel.vm.ClickCurStkSell = true;
            this.quoterPanel.vm.NeedConvertor = true;
            this.quoterPanel.Theme = Res.GetString("StkQuoterFiveTheme");
            #region 委托面板各列的可视性
            // The security-type and cash-amount columns are hidden together either under the
            // AlnoNexCoop integration or when the user lacks the quick-trade bit; otherwise the
            // security-type column is always shown.
            if (IntegratedFutureManager.CurIntegrated.Integrated == QingUe.Integrated.AlnoNexCoop || !UserManager.CurUser.GetInstLevelBIT(InstLevelBit.IsQuickTrade))
            {
                this.buyPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.SecuritiesType] = false;
                this.sellPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.SecuritiesType] = false;

                this.buyPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.CashAmount] = false;
                this.sellPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.CashAmount] = false;
            }
            else
            {
                this.buyPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.SecuritiesType] = true;
                this.sellPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.SecuritiesType] = true;
                bool isVisibaleCashAmount = true;
                // A broker code of "424" hides the cash-amount column even while the security-type
                // column is shown.
                if (UserManager.CurUser.UserInfo.Broker == "424")
                {
                    isVisibaleCashAmount = false;
                }
                this.buyPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.CashAmount] = isVisibaleCashAmount;
                this.sellPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.CashAmount] = isVisibaleCashAmount;
            }
            // This check is separate from the branch above: it can only hide the RzPrice column,
            // never make it visible.
            if (!UserManager.CurUser.IsCreditTradeVisible())
            {
                this.buyPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.RzPrice] = false;
                this.sellPanel.vm.Visible[COM.XmlOperate.enumEntrustColumns.RzPrice] = false;
            }
            #endregion
            
            // Needs this.Tag to be set by InitializeComponent, because CreateDatagrid calls
            // Tag.ToString() and a null Tag throws.
            this.CreateDatagrid();
            #endregion
            UIDataModel.Default.NonRstricWidthAndHeight(this.buyPanel.gridCtr.ActualHeight + this.quoterPanel.gridCtrl.ActualHeight
                + this.buyPanel.Tools.ActualHeight + this.buyPanel.gridTools.Height);
            this.buyPanel.vm.TobeEntrustData();
            this.sellPanel.vm.TobeEntrustData();
            UIDataModel.Default.SendCode(true,szCodes);
            // In the HK business area the whole query tab control is collapsed, so no grid tab can
            // be selected.
            if (App.QingueApp.UserInfo.BizArea == "HK")
            {
                this.tbCtrQuery.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #region 查询表格初始化
        /// <summary>
        /// Gives the four grids explicit columns, multi-theme, the page Tag as m_ID and hidden
        /// visibility. It places each grid into its tab only while that tab has no content, so a
        /// filled tab is left alone and no grid is added to DataGridServices twice. Each tab's
        /// current header text serves as the key for Res.GetString.
        /// </summary>
        private void CreateDatagrid()
        {
            //资金
            this.dgvContinousAssetQuery.AutoGenerateColumns = false;
            this.dgvContinousAssetQuery.MultiTheme = true;
            this.dgvContinousAssetQuery.m_ID = this.Tag.ToString();
            this.dgvContinousAssetQuery.Name = "dgvContinousAssetQuery";
            this.dgvContinousAssetQuery.Visibility = Visibility.Hidden;
            //持仓
            this.dgvContinousHold.AutoGenerateColumns = false;
            this.dgvContinousHold.MultiTheme = true;
            this.dgvContinousHold.m_ID = this.Tag.ToString();
            this.dgvContinousHold.Name = "dgvContinousHold";
            this.dgvContinousHold.Visibility = Visibility.Hidden;
            //委托
            this.dgvContinousOrder.AutoGenerateColumns = false;
            this.dgvContinousOrder.MultiTheme = true;
            this.dgvContinousOrder.m_ID = this.Tag.ToString();
            this.dgvContinousOrder.Name = "dgvContinousOrder";
            this.dgvContinousOrder.Visibility = Visibility.Hidden;
            //成交
            this.dgvContinousQueryDeal.AutoGenerateColumns = false;
            this.dgvContinousQueryDeal.MultiTheme = true;
            this.dgvContinousQueryDeal.m_ID = this.Tag.ToString();
            this.dgvContinousQueryDeal.Name = "dgvContinousQueryDeal";
            this.dgvContinousQueryDeal.Visibility = Visibility.Hidden;
            //将控件加入列表，统一管理
            if (this.tbFund.Content == null)
            {
                this.tbFund.Header = Res.GetString(tbFund.Header.ToString());
                this.tbFund.Content = this.dgvContinousAssetQuery;
                // Only the fund tab gets a fixed height of 120.
                this.tbFund.Height = 120;
                DataGridServices.AddDataGrid(this.dgvContinousAssetQuery);
            }
            if (this.tbHold.Content == null)
            {
                this.tbHold.Header = Res.GetString(tbHold.Header.ToString());
                this.tbHold.Content = this.dgvContinousHold;
                DataGridServices.AddDataGrid(this.dgvContinousHold);
            }
            if (this.tbDeal.Content == null)
            {
                this.tbDeal.Header = Res.GetString(tbDeal.Header.ToString());
                this.tbDeal.Content = this.dgvContinousQueryDeal;
                DataGridServices.AddDataGrid(this.dgvContinousQueryDeal);
            }
            if (this.tbEntrust.Content == null)
            {
                this.tbEntrust.Header = Res.GetString(tbEntrust.Header.ToString());
                this.tbEntrust.Content = this.dgvContinousOrder;
                DataGridServices.AddDataGrid(this.dgvContinousOrder);
            }
        }

        #endregion
        
        /// <summary>
        /// Registers both view models with UIDataModel.Default.BuySellPanel, not just the buy one,
        /// and hides the sell panel's ucFile at the same moment. The null checks stop a repeated
        /// Loaded event from adding the models twice.
        /// </summary>
        private void buyPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (vmSell == null)
            {
                this.vmSell = this.sellPanel.vm as VMBase.BuySellViewModel;
                sellPanel.ucFile.Visibility = System.Windows.Visibility.Hidden;
                UIDataModel.Default.BuySellPanel.Add(this.vmSell);
            }
            if (this.vmBuy == null)
            {
                this.vmBuy = this.buyPanel.vm as VMBase.BuySellViewModel;
                UIDataModel.Default.BuySellPanel.Add(this.vmBuy);
            }
            
            this.buyPanel.vm.RtTrigger();
        }

        /// <summary>
        /// Only triggers RtTrigger; the sell model is registered in buyPanel_Loaded.
        /// </summary>
        private void sellPanel_Loaded(object sender, RoutedEventArgs e)
        {
            this.sellPanel.vm.RtTrigger();
        }
       

        private void tbCtrQuery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors inside the tabs, such as the grids, so
            // only events whose original source is of a type named HsTabControl go on.
            if (e.OriginalSource.GetType().Name != "HsTabControl")
                return;
            // Indexes follow the tab order: 0 hold, 1 order, 2 deal, 3 fund. Each case makes its
            // grid DataGridServices.CurrSetForm and binds it under curPanel with the page Tag.
            switch (this.tbCtrQuery.SelectedIndex)
            {
                case 0://持仓
                    DataGridServices.CurrSetForm = this.dgvContinousHold;
                    // The row count is the count query's reply passed through Convert.ToInt32: a
                    // null reply gives 0, and text that is not an integer throws.
                    this.dgvContinousHold.Rows.Count = Convert.ToInt32(srvProxy.Query(ConvertorService.XmlDS.GetCountXml(Res.IDS_ContinousHoldData), false));
                    DataGridServices.SetBindOperateChildSettings(this.curPanel, this.dgvContinousHold, Res.IDS_ContinousHoldData, this.Tag.ToString(), false);
                    break;
                case 1://委托
                    DataGridServices.CurrSetForm = this.dgvContinousOrder;
                    this.dgvContinousOrder.Rows.Count = Convert.ToInt32(srvProxy.Query(ConvertorService.XmlDS.GetCountXml(Res.IDS_ContinousOrderData), false));
                    DataGridServices.SetBindOperateChildSettings(this.curPanel, this.dgvContinousOrder, Res.IDS_ContinousOrderData, this.Tag.ToString(), false);
                    break;
                case 2://成交
                    DataGridServices.CurrSetForm = this.dgvContinousQueryDeal;
                    this.dgvContinousQueryDeal.Rows.Count = Convert.ToInt32(srvProxy.Query(ConvertorService.XmlDS.GetCountXml(Res.IDS_ContinousTradeData), false));
                    DataGridServices.SetBindOperateChildSettings(this.curPanel, this.dgvContinousQueryDeal, Res.IDS_ContinousTradeData, this.Tag.ToString(), false);
                    break;
                case 3://资金
                    DataGridServices.CurrSetForm = this.dgvContinousAssetQuery;
                    // The fund grid gets no count query; only the three list grids have their row
                    // count set.
                    DataGridServices.SetBindOperateChildSettings(this.curPanel, this.dgvContinousAssetQuery, Res.IDS_ContinousFundData, this.Tag.ToString(), false);
                    break;
            }
        }


        /// <summary>
        /// Nothing happens unless the selected row is a string-keyed dictionary and
        /// BusinessCommon.RN returns a non-empty value for its securities-code field.
        /// </summary>
        private void dgvContinousHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as TORREBEX.WPF.Controls.HsDataGrid;
            if (dataGrid == null)
                return;
            var drv = dataGrid.SelectItem as IDictionary<string, object>;
            if (drv == null)
                return;
            string id = BusinessCommon.RN(drv[Res.IDS_SecuritiesCode]);
            if (string.IsNullOrEmpty(id))
                return;
            // The Texts length of the second standard quoter setting goes to JudgeMarket along
            // with the code, and the result becomes the quoter's SetID; this needs at least two
            // such settings.
            var cellCount = App.QingueApp.CurSetting.StdQuoterSettings[1].Texts.Length;
            id = SetMarkTools.JudgeMarket(id, cellCount);
            this.quoterPanel.vm.SetID = id;
        }

        /// <summary>
        /// Marks the buy panel as current: the quoter's click flags switch to buy only, and
        /// curPanel takes the buy key, so the next tab change binds its grid under that key.
        /// </summary>
        private void buyPanel_GotFocus(object sender, RoutedEventArgs e)
        {
            this.quoterPanel.vm.ClickCurStkBuy = true;
            this.quoterPanel.vm.ClickCurStkSell = false;
            this.curPanel = Res.IDS_EntrustBuy;
            this.vm = this.buyPanel.vm as VMBase.BuySellViewModel;
        }

        /// <summary>
        /// Mirror of buyPanel_GotFocus: the sell flag and the sell key are set instead.
        /// </summary>
        private void sellPanel_GotFocus(object sender, RoutedEventArgs e)
        {
            this.quoterPanel.vm.ClickCurStkBuy = false;
            this.quoterPanel.vm.ClickCurStkSell = true;
            this.curPanel = Res.IDS_EntrustSell;
            this.vm = this.sellPanel.vm as VMBase.BuySellViewModel;
        }
    }
}
