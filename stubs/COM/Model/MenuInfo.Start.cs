namespace COM.Model
{
    public partial class MenuInfo
    {
        public string NAME { get; set; }
        /// <summary>Icon of the selected entry, relative to ConstValues.THEME_PATH.</summary>
        public string ICONPATH_SELECTED { get; set; }
    }
}
