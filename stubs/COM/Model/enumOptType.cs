// Stand-in for the trading client's list-selection commands (COM.Model.enumOptType): the
// parameter of a list's select command.
namespace COM.Model
{
    public enum enumOptType
    {
        全选,
        全不选,
        反选
    }
}
