namespace PRIVIRIO.Controls.Converter
{
    /// <summary>How a dialog that returns no value was closed.</summary>
    public enum ResultType
    {
        OK,
        Cancel
    }

    /// <summary>
    /// Result of an action that returns no value, only how it ended; BuyArrowConverter compares
    /// ResultType by name.
    /// </summary>
    public class VoidResult
    {
        public ResultType ResultType { get; set; }
    }
}
