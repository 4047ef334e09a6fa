// Stand-in for the trading core's order-input checks (COM.TradeCore.CheckInputCore, with the
// screen interfaces IXHTYCheckInput and IXHTYSetFocus): the screen's code, price and amount checks
// in turn; the first that fails gives the text and puts the focus on its field.
namespace COM.TradeCore
{
    public partial interface IXHTYCheckInput
    {
        bool CheckCode(ref string result);
        bool CheckPrice(ref string result);
        bool CheckAmount(ref string result);
    }

    public partial interface IXHTYSetFocus
    {
        void SetCodeFocus();
        void SetPriceFocus();
        void SetAmountFocus();
    }

    public static partial class CheckInputCore
    {
        public static bool CheckXHTYInput(IXHTYCheckInput input, IXHTYSetFocus focus, ref string result)
        {
            if (!input.CheckCode(ref result))
            {
                focus.SetCodeFocus();
                return false;
            }
            if (!input.CheckPrice(ref result))
            {
                focus.SetPriceFocus();
                return false;
            }
            if (!input.CheckAmount(ref result))
            {
                focus.SetAmountFocus();
                return false;
            }
            return true;
        }
    }
}
