// Stand-in for the trading-client framework's local data store (DB.Database.Database): the code
// lists and the current quote stock the parts share. Members are kept in the partial files
// beside this one.
namespace DB.Database
{
    public partial class Database
    {
    }
}
