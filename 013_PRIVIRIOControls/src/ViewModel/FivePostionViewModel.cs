/*
 * Holds the order-book panel state as one shared instance, which the static constructor builds and
 * GetInstance hands out. InitFivePostion must run first, because it creates the sell and buy row
 * lists sized by GetDisplayGear, and every later update indexes into those rows. UpdataUI takes a
 * SpotData snapshot and sets the last price, change and traded amount. For non-index products it
 * then fills the bid rows through UpdataBuyUI and the ask rows through UpdataSellUI. Asks are
 * written best-first from index 0, while bids are written in reverse order.
 */
using COM.TradeCore;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using COM.Enumerate;
using COM.WebTQuote;
using COM.DataAccess.WebTQuote;
using COM.Model;

namespace PRIVIRIO.Controls.ViewModel
{
    using TORREBEX.WPF.Core;
    using System.Windows;

    /// <summary>
    /// 五档行情类
    /// </summary>
    public partial class FivePostionViewModel : ViewModelBase
    {
        private const decimal MaxWidth = 45;

        /// <summary>
        /// 五档行情类静态变量
        /// </summary>
        private static FivePostionViewModel vm = null;
        private ObservableCollection<FivePostionModel> backSellPostion;
        private ObservableCollection<FivePostionModel> backBuyPostion;
        private Object lockObj = new Object();

        /// <summary>
        /// 获取五档行情类对象
        /// </summary>
        /// <returns></returns>
        public static FivePostionViewModel GetInstance()
        {
            return vm;
        }

        /// <summary>
        /// Runs before the type is first used, so GetInstance never returns null.
        /// </summary>
        static FivePostionViewModel()
        {
            vm = new FivePostionViewModel();
        }

        /// <summary>
        /// 五档行情卖类型
        /// </summary>
        ObservableCollection<FivePostionModel> sellPostion;

        /// <summary>
        /// Ask rows, with the best ask at index 0. The setter raises no notification, so code that
        /// swaps the list must notify, as InitFivePostion does.
        /// </summary>
        public ObservableCollection<FivePostionModel> SellPostion
        {
            get
            {
                return sellPostion;
            }
            set
            {
                sellPostion = value;
            }
        }

        /// <summary>
        /// 五档行情买类型
        /// </summary>
        ObservableCollection<FivePostionModel> buyPostion;

        /// <summary>
        /// Bid rows, written in reverse by UpdataBuyUI. Like SellPostion's setter, this one does
        /// not notify.
        /// </summary>
        public ObservableCollection<FivePostionModel> BuyPostion
        {
            get
            {
                return buyPostion;
            }
            set
            {
                buyPostion = value;
            }
        }

        /// <summary>
        /// 当前价
        /// </summary>
        private decimal lastPx;

        /// <summary>
        /// This setter, like those of DIncrease, UpChange and DownChange, only stores the value;
        /// the view learns of it when UpdateData raises the notifications.
        /// </summary>
        public decimal LastPx
        {
            get
            {
                return lastPx;
            }
            set
            {
                if (lastPx == value)
                    return;
                lastPx = value;
            }
        }

        /// <summary>
        /// 涨幅
        /// </summary>
        private decimal increase;

        public decimal DIncrease
        {
            get
            {
                return increase;

            }
            set
            {
                increase = value;
            }
        }

        public decimal BusinessAmount { get; set; }

        /// <summary>
        /// Read-only text of DIncrease as a percent with two decimals, e.g. 0.0523 gives 5.23% in
        /// the current culture's format; UpdateData refreshes it by name.
        /// </summary>
        public string Increase
        {
            get
            {
                return increase.ToString("P2");
            }
        }


        /// <summary>
        /// 上升点数
        /// </summary>
        private decimal upChange;

        public decimal UpChange
        {
            get { return upChange; }
            set
            {
                if (upChange == value)
                    return;
                upChange = value;
            }
        }


        /// <summary>
        /// 下降点数
        /// </summary>
        private decimal downChange;

        public decimal DownChange
        {
            get { return downChange; }
            set
            {
                if (downChange == value)
                    return;
                downChange = value;
            }
        }

        /// <summary>
        /// 获取当前需要现实的档位
        /// </summary>
        /// <returns>显示的档位数</returns>
        private int GetDisplayGear()
        {
            // The SpotHangPanelDataGetRows setting is used only when it is 6 to 10: 8 gives 8,
            // while 3 or 12 fall back to 5, so the result always lies between 5 and 10.
            int result = 5;
            int getRows = StockSetting.SpotHangPanelDataGetRows;
            if (getRows > 5 && getRows <= 10)
            {
                result = getRows;
            }

            return result;
        }
        /// <summary>
        /// 初始化五档行情
        /// </summary>
        public void InitFivePostion(bool isfs = false)
        {
            // Both lists get the same row count, which bounds the rows UpdataBuyUI and
            // UpdataSellUI may index.
            int gear = GetDisplayGear();
            var sell = new ObservableCollection<FivePostionModel>();
            var buy = new ObservableCollection<FivePostionModel>();
            for (int i = 0; i < gear; i++)
            {
                sell.Add(new FivePostionModel());
                buy.Add(new FivePostionModel());
            }
            SellPostion = sell;
            BuyPostion = buy;
            OnPropertyChanged("SellPostion");
            OnPropertyChanged("BuyPostion");
        }

        /// <summary>
        /// Tells the view that the price, the change and the traded amount were updated.
        /// </summary>
        private void UpdateData(decimal increase)
        {
            // The increase argument is not used; every value is read back through the properties,
            // so they must be assigned before this call.
            OnPropertyChanged("LastPx");
            OnPropertyChanged("DIncrease");
            OnPropertyChanged("Increase");
            OnPropertyChanged("UpChange");
            OnPropertyChanged("DownChange");
            OnPropertyChanged("BusinessAmount");
        }

        /// <param name="spotdata"></param>
        /// <param name="totalCount">控制得到行情的条数</param>
        public void UpdataUI(SpotData spotdata, int totalCount = 5)
        {
            // A null snapshot changes nothing.
            if (spotdata == null)
                return;

            // Looks up the product's per-lot share count on each call; it becomes the multiplier
            // for the bid row amounts.
            decimal perLotShare = new StockTransData().GetEntrustAmount(spotdata.ProductType, spotdata.MarketNo, spotdata.ProductCode);

            UpdataUI(spotdata, perLotShare, totalCount);
        }

        public void UpdataUI(SpotData spotdata, decimal perLotShare, int totalCount = 5)
        {
            int gearCount = GetDisplayGear();
            // totalCount can only lower the row count: with 10 rows configured, 5 gives 5, while
            // 0, a negative value or 12 keep 10.
            if (totalCount < gearCount && totalCount > 0)
            {
                gearCount = totalCount;
            }

            /******指数不支持买卖方向**********/
            if (spotdata.ProductType == ProductType.Index)
            {
                // An index shows only header figures, and either price being valid is enough to
                // update LastPx.
                if (spotdata.RefPrice != DEF.LnvalidData || spotdata.LastPrice != DEF.LnvalidData)
                {
                    // The last price is shown when it is valid, else the reference price.
                    LastPx = spotdata.LastPrice != DEF.LnvalidData ? spotdata.LastPrice : spotdata.RefPrice;

                    // Without a reference price, the change becomes the invalid marker and
                    // UpChange and DownChange keep their earlier values.
                    if (spotdata.RefPrice == DEF.LnvalidData)
                    {
                        DIncrease = DEF.LnvalidData;
                        this.UpdateData(DIncrease);

                    }
                    else
                    {
                        // For an index, DIncrease holds a point difference, not a ratio: a last
                        // price of 3050 and a reference of 3000 give 50, which is also copied to
                        // both change fields.
                        DIncrease = spotdata.LastPrice - spotdata.RefPrice;
                        this.UpdateData(DIncrease);
                        DownChange = DIncrease;
                        UpChange = DIncrease;
                    }
                }

                // An invalid traded amount is shown as zero, not as the marker.
                if (spotdata.FilledAmount == DEF.LnvalidData)
                {

                    BusinessAmount = 0.0m;

                }
                else
                {
                    BusinessAmount = spotdata.FilledAmount;
                }

                // Returning here leaves the bid and ask rows untouched for indices.
                return;
            }

            // The header figures change only when both prices are valid; otherwise the previous
            // values stay.
            if (spotdata.RefPrice != DEF.LnvalidData && spotdata.LastPrice != DEF.LnvalidData)
            {
                LastPx = spotdata.LastPrice;

                // A zero reference price would divide by zero, so all three change figures get the
                // invalid marker instead.
                if (spotdata.RefPrice == 0 || spotdata.RefPrice == DEF.LnvalidData)
                {

                    DIncrease = DEF.LnvalidData;
                    UpChange = DEF.LnvalidData;
                    DownChange = DEF.LnvalidData;
                }
                else
                {

                    // The ratio is rounded to four places: a last price of 10.50 and a reference
                    // of 10.00 give 0.05, shown as 5.00%, and both point fields get 0.50.
                    DIncrease = Math.Round((spotdata.LastPrice - spotdata.RefPrice) / spotdata.RefPrice, 4);

                    DownChange = spotdata.LastPrice - spotdata.RefPrice;
                    UpChange = spotdata.LastPrice - spotdata.RefPrice;

                    this.UpdateData(DIncrease);


                }

            }

            if (spotdata.FilledAmount == DEF.LnvalidData)
            {

                BusinessAmount = 0.0m;

            }
            else
            {
                BusinessAmount = spotdata.FilledAmount;
            }

            if (gearCount == 0)
            {
                return;
            }
            // Both sides use the same gearCount, so each list must already hold that many rows
            // from InitFivePostion.
            UpdataBuyUI(spotdata, perLotShare, gearCount);
            UpdataSellUI(spotdata, gearCount);
        }


        public void UpdataBuyUI(SpotData spotdata, decimal perLotShare, int totalCount = 5)
        {
            /*********指数不支持持买卖方向*********/
            if (spotdata.ProductType == ProductType.Index)
                return;

            if (spotdata.BuyPrice == null)
                return;
            // min becomes the smaller of the levels received and totalCount: 3 bids with
            // totalCount 5 give 3.
            int min = spotdata.BuyPrice.Count;
            if (min >= totalCount)
            {
                min = totalCount;
            }
            // An empty bid list falls through to the loop, which zeroes the rows.
            if (totalCount <= 0)
                return;

            for (int i = 0; i < totalCount; i++)
            {
                if (i >= min)
                {
                    // Rows past the received levels are zeroed: with totalCount 5 and 3 bids, i 3
                    // and 4 clear rows 1 and 0.
                    int z = totalCount - 1 - i;
                    BuyPostion[z].Price = 0;
                    BuyPostion[z].BusinessAmount = 0;
                    BuyPostion[z].Contract = 0;
                    BuyPostion[z].Pressure = 0;
                    continue;
                }
                else
                {
                    RankInfo rank = spotdata.BuyPrice[i];

                    // A null level leaves its row with its previous values.
                    if (rank == null)
                        continue;
                    if (rank.TotalLots == DEF.LnvalidData)
                    {
                        // Writes back into the snapshot's own level object, so later readers of it
                        // see 0 instead of the marker.
                        rank.TotalLots = 0;
                    }

                    // Reverses the order: with totalCount 5 the first level (i 0) goes to row 4
                    // and the fifth to row 0.
                    int z = totalCount - 1 - i;
                    BuyPostion[z].Contract = rank.TotalLots;//买卖方向为买时
                    BuyPostion[z].Price = rank.Price;
                    // Lots times shares per lot, e.g. 3 lots at 100 gives 300.
                    BuyPostion[z].BusinessAmount = rank.TotalLots * perLotShare;
                    //判断是否有当前价行情
                    decimal CurPrice = spotdata.Price;
                    // The first level has no level before it, so its Pressure is never set here.
                    if (i != 0 && spotdata.BuyPrice[i - 1] != null)
                    {
                        decimal Price2 = spotdata.BuyPrice[i - 1].Price;
                        // When ShowPressureSpot is on, a price equal to the previous level's price
                        // or to spotdata.Price gets zero Pressure.
                        if ((rank.Price == Price2 || CurPrice == rank.Price) && StockSetting.ShowPressureSpot == true)
                        {
                            BuyPostion[z].Pressure = 0;
                        }
                        else
                        {
                            // The relative gap to the previous level, divided by this level's
                            // price: 10.00 before 9.98 gives 0.02/9.98, about 0.002.
                            BuyPostion[z].Pressure = Math.Abs((Price2 - rank.Price) / rank.Price);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Sell rows are filled top-down by index. The loop runs totalCount times, so SellPostion
        /// needs at least totalCount rows.
        /// </summary>
        public void UpdataSellUI(SpotData spotdata, int totalCount = 5)
        {
            /*********指数不支持持买卖方向*********/
            if (spotdata.ProductType == ProductType.Index)
                return;

            if (spotdata.SellPrice == null)
                return;
            int min = spotdata.SellPrice.Count;
            if (min >= totalCount)
            {
                min = totalCount;
            }
            for (int i = 0; i < totalCount; i++)
            {
                // Same capping as the bid side: rows beyond the received asks are zeroed in place.
                if (i >= min)
                {
                    SellPostion[i].Price = 0;
                    SellPostion[i].BusinessAmount = 0;
                    SellPostion[i].Contract = 0;
                    SellPostion[i].Pressure = 0;
                }
                else
                {
                    RankInfo rank = spotdata.SellPrice[i];

                    if (rank == null)
                    {
                        continue;
                    }

                    SellPostion[i].Contract = rank.TotalLots;//买卖方向为卖时
                    // Contract first takes the raw lot count, then 0 when that count is the
                    // invalid marker.
                    if (rank.TotalLots == DEF.LnvalidData)
                    {
                        SellPostion[i].Contract = 0;
                    }

                    SellPostion[i].Price = rank.Price;
                    // The amount uses spotdata.MinLot and the raw lot count, not the perLotShare
                    // used for bids.
                    SellPostion[i].BusinessAmount = spotdata.SellPrice[i].TotalLots * spotdata.MinLot;

                    // With IsShow5PostionCurPrice off, CurPrice is 0, so only a price equal to the
                    // previous level's price, or a zero price, can zero the Pressure.
                    decimal CurPrice = StockSetting.IsShow5PostionCurPrice ? spotdata.Price : 0;

                    if (i != 0 && spotdata.SellPrice[i - 1] != null)
                    {
                        decimal Price2 = spotdata.SellPrice[i - 1].Price;
                        if ((Price2 == rank.Price || CurPrice == rank.Price) && StockSetting.ShowPressureSpot == true)
                        {
                            SellPostion[i].Pressure = 0;
                        }
                        else
                        {
                            // Divides by the previous level's price: 10.02 after 10.00 gives
                            // 0.02/10.00 = 0.002.
                            SellPostion[i].Pressure = Math.Abs((rank.Price - Price2) / Price2);
                        }
                    }
                }

            }

        }
        /// <summary>
        /// 清除五档行情数据
        /// </summary>
        private void ClearFivePostion()
        {
            // Rows get the invalid marker, while the header figures go to 0 through setters that
            // raise no notification.
            ClearFiveList(this.SellPostion);
            ClearFiveList(this.BuyPostion);

            this.LastPx = 0;
            this.BusinessAmount = 0;
            this.DIncrease = 0;
            this.UpChange = 0;
            this.DownChange = 0;
        }

        /// <summary>
        /// 清除列表数据
        /// </summary>
        private void ClearFiveList(IList<FivePostionModel> lstFive)
        {
            // Always writes exactly the first five rows, so each list needs at least five; lists
            // from InitFivePostion hold 5 to 10, and rows past the fifth keep their values.
            for (int i = 0; i < 5; i++)
            {

                lstFive[i].Contract = DEF.LnvalidData;
                lstFive[i].Price = DEF.LnvalidData;
                lstFive[i].BusinessAmount = DEF.LnvalidData;
                lstFive[i].Pressure = DEF.LnvalidData;
                lstFive[i].FillWidth = 0;
            }
        }


        /// <summary>
        /// 获取sellone价格
        /// </summary>
        public decimal GetSellOnePrice()
        {
            // -1 means no list or no rows; row 0 holds the best ask.
            decimal price = -1;
            if (this.sellPostion != null && sellPostion.Count > 0)
            {
                price = sellPostion[0].Price;
            }

            return price;
        }

        /// <summary>
        /// 获取Buyone价格
        /// </summary>
        public decimal GetBuyOnePrice()
        {
            decimal price = -1;
            if (this.buyPostion != null && buyPostion.Count > 0)
            {
                // Reads the last row, where UpdataBuyUI puts the first bid level when it fills
                // every row.
                price = buyPostion[buyPostion.Count - 1].Price;
            }

            return price;
        }

    }

}
