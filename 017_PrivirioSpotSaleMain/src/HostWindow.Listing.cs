/*
 * Builds the listed-trading tab lazily: its six order pages are created the first time the tab is
 * selected and are reused on later visits. Every visit to the tab runs OpenListingMenu, which sets
 * the menu state and then loads the selected page. Leaving the tab, or switching inner pages,
 * first unloads the previous page's view model. listingCurrent therefore always holds the one
 * loaded view model, or null when none is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using COM.Interface;
using DB.Database;
using EntrustAll.View;
using EntrustAll.ViewModel;
using PRIVIRIO.Controls.BizHelper;
using Privirio.Trade.HangCtrl;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 终端的主菜单 11115 (挂牌交易) 的部分: 打开 004 的挂牌买入/卖出、预买/预卖和摘牌页. 像终端那样, 进入该菜单时设置
    /// Database.CurMainMenuID (菜单的市场 GlobalData.MarketDic 与交易账户在登录时已填写), 以挂牌商品为行情产品并让
    /// 行情助手跟随它, 并打开代码键盘向导 (HangSettings.IsUseKeyboard); 切换页时调用页面视图模型的 LoadPage/UnLoadPage 并载入其分笔.
    /// </summary>
    public partial class HostWindow
    {
        /// <summary>
        /// This main-menu id is written to Database.CurMainMenuID each time the tab opens.
        /// </summary>
        public const int ListingMenuID = 11115;

        private TabItem listingTab;
        private TabControl listingPages;
        /// <summary>
        /// This is the view model of the currently loaded page, or null; each LoadPage call through
        /// it is paired with one UnLoadPage.
        /// </summary>
        private ITradeFunc listingCurrent;

        private void AddListingTab()
        {
            listingTab = new TabItem { Header = "挂牌交易" };
            tabs.Items.Add(listingTab);
            tabs.SelectionChanged += (s, e) =>
            {
                // Only the outer tab control's own selection changes count here; changes bubbling
                // from the inner page tabs are handled by their own handler.
                if (e.Source != tabs)
                    return;
                if (listingTab.IsSelected)
                    OpenListingMenu();
                else if (listingCurrent != null)
                {
                    // Clearing the field after unloading means reopening the tab loads the page
                    // again and never unloads it twice.
                    listingCurrent.UnLoadPage();
                    listingCurrent = null;
                }
            };
        }

        private void OpenListingMenu()
        {
            Database.CurMainMenuID = ListingMenuID;
            HangSettings.IsUseKeyboard = true;
            // 页面接着终端给的: 行情产品是挂牌商品 (挂牌商品在登录时已载入), 行情助手已跟随它
            Database.QuoteStock = HostSession.ListingStock(Database.QuoteStock);
            HQForTradeHelper.Instance.SetCurrentStock(Database.QuoteStock, true);
            // The pages are built once only; later openings skip this block and just reload the
            // selected page.
            if (listingPages == null)
            {
                listingPages = new TabControl { TabStripPlacement = Dock.Bottom };
                var pages = new List<Tuple<string, Func<Page>>>
                {
                    Tuple.Create("挂牌买入", (Func<Page>)(() => new PgEntrustBuy())),
                    Tuple.Create("挂牌卖出", (Func<Page>)(() => new PgEntrustSell())),
                    Tuple.Create("预买", (Func<Page>)(() => new PgPreBuy())),
                    Tuple.Create("预卖", (Func<Page>)(() => new PgPreSell())),
                    Tuple.Create("摘牌买入", (Func<Page>)(() => new PgPickBuy())),
                    Tuple.Create("摘牌卖出", (Func<Page>)(() => new PgPickSell()))
                };
                // 页面放在标签的 Tag: Frame 在排队的导航之后才给出 Content
                foreach (var p in pages)
                {
                    Page page = p.Item2();
                    listingPages.Items.Add(new TabItem { Header = p.Item1, Tag = page, Content = new Frame { Content = page, NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden } });
                }
                // Index 0 is selected before the handler is attached, so this first selection does
                // not trigger a load; the explicit LoadListingPage call below does it.
                listingPages.SelectedIndex = 0;
                listingPages.SelectionChanged += (s, e) => { if (e.Source == listingPages) LoadListingPage(); };
                listingTab.Content = listingPages;
            }
            LoadListingPage();
        }

        private void LoadListingPage()
        {
            if (listingCurrent != null)
                listingCurrent.UnLoadPage();
            // The page is taken from the tab's Tag, and only a DataContext implementing ITradeFunc
            // is loaded; otherwise listingCurrent stays null and nothing is loaded.
            listingCurrent = ((Page)((TabItem)listingPages.SelectedItem).Tag).DataContext as ITradeFunc;
            if (listingCurrent != null)
            {
                listingCurrent.LoadPage();
                // 像页面的 Loaded 那样载入分笔 (预买/预卖的不载), 使行情推送插入之前分笔列表已有
                ((HangEntrustViewModel)listingCurrent).refreshTrans();
            }
        }
    }
}
