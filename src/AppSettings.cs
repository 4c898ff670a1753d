using System.Configuration;
using System.Security.Cryptography;
using System.Text;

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

        /// <summary>
        /// The "passwords" value is written to App.config encrypted for this machine with DPAPI,
        /// the scope of the machine-wide file it is kept in; no password stays empty.
        /// </summary>
        public static string ProtectPassword(string password) =>
            password.Length == 0 ? "" : Convert.ToBase64String(
                ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.LocalMachine));

        /// <summary>
        /// Reads back what ProtectPassword wrote. A value that is no such blob, as an older file
        /// holds in plain text, is returned as it stands.
        /// </summary>
        public static string UnprotectPassword(string stored)
        {
            if (stored.Length == 0) return "";
            try
            {
                return Encoding.UTF8.GetString(
                    ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception e) when (e is FormatException or CryptographicException)
            {
                return stored;
            }
        }
    }
}
