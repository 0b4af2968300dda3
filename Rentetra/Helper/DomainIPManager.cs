using System.Collections.Concurrent;

namespace Rentetra.Helper
{
    /// <summary>
    /// In-memory table of the addresses DomainResolutionHelper resolved: mail servers, web APIs,
    /// the time-stamp server and the certificate status (CCSP) server.
    /// </summary>
    public static class DomainIPManager
    {
        public const string DefaultWebApiDomain = "api1.product.example";
        public const string TsaDomain = "tsa.timestamp.example";
        public const string CcspDomain = "ccsp.example";

        private static readonly ConcurrentDictionary<string, string> _mailServerIPs = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> _webApiIPs = new ConcurrentDictionary<string, string>();
        private static string _tsaIP;
        private static string _ccspIP;

        /// <summary>
        /// Null when the domain was never resolved.
        /// </summary>
        public static string GetMailServerIP(string domain)
        {
            string ip;
            return _mailServerIPs.TryGetValue(domain, out ip) ? ip : null;
        }

        public static void SetMailServerIP(string domain, string ip)
        {
            _mailServerIPs[domain] = ip;
        }

        public static void SetWebApiIP(string domain, string ip)
        {
            _webApiIPs[domain] = ip;
        }

        public static void SetTsaIP(string ip)
        {
            _tsaIP = ip;
        }

        public static void SetCcspIP(string ip)
        {
            _ccspIP = ip;
        }
    }
}
