using System;
using System.Linq;
using COM.Model;
using Privirio.SpotSale.Pickup.Model;
using Privirio.Trade.Query.Common;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 交割: 选中的持仓、交割数量, 以及提交 (007 T2Func.SubmitDelivery)
    /// </summary>
    public partial class DeliveryViewModel
    {
        /// <summary>交割的持仓: 商品代码、名称、持仓数量</summary>
        public class HoldContract
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public decimal Hold { get; set; }
        }

        private HoldModel selectedHold;
        /// <summary>选中的持仓 (持仓列表双击)</summary>
        public HoldModel SelectedHold
        {
            get { return selectedHold; }
            set { SetProperty(ref selectedHold, value, () => SelectedHold); }
        }

        private HoldContract holdInfo;
        /// <summary>交割的持仓</summary>
        public HoldContract HoldInfo
        {
            get { return holdInfo; }
            set { SetProperty(ref holdInfo, value, () => HoldInfo); }
        }

        private decimal? spotAmount;
        /// <summary>交割数量</summary>
        public decimal? SpotAmount
        {
            get { return spotAmount; }
            set { SetProperty(ref spotAmount, value, () => SpotAmount); }
        }

        private decimal? spotUnit;
        /// <summary>现货单位</summary>
        public decimal? SpotUnit
        {
            get { return spotUnit; }
            set { SetProperty(ref spotUnit, value, () => SpotUnit); }
        }

        private string deliveryType;
        /// <summary>提取方式 (提取页的类型选择)</summary>
        public string DeliveryType
        {
            get { return deliveryType; }
            set { SetProperty(ref deliveryType, value, () => DeliveryType); }
        }

        /// <summary>营业部号</summary>
        public string Brh_No { get; set; } = string.Empty;

        /// <summary>交割的商品代码</summary>
        public string Code
        {
            get { return HoldInfo == null ? ProdCode : HoldInfo.Code; }
        }

        /// <summary>选定一条持仓: 商品、持仓数量与其账号</summary>
        protected void SelectHold(HoldModel hold)
        {
            SelectedHold = hold;
            HoldInfo = new HoldContract { Code = hold.StockCode, Name = hold.StockName, Hold = hold.EnableSellAmount };
            ProdCode = hold.StockCode;
            var account = LstTradeAccount == null ? null : LstTradeAccount.FirstOrDefault(a => a.StockHolderID == hold.TradeAccount);
            if (account != null)
                SelectAccount = account;
        }

        /// <summary>提交交割申请, 结果提示后重查持仓</summary>
        private void DealDelivery()
        {
            string result;
            bool ok = Privirio.Trade.HangT2.T2Func.SubmitDelivery(HoldInfo.Code, GlobalData.UserId, GlobalData.UserId, SelectAccount.StockHolderID,
                SpotAmount.Value, Date == default(DateTime) ? DateTime.Today : Date, strInfo, DeliveryAddr, DeliveryType, string.Empty, string.Empty,
                out result, out _);
            MessageBoxX.Show(ok ? strInfo + "申请已提交" : result, "交割提示");
            if (ok)
                EntrustDg.RefreshCurrent();
        }
    }
}
