/*
 * Fetches the delivery detail rows for the current contract, turns each row into a DeliveryModel,
 * and stores the resulting list in LstDelivery. Query, RefreshCurrent and Refresh send the
 * contract query, and QueryLuck sends a range query. Both kinds of request share the inherited
 * QueryParam and return through the same Callback, so whichever answer arrives last sets
 * LstDelivery. Export is allowed only when the inherited result sets hold data.
 */
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using TORREBEX.Communication;
using TORREBEX.Pub.Common;
using TORREBEX.Pub.DataAccess;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace Privirio.Continuous.Query
{
	internal partial class DeliveryViewModel : QueryViewModelBase
	{
		private Dictionary<string, string> dic;

		/// <summary>
		/// The contract number is re-read on every call, so a later change of contract is used.
		/// </summary>
		protected override void Query(object obj)
		{
			// The query name is fixed when the parameter object is first created. Later calls only
			// clear and refill the parameter values.
			if (base.QueryParam == null)
			{
				base.QueryParam = new Param();
				base.QueryParam.IsLogEsb = false;
				base.QueryParam.IsLogSql = false;
				base.QueryParam.QueryNameCode = "Query_DeliveryDetail_Privirio.Continuous.Query";
			}
			base.QueryParam.ClearParam();
			base.QueryParam.AddParam(VarConvert.Var2StrEmp(UserControlBase.ContractNo, ""));
			DataAccess.GetInstance().Query(base.QueryParam, new DataResponsedCallback(this.Callback));
		}

		public override void RefreshCurrent()
		{
			this.Query(null);
		}

		/// <summary>
		/// Like the delivery place refresh, the shared Globals.CBDeliveryDetailInfo flag lets only
		/// the first call through while it stays true. RefreshCurrent bypasses this flag and always
		/// queries.
		/// </summary>
		public void Refresh()
		{
			if (!Globals.CBDeliveryDetailInfo)
			{
				Globals.CBDeliveryDetailInfo = true;
				this.RefreshCurrent();
			}
		}

		/// <summary>
		/// The parameters are added in the order start, end, stockcode, direction, and this order
		/// must match what the server query expects. The logging flags are switched off again on
		/// every call, including when the parameter object is reused.
		/// </summary>
		private void QueryLuck(int start, int end, string stockcode, string direction)
		{
			if (base.QueryParam == null)
			{
				base.QueryParam = new Param();
				base.QueryParam.IsLogEsb = false;
				base.QueryParam.IsLogSql = false;
				base.QueryParam.QueryNameCode = "Query_DeliveryDetailLuck_Privirio.Continuous.Query";
			}
			base.QueryParam.ClearParam();
			base.QueryParam.IsLogEsb = false;
			base.QueryParam.IsLogSql = false;
			base.QueryParam.AddParam(start);
			base.QueryParam.AddParam(end);
			base.QueryParam.AddParam(stockcode);
			base.QueryParam.AddParam(direction);
			DataAccess.GetInstance().Query(base.QueryParam, new DataResponsedCallback(this.Callback));
		}

		/// <summary>
		/// LstDelivery is replaced only on success. A failed response keeps the previous list.
		/// </summary>
		private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
		{
			if (esbmsg.IsSuccess)
			{
				this.LstDelivery = this.DealDt(dataTable);
			}
		}

		/// <summary>
		/// Every column named below must exist in the table. A missing column or a failed
		/// conversion throws, which shows the stack trace and returns null, so the partly built
		/// list is discarded and LstDelivery becomes null.
		/// </summary>
		private ObservableCollection<DeliveryModel> DealDt(DataTable dt)
		{
			ObservableCollection<DeliveryModel> lstDelivery = new ObservableCollection<DeliveryModel>();
			ObservableCollection<DeliveryModel> result;
			try
			{
				foreach (DataRow dataRow in dt.Rows)
				{
					// The quantity columns are rounded with Math.Round's default midpoint rule,
					// which rounds halves to the even number. For example, 2.5 becomes "2" and 3.5
					// becomes "4", and the result is stored as text.
					lstDelivery.Add(new DeliveryModel
					{
						SNO = dataRow["SNO"].ToString(),
						REGS_SPEC = dataRow["REGS_SPEC"].ToString(),
						REGS_CTRT_QNTY = Math.Round(Conv.ToDecimal(dataRow["REGS_CTRT_QNTY"]), 0).ToString(),
						REGS_MATL_WGHT = Conv.ToDecimal(dataRow["REGS_MATL_WGHT"]),
						REGS_MATL_WGHT_CTRT = Conv.ToDecimal(dataRow["REGS_MATL_WGHT_CTRT"]),
						REGS_VRFY_FNSH_DATE = dataRow["REGS_VRFY_FNSH_DATE"].ToString(),
						VRFY_DATE_CTRT = dataRow["VRFY_DATE_CTRT"].ToString(),
						VRFY_QNTY = Math.Round(Conv.ToDecimal(dataRow["VRFY_QNTY"]), 0).ToString(),
						VRFY_QNTY_CTRT = Math.Round(Conv.ToDecimal(dataRow["VRFY_QNTY_CTRT"]), 0).ToString(),
						VRFY_WGHT = Conv.ToDecimal(dataRow["VRFY_WGHT"]),
						VRFY_WGHT_CTRT = Conv.ToDecimal(dataRow["VRFY_WGHT_CTRT"]),
						REGS_WHSE_NAME = dataRow["REGS_WHSE_NAME"].ToString(),
						REGS_BNDL_NO = dataRow["REGS_BNDL_NO"].ToString(),
						REGS_HEAT_NO = dataRow["REGS_HEAT_NO"].ToString(),
						CTRT_TIME = dataRow["CTRT_TIME"].ToString(),
						CTRT_NO = dataRow["CTRT_NO"].ToString(),
						CTRT_QNTY = Conv.ToInt32(dataRow["CTRT_QNTY"]),
						CHNG_DATE = dataRow["CHNG_DATE"].ToString(),
						WHSE_CODE = dataRow["WHSE_CODE"].ToString(),
						LOAD_TASK_NO = dataRow["LOAD_TASK_NO"].ToString(),
						CDS_CARD_NO = dataRow["CDS_CARD_NO"].ToString(),
						LOAD_BNDL_QNTY = Math.Round(Conv.ToDecimal(dataRow["LOAD_BNDL_QNTY"]), 0).ToString(),
						N1_ACTL_VICE_CODE = dataRow["N1_ACTL_VICE_CODE"].ToString(),
						AGT_ORDR_NO = Conv.ToInt32(dataRow["AGT_ORDR_NO"]),
						VRIY_TIME = dataRow["VRIY_TIME"].ToString(),
						TRNS_TIME = dataRow["TRNS_TIME"].ToString(),
						HOST_STCK_SRC = dataRow["HOST_STCK_SRC"].ToString(),
						SETT_ITEM = dataRow["SETT_ITEM"].ToString(),
						WGHD_TIME = dataRow["WGHD_TIME"].ToString(),
						WGHD_PRSN_NAME = dataRow["WGHD_PRSN_NAME"].ToString(),
						N1_ACTL_LABL_1 = dataRow["N1_ACTL_LABL_1"].ToString(),
						DELY_DATE = dataRow["DELY_DATE"].ToString(),
						S1_LEAD_TIME = Conv.ToInt32(dataRow["S1_LEAD_TIME"]),
						S1_REAL_TIME = Conv.ToInt32(dataRow["S1_REAL_TIME"]),
						DELY_NO = dataRow["DELY_NO"].ToString(),
						EFPT_TIME = dataRow["EFPT_TIME"].ToString(),
						CLNP_PRTY_1 = dataRow["CLNP_PRTY_1"].ToString(),
						CLNP_PRTY_3 = dataRow["CLNP_PRTY_3"].ToString(),
						CLNP_LOCN_1 = dataRow["CLNP_LOCN_1"].ToString(),
						CLNP_LOCN_3 = dataRow["CLNP_LOCN_3"].ToString(),
						VLDT_PRSN_NAME = dataRow["VLDT_PRSN_NAME"].ToString(),
						TIME_USED_LOAD = dataRow["TIME_USED_LOAD"].ToString(),
						TEST_METHD = dataRow["TEST_METHD"].ToString(),
						CARD_OPT_FLAG = dataRow["CARD_OPT_FLAG"].ToString(),
						DAMA_DEGR = dataRow["DAMA_DEGR"].ToString(),
						MFCT_NO = dataRow["MFCT_NO"].ToString(),
						OWNR_DVID = dataRow["OWNR_DVID"].ToString(),
						OPRN_DVID = dataRow["OPRN_DVID"].ToString(),
						OPRN_NAME = dataRow["OPRN_NAME"].ToString(),
						REVS_SRC_NO = dataRow["REVS_SRC_NO"].ToString(),
						UNPK_TASK_NO = dataRow["UNPK_TASK_NO"].ToString(),
						UNPK_NO = dataRow["UNPK_NO"].ToString(),
						BASE_APRV_NO = dataRow["BASE_APRV_NO"].ToString(),
						CARD_CLOS_FLAG = dataRow["CARD_CLOS_FLAG"].ToString(),
						DYRT_DELY_FLAG = dataRow["DYRT_DELY_FLAG"].ToString(),
						HPLT_ISSU_NO = dataRow["HPLT_ISSU_NO"].ToString(),
						OPRN_CODE = dataRow["OPRN_CODE"].ToString(),
						PAIR_NO = dataRow["PAIR_NO"].ToString(),
						OWNR_INFO = dataRow["OWNR_INFO"].ToString(),
						WGHR_INFO = dataRow["WGHR_INFO"].ToString()
					});
				}
				result = lstDelivery;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace);
				result = null;
			}
			return result;
		}

		public ObservableCollection<DeliveryModel> LstDelivery
		{
			get;
			set;
		}

		public string Code
		{
			get;
			set;
		}

		public string EntrustDirection
		{
			get;
			set;
		}

		/// <summary>
		/// When CanExport is false, this returns false and leaves result empty without writing a
		/// file.
		/// </summary>
		public override bool Export2Excel(string file, out string result)
		{
			result = string.Empty;
			bool result2;
			if ((result2 = this.CanExport()))
			{
				result2 = ExportCore.ExportDataGrid(base.ResultSet, file, out result);
			}
			return result2;
		}

		/// <summary>
		/// Export needs base.ResultSet to be non-null and ResSet to hold at least one row. An empty
		/// ResSet blocks export even when ResultSet exists.
		/// </summary>
		public override bool CanExport()
		{
			bool result;
			if ((result = (base.ResultSet != null)))
			{
				result = (this.ResSet != null && this.ResSet.Rows.Count > 0);
			}
			return result;
		}
	}
}
