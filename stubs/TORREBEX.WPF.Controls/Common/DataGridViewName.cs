// Stand-in for the platform's grid-layout names (TORREBEX.Constant.DataGridViewName) that 019's
// delivery page names.
namespace TORREBEX.Constant
{
    public static partial class DataGridViewName
    {
        public const string dgv持仓提取 = "dgv持仓提取";
        public const string dgv订单提取 = "dgv订单提取";
        public const string dgv物流委托书 = "dgv物流委托书";
    }
}
