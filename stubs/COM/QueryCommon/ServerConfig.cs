// Stand-in for the framework's server settings (HS.Framework.Common.Util.ServerConfig): the
// program's appSettings.
namespace HS.Framework.Common.Util
{
    public partial class ServerConfig
    {
        private static readonly ServerConfig single = new ServerConfig();

        public static ServerConfig GetSingleConfig()
        {
            return single;
        }

        public string GetValueByKey(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key] ?? string.Empty;
        }
    }
}
