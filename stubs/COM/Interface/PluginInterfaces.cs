// Stand-in for the terminal's plug-in interfaces (COM.Interface) that a panel it hosts implements:
// RegeditViewModel (a panel the host registers) and ShowPluginIntFace (a panel whose plug-in page
// the host switches); 014's analysis panels implement them, and nothing in the program calls a
// member of them.
namespace COM.Interface
{
    public interface RegeditViewModel
    {
    }

    public interface ShowPluginIntFace
    {
    }
}
