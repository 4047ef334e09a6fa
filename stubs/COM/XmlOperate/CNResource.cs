// Stand-in for the framework's text resources (COM.XmlOperate.CNResource): the texts of a page
// kind as key/text pairs, from their section of DisplaySetting.ini (for the listing screens, 004,
// also the tips of the order checks and the order pages' common texts).
using System;
using System.Collections.Generic;

namespace COM.XmlOperate
{
    public static partial class CNResource
    {
        /// <summary>Texts of the date-span query pages (section SpanQueryBase).</summary>
        public static List<Tuple<string, string>> LstSpanQueryBase
        {
            get { return IniOperate.GetSectionList("SpanQueryBase"); }
        }

        public static List<Tuple<string, string>> LstTipBase { get { return IniOperate.GetSectionList("TipBase"); } }
        public static List<Tuple<string, string>> LstEntrustBase { get { return IniOperate.GetSectionList("EntrustBase"); } }
    }
}
