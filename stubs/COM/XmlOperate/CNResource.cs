// Stand-in for the framework's text resources (COM.XmlOperate.CNResource): the texts of a page
// kind as key/text pairs, from their section of DisplaySetting.ini.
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
    }
}
