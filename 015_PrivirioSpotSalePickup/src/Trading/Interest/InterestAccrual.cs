/*
 * Holds one interest accrual entry: an Index plus days, money type, rate, balance, date and five
 * spare strings. Index is kept through the base class's GetValue and SetValue, keyed by an
 * expression naming the property itself, while every other property is a plain private field with
 * no checks. Nothing here computes interest from Rate, Balance or Days.
 */
using TORREBEX.WPF.Core;
using System.Runtime.CompilerServices;

namespace Trading.Interest
{
    class InterestAccrual : ViewModelBase
    {
        public int Index
        {
            get
            {
                // The getter and setter pass the same expression, () => Index, to the base class,
                // so both refer to the same stored value; this is the only property in the class
                // stored this way.
                return GetValue<int>(() => Index);
            }
            set
            {
                SetValue<int>(() => Index, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _days;

        /// <summary>
        /// Days and Date are strings, so no parsing or range check happens here; a caller doing
        /// arithmetic with them must convert them first.
        /// </summary>
        public string Days
        {
            get => _days;
            set => _days = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _moneyType;

        public string MoneyType
        {
            get => _moneyType;
            set => _moneyType = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _rate;

        /// <summary>
        /// Rate and Balance default to 0, and this class fixes no unit or scale for Rate.
        /// </summary>
        public decimal Rate
        {
            get => _rate;
            set => _rate = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _balance;

        public decimal Balance
        {
            get => _balance;
            set => _balance = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _date;

        public string Date
        {
            get => _date;
            set => _date = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _extraStr1;

        /// <summary>
        /// ExtraStr1 to ExtraStr5 are spare strings with no meaning assigned here; they stay null
        /// until set.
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
    }
}
