/*
 * Holds the data of one deal as plain mutable state: product, counterparty details, price, amount,
 * money, fees, date and time, numbering, market and account identifiers, and five spare strings.
 * Every property and every Set/Get method pair only reads or writes one private field, with no
 * validation, conversion or arithmetic across fields. The counterparty account, seat, branch,
 * agent, remark and code, and the commission, transfer fee and stamp duty, are reachable only
 * through the method pairs, not through properties. No call order is required, and fields never
 * set keep their type defaults.
 */
using Privirio.SpotSale.ViewModelBase;
using System;

namespace Trading.Deals
{
    /// <summary>
    /// Derives from ModelBase, but none of the members below calls any base member; each setter
    /// only assigns its own field.
    /// </summary>
    class DealRecord : ModelBase
    {

        /// <summary>
        /// DebuggerBrowsable Never hides the backing field from debugger variable windows, so the
        /// public property is what shows when a record is inspected; the same attribute is on every
        /// field in both classes.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _prodCode;


        public string ProdCode
        {
            get => _prodCode;
            set => _prodCode = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _prodName;

        public string ProdName
        {
            get => _prodName;
            set => _prodName = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppUserId;

        /// <summary>
        /// Unlike the other properties, this name and oppUserName start lower-case, so any code or
        /// binding that looks them up by name must use this exact casing.
        /// </summary>
        public string oppUserId
        {
            get => _oppUserId;
            set => _oppUserId = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppUserName;

        public string oppUserName
        {
            get => _oppUserName;
            set => _oppUserName = value;
        }

        /// <summary>
        /// This field and the five below it have no property, so code that lists public properties
        /// will not see them; they are read and written only through SetOppAccount/GetOppAccount
        /// and the matching pairs at the end of the class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppAccount;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppSeat;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppBranch;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppAgent;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppRemark;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _oppCode;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _dealPrice;

        /// <summary>
        /// DealPrice, DealAmount and DealMoney are stored independently: with price 12.50 and
        /// amount 200, DealMoney stays at whatever was last assigned rather than 2500, so a caller
        /// who changes one must set the others if they are meant to agree.
        /// </summary>
        public decimal DealPrice
        {
            get => _dealPrice;
            set => _dealPrice = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _dealAmount;

        public int DealAmount
        {
            get => _dealAmount;
            set => _dealAmount = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _entrustBs;

        public string EntrustBs
        {
            get => _entrustBs;
            set => _entrustBs = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _dealMoney;

        public decimal DealMoney
        {
            get => _dealMoney;
            set => _dealMoney = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _farex;

        public decimal Farex
        {
            get => _farex;
            set => _farex = value;
        }

        /// <summary>
        /// Commission, transfer fee and stamp duty have no property and are not added into
        /// DealMoney or Farex here; they default to 0 until their setters are called.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _commission;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _transferFee;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _stampDuty;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _dealDate;

        /// <summary>
        /// DealDate and the string DealTime are stored apart and nothing here combines them; an
        /// unset DealDate stays DateTime.MinValue.
        /// </summary>
        public DateTime DealDate
        {
            get => _dealDate;
            set => _dealDate = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _dealTime;

        public string DealTime
        {
            get => _dealTime;
            set => _dealTime = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _entrustNo;

        /// <summary>
        /// EntrustNo and DealNo default to 0, so this class alone cannot tell a number that is
        /// really 0 from one never assigned.
        /// </summary>
        public int EntrustNo
        {
            get => _entrustNo;
            set => _entrustNo = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _dealNo;

        public int DealNo
        {
            get => _dealNo;
            set => _dealNo = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _marketId;

        public string MarketID
        {
            get => _marketId;
            set => _marketId = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _tradeAccount;

        public string TradeAccount
        {
            get => _tradeAccount;
            set => _tradeAccount = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _contractNo;

        public string ContractNo
        {
            get => _contractNo;
            set => _contractNo = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr1;

        /// <summary>
        /// ExtraStr1 to ExtraStr5 are spare strings that this class gives no meaning; they stay
        /// null until set.
        /// </summary>
        public string ExtraStr1
        {
            get => _extraStr1;
            set => _extraStr1 = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr2;

        public string ExtraStr2
        {
            get => _extraStr2;
            set => _extraStr2 = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr3;

        public string ExtraStr3
        {
            get => _extraStr3;
            set => _extraStr3 = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr4;

        public string ExtraStr4
        {
            get => _extraStr4;
            set => _extraStr4 = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr5;

        public string ExtraStr5
        {
            get => _extraStr5;
            set => _extraStr5 = value;
        }

        /// <summary>
        /// Each setter stores its argument as given, null included, and each getter returns the
        /// last value stored, or null (0 for the three fee pairs) if the setter was never called.
        /// </summary>
        public void SetOppAccount(string a) => _oppAccount = a;

        public string GetOppAccount() => _oppAccount;

        public void SetOppSeat(string a) => _oppSeat = a;

        public string GetOppSeat() => _oppSeat;

        public void SetOppBranch(string a) => _oppBranch = a;

        public string GetOppBranch() => _oppBranch;

        public void SetOppAgent(string a) => _oppAgent = a;

        public string GetOppAgent() => _oppAgent;

        public void SetOppRemark(string a) => _oppRemark = a;

        public string GetOppRemark() => _oppRemark;

        public void SetOppCode(string a) => _oppCode = a;

        public string GetOppCode() => _oppCode;

        public void SetCommission(decimal a) => _commission = a;

        public decimal GetCommission() => _commission;

        public void SetTransferFee(decimal a) => _transferFee = a;

        public decimal GetTransferFee() => _transferFee;

        public void SetStampDuty(decimal a) => _stampDuty = a;

        public decimal GetStampDuty() => _stampDuty;

    }
}
