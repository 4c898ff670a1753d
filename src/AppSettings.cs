using System.Configuration;

namespace Dorrovia
{
    /// <summary>
    /// Program-wide values. Host is the service's address from the "host" key of App.config, or
    /// Legacy.Const.OpenApiUri when that is missing or empty. The service's paths are appended to
    /// it, so a configured host ends with '/' as that constant does.
    /// </summary>
    public static class AppSettings
    {
        public const string Application = "Dorrovia";

        public static string Host
        {
            get
            {
                var host = ConfigurationManager.AppSettings["host"];
                return string.IsNullOrWhiteSpace(host) ? Legacy.Const.OpenApiUri : host;
            }
        }
    }
}
