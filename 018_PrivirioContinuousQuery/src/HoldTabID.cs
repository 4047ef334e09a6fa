namespace Privirio.Continuous.Query
{
    /// <summary>
    /// Members take implicit values 0 to 5, so reordering changes them.
    /// </summary>
    public enum HoldTabID
    {
        HoldTotal,
        HoldDetail,
        Hold,
        Detail,
        Summery,
        Asset
    }
}
