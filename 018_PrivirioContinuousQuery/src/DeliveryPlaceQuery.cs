/*
 * Loads the delivery places for the current user through an asynchronous DataAccess query and
 * groups them in goodDeliveryPlaceDic when the answer arrives in CallbackDeliveryPlace.
 * RefreshDeliveryPlaceInfo starts the query only while the shared Globals.CBDeliveryPlaceInfo flag
 * is false. The callback groups rows by their LOCN_ID_UP value. Rows with "100026" go under the
 * key "-". Rows with "100025" go under their PRTY_ABRV.
 */
using COM.Interface;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.Pub.DataAccess;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;

namespace Privirio.Continuous.Query
{
	public class DeliveryPlaceQuery : TORREBEX.WPF.Core.ViewModelBase
	{
		private static DeliveryPlaceQuery deliveryPalceVm;

		/// <summary>
		/// Keys are "-" or a party abbreviation, and each key maps to its entries in row order.
		/// Each successful callback replaces the whole dictionary, so callers must read the field
		/// again after a refresh.
		/// </summary>
		public Dictionary<string, ObservableCollection<DeliveryPlaceModelData>> goodDeliveryPlaceDic;

		public static DeliveryPlaceQuery GetDeliveryPlaceVm()
		{
			return DeliveryPlaceQuery.deliveryPalceVm;
		}

		/// <summary>
		/// The flag is set before the query starts, so a second call made while the first is still
		/// waiting does not send another request. The flag stays true even if the response fails.
		/// </summary>
		public void RefreshDeliveryPlaceInfo()
		{
			if (!Globals.CBDeliveryPlaceInfo)
			{
				Globals.CBDeliveryPlaceInfo = true;
				this.DeliveryPlaceInfoQuery();
			}
		}

		private void DeliveryPlaceInfoQuery()
		{
			// The parameter is built only once, with the user ID as it was then, and later calls
			// reuse it unchanged.
			if (base.QueryParam == null)
			{
				base.QueryParam = new Param();
				base.QueryParam.IsLogEsb = false;
				base.QueryParam.IsLogSql = false;
				base.QueryParam.AddParam(VarConvert.Var2StrEmp(UserControlBase.UserID, ""));
				base.QueryParam.QueryNameCode = "Query_DeliveryPlace_Privirio.Continuous.Query";
			}
			DataAccess instance = DataAccess.GetInstance();
			instance.Query(base.QueryParam, new DataResponsedCallback(this.CallbackDeliveryPlace));
		}

		private void CallbackDeliveryPlace(IT2ESBMessage esbmsg, DataTable dataTable)
		{
			// A failed response leaves the previous dictionary as it was.
			if (esbmsg.IsSuccess)
			{
				this.goodDeliveryPlaceDic = new Dictionary<string, ObservableCollection<DeliveryPlaceModelData>>();
				foreach (DataRow dataRow in dataTable.Rows)
				{
					string text = VarConvert.Var2StrEmp(dataRow["LOCN_ID_UP"], "");
					// Rows with any other LOCN_ID_UP value are skipped. Example rows (100026, A),
					// (100025, party X, B) and (100025, party X, C) produce {"-": [A], "X": [B,
					// C]}.
					if (text == "100026")
					{
						if (!this.goodDeliveryPlaceDic.ContainsKey("-"))
						{
							this.goodDeliveryPlaceDic["-"] = new ObservableCollection<DeliveryPlaceModelData>();
						}
						this.goodDeliveryPlaceDic["-"].Add(new DeliveryPlaceModelData
						{
							Content = dataRow["CONT_CHI_NAME"].ToString(),
							Value = dataRow["CONT_NO"].ToString()
						});
					}
					else if (text == null || text == "100025")
					{
						// The first row for a party creates its list, and later rows for that
						// party are appended to it.
						if (!this.goodDeliveryPlaceDic.ContainsKey(VarConvert.Var2StrEmp(dataRow["PRTY_ABRV"], "")))
						{
							ObservableCollection<DeliveryPlaceModelData> observableCollection = new ObservableCollection<DeliveryPlaceModelData>();
							DeliveryPlaceModelData item = new DeliveryPlaceModelData
							{
								Content = dataRow["CONT_CHI_NAME"].ToString(),
								Value = dataRow["CONT_NO"].ToString()
							};
							observableCollection.Add(item);
							this.goodDeliveryPlaceDic[VarConvert.Var2StrEmp(dataRow["PRTY_ABRV"], "")] = observableCollection;
						}
						else
						{
							DeliveryPlaceModelData item2 = new DeliveryPlaceModelData
							{
								Content = dataRow["CONT_CHI_NAME"].ToString(),
								Value = dataRow["CONT_NO"].ToString()
							};
							this.goodDeliveryPlaceDic[VarConvert.Var2StrEmp(dataRow["PRTY_ABRV"], "")].Add(item2);
						}
					}
				}
			}
		}
	}
}
