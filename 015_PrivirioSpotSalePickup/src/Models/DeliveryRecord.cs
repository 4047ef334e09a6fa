/*
 * Holds one delivery row on the shared view-model base: Index is stored through the base class's
 * expression-keyed GetValue and SetValue, while every other property reads and writes its own
 * private field.
 */
using System;
using System.Linq.Expressions;
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.Pickup.Models
{
	internal class DeliveryRecord : TORREBEX.WPF.Core.ViewModelBase
	{
		private string _marketId;

		private string _tradeAccount;

		private string _prodCode;

		private string _deliveryDate;

		private decimal _deliveryAmount;

		private string _deliveryStatus;

		private string _remarks;

		private string _extraStr1;

		private string _extraStr2;

		private string _extraStr3;

		private string _extraStr4;

		private string _extraStr5;

		/// <summary>
		/// Index has no field here; its value lives in the base class, keyed by the property named
		/// in the lambda.
		/// </summary>
		public int Index
		{
			get
			{
				return GetValue(() => Index);
			}
			set
			{
				SetValue(() => Index, value);
			}
		}

		/// <summary>
		/// From here on, setters only assign the backing field and never call SetValue, so they
		/// bypass the base class.
		/// </summary>
		public string MarketID
		{
			get
			{
				return _marketId;
			}
			set
			{
				_marketId = value;
			}
		}

		public string TradeAccount
		{
			get
			{
				return _tradeAccount;
			}
			set
			{
				_tradeAccount = value;
			}
		}

		public string ProdCode
		{
			get
			{
				return _prodCode;
			}
			set
			{
				_prodCode = value;
			}
		}

		/// <summary>
		/// The date is kept as an unparsed string, so no format or range is checked.
		/// </summary>
		public string DeliveyDate
		{
			get
			{
				return _deliveryDate;
			}
			set
			{
				_deliveryDate = value;
			}
		}

		/// <summary>
		/// Decimal keeps the amount exact; when unset it reads as zero.
		/// </summary>
		public decimal DeliveryAmount
		{
			get
			{
				return _deliveryAmount;
			}
			set
			{
				_deliveryAmount = value;
			}
		}

		public string DeliveryStatus
		{
			get
			{
				return _deliveryStatus;
			}
			set
			{
				_deliveryStatus = value;
			}
		}

		public string Remarks
		{
			get
			{
				return _remarks;
			}
			set
			{
				_remarks = value;
			}
		}

		/// <summary>
		/// ExtraStr1 to ExtraStr5 take any string unchecked; when unset each reads as null.
		/// </summary>
		public string ExtraStr1
		{
			get
			{
				return _extraStr1;
			}
			set
			{
				_extraStr1 = value;
			}
		}

		public string ExtraStr2
		{
			get
			{
				return _extraStr2;
			}
			set
			{
				_extraStr2 = value;
			}
		}

		public string ExtraStr3
		{
			get
			{
				return _extraStr3;
			}
			set
			{
				_extraStr3 = value;
			}
		}

		public string ExtraStr4
		{
			get
			{
				return _extraStr4;
			}
			set
			{
				_extraStr4 = value;
			}
		}

		public string ExtraStr5
		{
			get
			{
				return _extraStr5;
			}
			set
			{
				_extraStr5 = value;
			}
		}
	}
}
