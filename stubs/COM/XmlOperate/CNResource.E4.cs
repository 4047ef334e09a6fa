// Stand-in members of the framework's text resources (COM.XmlOperate.CNResource) that the listing
// screens (004) read: tips of the order checks and the order pages' common texts.
using System;
using System.Collections.Generic;

namespace COM.XmlOperate
{
    public static partial class CNResource
    {
        public static List<Tuple<string, string>> LstTipBase { get { return IniOperate.GetSectionList("TipBase"); } }
        public static List<Tuple<string, string>> LstEntrustBase { get { return IniOperate.GetSectionList("EntrustBase"); } }
    }
}
