// Members of the order model stand-in (COM.Model.EntrustInfoModel, see EntrustInfoModel.cs) that
// the continuous-trading order amend window (018 frmModify) fills: the order it reverses
// (CancelNo), goods, direction ("0" buy, "-1" sell) and order properties.
namespace COM.Model
{
    public partial class EntrustInfoModel
    {
        public string EntrustNo { get; set; }
        public string CancelNo { get; set; }
        public string ProductA_CODE { get; set; }
        public string TradeDirection { get; set; }
        public string SecurityType { get; set; }
        public string SecurityBankAccount { get; set; }
        public string EntrustProp { get; set; }
        public string EntrustWay { get; set; }

        /// <summary>Copies every property of the other order.</summary>
        public void CopyFrom(EntrustInfoModel other)
        {
            foreach (System.Reflection.PropertyInfo p in typeof(EntrustInfoModel).GetProperties())
                if (p.CanWrite)
                    p.SetValue(this, p.GetValue(other));
        }
    }
}
