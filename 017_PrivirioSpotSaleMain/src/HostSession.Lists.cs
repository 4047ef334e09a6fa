using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Xml.Linq;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using EntrustAll.ViewModel;
using H5SDK.Connection;
using PRIVIRIO.Controls.Converter;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 终端在登录时填写的会话列表: 用户的交易账户、各菜单的市场、商品、商品合约、挂牌商品、开票信息和本机地址.
    /// </summary>
    public static partial class HostSession
    {
        /// <summary>
        /// 由关联账户应答 (rows) 与商品查询填写会话列表; 菜单所属市场读 config\XmlGrobal.xml 的 MarketBelong
        /// </summary>
        private static bool FillSessionLists(string userId, List<DataRow> rows, out string msg)
        {
            GlobalData.TradeAccountList = rows.Select(r => new TradeAccountModel
            {
                TradeAccount = r["fund_account"].ToString(),
                FundAccount = r["fund_account"].ToString(),
                ShareholderAccount = r["fund_account"].ToString(),
                MarketID = r["market_id"].ToString(),
                UserID = userId,
                UserCode = r["cust_cont"].ToString(),
                AccountName = r["client_name"].ToString(),
                Prop = r["prop"].ToString(),
                SettlementAccount = r["settlement_account"].ToString(),
                ShowAccount = r["fund_account"].ToString()
            }).ToList();

            GlobalData.MarketDic.Clear();
            XmlGrobal.marketBelongList.Clear();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "XmlGrobal.xml");
            XElement belong = File.Exists(path) ? XDocument.Load(path).Root.Element("MarketBelong") : null;
            foreach (XElement item in belong == null ? Enumerable.Empty<XElement>() : belong.Elements("Item"))
            {
                string marketId = (string)item.Attribute("MarketId");
                if (GlobalData.TradeAccountList.All(a => a.MarketID != marketId))
                    continue;
                int menuId = (int)item.Attribute("Key");
                GlobalData.MarketDic[menuId] = marketId;
                XmlGrobal.marketBelongList.Add(new MarketBelong { MenuId = menuId, MarketCode = (string)item.Attribute("Value") });
            }

            DataRow bill = rows.FirstOrDefault(r => r.Table.Columns.Contains("bill_account") && r["bill_account"].ToString() != "");
            GlobalData.UserBillInfo = bill == null ? null : new UserBillInfo
            {
                Account = bill["bill_account"].ToString(),
                TaxRegister = bill["tax_register"].ToString(),
                Address = bill["bill_address"].ToString(),
                Phone = bill["bill_phone"].ToString(),
                BankName = bill["bank_name"].ToString(),
                BankAccount = bill["bank_account"].ToString(),
                Contact = bill["bill_contact"].ToString(),
                ContactTelphone = bill["bill_contact_tel"].ToString(),
                ContactMobile = bill["bill_contact_mobile"].ToString()
            };

            GlobalData.MacAddress = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(a => a.Length > 0) ?? "";

            T2Exception ex = null;
            msg = string.Empty;
            DataTable goods = T2Operate.SyncSendT2(Privirio.Continuous.T2.T2FuncCons.QueryGoodsInfo, "商品信息查询", new List<string> { "user_id" }, new List<object> { userId }, ref ex, ref msg);
            if (goods == null)
                return false;
            var goodsRows = goods.Rows.Cast<DataRow>().ToList();
            GlobalData.goodInfoList = goodsRows.Select(g => new GoodsInfo { GoodsCode = g["prod_code"].ToString(), MinimumSpread = Dec(g, "price_step") }).ToList();
            List<T2StockInfo> stocks = SnapShotCaches.Instance.T2StockInfoList;
            stocks.Clear();
            stocks.AddRange(goodsRows.Select(g => new T2StockInfo
            {
                StockCode = g["prod_code"].ToString(),
                StockName = g["prod_name"].ToString(),
                MarketId = g["market_id"].ToString(),
                MinLimitAmount = Dec(g, "min_limit_amount"),
                PriceStep = Dec(g, "price_step"),
                ExchangeUnit = Dec(g, "exchange_unit"),
                UpLimitPrice = Dec(g, "up_price") * 100,
                DownLimitPrice = Dec(g, "down_price") * 100,
                DeliveryEndDate = g.Table.Columns.Contains("delivery_date") ? g["delivery_date"].ToString() : "",
                OpenFeeRatio = Dec(g, "fee_rate"),
                CloseCurrFeeRatio = Dec(g, "fee_rate"),
                CloseHisFeeRatio = Dec(g, "fee_rate"),
                LongDeliveryFeeFixing = Dec(g, "delivery_fee") * 100,
                ShortDeliveryFeeFixing = Dec(g, "delivery_fee") * 100
            }));

            // 挂牌商品 (挂牌页的代码、价位与涨跌停): 挂牌页的商品查询, 等到其应答存入 GlobalData.goodInfoList_ys
            GlobalData.GoodInfoFind_ys = false;
            GoodsInfoViewModel_YS.GetGoodsInfoVm().RefreshCurrent();
            if (!SpinWait.SpinUntil(() => GlobalData.GoodInfoFind_ys, 10000))
            {
                msg = "挂牌商品查询失败";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 挂牌交易页跟随的商品: 行情产品是挂牌商品 (在 GlobalData.goodInfoList_ys 中, 属挂牌菜单的行情市场) 时为它,
        /// 否则为第一个挂牌商品
        /// </summary>
        public static Stock ListingStock(Stock quote)
        {
            MarketBelong market = GlobalData.GetMarketBelongInfo(XmlGrobal.marketBelongList, HostWindow.ListingMenuID);
            Func<Stock, bool> listed = s => s != null && (market == null || s.HqTypeCode.Contains(market.MarketCode))
                && GlobalData.goodInfoList_ys.Any(g => g.GoodCode == s.ProdCode);
            return listed(quote) ? quote : GlobalData.goodInfoList_ys.Select(g => MarketHelper.GetStock(g.GoodCode)).FirstOrDefault(listed);
        }

        private static decimal Dec(DataRow r, string field)
        {
            return r.Table.Columns.Contains(field) && r[field] is decimal ? (decimal)r[field] : 0m;
        }
    }
}
