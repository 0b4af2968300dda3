using System;
using System.IO;

namespace Rentetra.Host
{
    /// <summary>
    /// The settings of a run on this machine, from environment variables (the README names them).
    /// </summary>
    public static class HostSettings
    {
        /// <summary>RENTETRA_DATA: the folder of the app's files (database, certificates, device id); made on first use.</summary>
        public static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("RENTETRA_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rentetra");
                Directory.CreateDirectory(folder);
                return Path.GetFullPath(folder);
            }
        }

        /// <summary>RENTETRA_ENCRYPTION: "false" for the plain database store; else the encrypted one (Setting.IsEncryption).</summary>
        public static bool IsEncryption => !string.Equals(Environment.GetEnvironmentVariable("RENTETRA_ENCRYPTION"), "false", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// RENTETRA_API_SERVERS (read by ApiServerPath): the API servers, comma-separated; unset, the
        /// stand-in of stubs/ApiServer on this machine (its default port), never the hosts the code names.
        /// </summary>
        public static void PointApiServersHere()
        {
            if (string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(Branenor.Server.Common.ApiServerPath.ApiServersVariable)))
                Environment.SetEnvironmentVariable(Branenor.Server.Common.ApiServerPath.ApiServersVariable, "http://127.0.0.1:5080");
        }
    }
}
