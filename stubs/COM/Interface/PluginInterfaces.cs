// Stand-in for the terminal's plug-in interfaces (COM.Interface) that a panel it hosts implements:
// RegeditViewModel (the name and number the host knows the panel by, and its panel calls) and
// ShowPluginIntFace (the host switches the panel's plug-in page and hands it its object lists).
namespace COM.Interface
{
    public interface RegeditViewModel
    {
        string viewModelName { get; set; }
        int viewModelId { get; set; }
        void InitialInterface();
        void PanelChanged();
        void PanelSelectChanged();
    }

    public interface ShowPluginIntFace
    {
        void ChangePlugin(int id);
        void AddObjectListData();
    }
}
