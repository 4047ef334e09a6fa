/*
 * Holds one delivery detail row whose property names match the response column names, so mapping
 * by name can fill it. Most values stay as text; the weight columns are decimal and four columns
 * are int, so those columns need values that convert to those types. They are plain
 * auto-properties with no change notification of their own, so the view shows what was set before
 * binding.
 */
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 交割明细的一行 (交割查询应答的同名列)
    /// </summary>
    public class DeliveryModel : ViewModelBase
    {
        public string SNO { get; set; }
        public string REGS_SPEC { get; set; }
        public string REGS_CTRT_QNTY { get; set; }
        /// <summary>
        /// The four weight columns (REGS_MATL_WGHT, REGS_MATL_WGHT_CTRT, VRFY_WGHT, VRFY_WGHT_CTRT)
        /// are the only decimal fields. Each name ending in _CTRT is its own column and is not
        /// derived from its partner.
        /// </summary>
        public decimal REGS_MATL_WGHT { get; set; }
        public decimal REGS_MATL_WGHT_CTRT { get; set; }
        /// <summary>
        /// Dates and times are kept as text, so sorting on them compares strings, not dates.
        /// </summary>
        public string REGS_VRFY_FNSH_DATE { get; set; }
        public string VRFY_DATE_CTRT { get; set; }
        public string VRFY_QNTY { get; set; }
        public string VRFY_QNTY_CTRT { get; set; }
        public decimal VRFY_WGHT { get; set; }
        public decimal VRFY_WGHT_CTRT { get; set; }
        public string REGS_WHSE_NAME { get; set; }
        public string REGS_BNDL_NO { get; set; }
        public string REGS_HEAT_NO { get; set; }
        public string CTRT_TIME { get; set; }
        public string CTRT_NO { get; set; }
        /// <summary>
        /// CTRT_QNTY is an int, while REGS_CTRT_QNTY, VRFY_QNTY and LOAD_BNDL_QNTY stay as text.
        /// </summary>
        public int CTRT_QNTY { get; set; }
        public string CHNG_DATE { get; set; }
        public string WHSE_CODE { get; set; }
        public string LOAD_TASK_NO { get; set; }
        public string CDS_CARD_NO { get; set; }
        public string LOAD_BNDL_QNTY { get; set; }
        public string N1_ACTL_VICE_CODE { get; set; }
        /// <summary>
        /// AGT_ORDR_NO is an int, unlike the other ..._NO fields, which are text; leading zeros
        /// cannot survive in an int.
        /// </summary>
        public int AGT_ORDR_NO { get; set; }
        public string VRIY_TIME { get; set; }
        public string TRNS_TIME { get; set; }
        public string HOST_STCK_SRC { get; set; }
        public string SETT_ITEM { get; set; }
        public string WGHD_TIME { get; set; }
        public string WGHD_PRSN_NAME { get; set; }
        public string N1_ACTL_LABL_1 { get; set; }
        public string DELY_DATE { get; set; }
        /// <summary>
        /// S1_LEAD_TIME and S1_REAL_TIME are int, whereas every other ..._TIME field is text.
        /// </summary>
        public int S1_LEAD_TIME { get; set; }
        public int S1_REAL_TIME { get; set; }
        public string DELY_NO { get; set; }
        public string EFPT_TIME { get; set; }
        public string CLNP_PRTY_1 { get; set; }
        public string CLNP_PRTY_3 { get; set; }
        public string CLNP_LOCN_1 { get; set; }
        public string CLNP_LOCN_3 { get; set; }
        public string VLDT_PRSN_NAME { get; set; }
        public string TIME_USED_LOAD { get; set; }
        public string TEST_METHD { get; set; }
        public string CARD_OPT_FLAG { get; set; }
        public string DAMA_DEGR { get; set; }
        public string MFCT_NO { get; set; }
        public string OWNR_DVID { get; set; }
        public string OPRN_DVID { get; set; }
        public string OPRN_NAME { get; set; }
        public string REVS_SRC_NO { get; set; }
        public string UNPK_TASK_NO { get; set; }
        public string UNPK_NO { get; set; }
        public string BASE_APRV_NO { get; set; }
        public string CARD_CLOS_FLAG { get; set; }
        public string DYRT_DELY_FLAG { get; set; }
        public string HPLT_ISSU_NO { get; set; }
        public string OPRN_CODE { get; set; }
        public string PAIR_NO { get; set; }
        public string OWNR_INFO { get; set; }
        public string WGHR_INFO { get; set; }
    }
}
