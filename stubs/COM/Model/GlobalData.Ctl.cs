// Session globals (COM.Model.GlobalData) that the shared controls (013) read and set.
using System.Collections.Generic;

namespace COM.Model
{
    public static partial class GlobalData
    {
        /// <summary>Quote-grid columns: key → display name.</summary>
        public static Dictionary<string, string> AllColumns { get; set; } = new Dictionary<string, string>();
    }
}
