// Stand-in for the framework's shortcut-key entry (COM.Model.ShortcutKeySet); the settings view
// model only holds a list of them.
namespace COM.Model
{
    public partial class ShortcutKeySet
    {
    }
}
