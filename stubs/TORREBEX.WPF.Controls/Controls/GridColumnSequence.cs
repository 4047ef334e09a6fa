// Stand-in for the platform grid's column order (TORREBEX.WPF.Controls.GridColumnSequence) that the
// continuous buy page (005) saves through HsDataGrid.mgh (no layout is kept here).
namespace TORREBEX.WPF.Controls
{
    /// <summary>列的顺序 (本宿主不保存布局)</summary>
    public class GridColumnSequence
    {
        public void SaveSequence()
        {
        }
    }
}
