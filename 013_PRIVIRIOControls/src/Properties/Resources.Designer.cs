namespace PRIVIRIO.Controls
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strings of Properties/Resources.resx: the input patterns of LegalInputHelper.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("PRIVIRIO.Controls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string PRIVIRIO_MainWindow_NumberRegex { get { return ResourceManager.GetString("PRIVIRIO_MainWindow_NumberRegex", Culture); } }

        internal static string PRIVIRIO_MainWindow_IpRegex { get { return ResourceManager.GetString("PRIVIRIO_MainWindow_IpRegex", Culture); } }

        internal static string PRIVIRIO_MainWindow_IpPointRegex { get { return ResourceManager.GetString("PRIVIRIO_MainWindow_IpPointRegex", Culture); } }
    }
}
