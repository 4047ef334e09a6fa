// Stand-in for the platform's date-time display formats (TORREBEX.WPF.Controls.DateTimeFormat3) that
// 013's dialogs name.
namespace TORREBEX.WPF.Controls
{
    /// <summary>日期时间的显示格式</summary>
    public enum DateTimeFormat3
    {
        YYYYMMDD,
        HHMMSS
    }
}
