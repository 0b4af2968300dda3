/*
 * Keeps process-wide static caches: certificate validation results keyed by hash,
 * intermediate-certificate validation suites keyed by URL, and raw CRL bytes keyed by URL, plus
 * static lists of trusted roots. Each Add method takes its own lock object and replaces any
 * existing entry, so the last write for a key wins. CRLChecker.GetCrl reads the CRL cache and
 * refills it after a download.
 */
using System.Collections.Generic;
using Branenor.Portable.Model;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
  public class CommCasheHelper
    {
        /// <summary>
        /// There is one lock per cache, so writes to different caches do not block each other.
        /// </summary>
        private static readonly object syncCertCCSPCacheObj = new object();
        private static readonly object syncIntermediaCacheObj = new object();
        private static readonly object syncCRLCacheObj = new object();

        /// <summary>
        /// Thủ tục xác minh chứng thư số CCSP cache
        /// </summary>
        public static Dictionary<string, ValidationResult> CertificateCache { get; set; } = new Dictionary<string, ValidationResult>();

        /// <summary>
        /// CRL cache
        /// </summary>
        private static Dictionary<string, byte[]> CrsCache { get; set; } = new Dictionary<string, byte[]>();
        /// <summary>
        /// Viết log chứa tin tất cả các thông báo (các cặp CA chưa được kiểm tra)
        /// </summary>
        public static bool IsWriteAllVlidationLog = false;
        public static List<string> TrustedSSLInterMediaCertificatesByBranenor = new List<string>();
        public static List<X509Certificate> TrustedClientRootsByBranenor = new List<X509Certificate>();
        public static List<X509Certificate> TrustedSSLRootsByBranenor = new List<X509Certificate>();
        public static List<X509Certificate> TrustedCodeSignRootsByBranenor = new List<X509Certificate>();


        public static Dictionary<string, ValidateSuite> InterMediaCertificateValidations = new Dictionary<string, ValidateSuite>();
        public static X509Certificate V5Issuer { get; set; }    

        /// <summary>
        /// Thêm CCSP Cache
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="checkResult"></param>
        public static void AddCertCache(string hash, ValidationResult checkResult)
        {
            // Remove followed by Add makes this an upsert. Add alone would throw ArgumentException
            // on a duplicate hash.
            lock (syncCertCCSPCacheObj)
            {
                if (CertificateCache.ContainsKey(hash))
                {
                    CertificateCache.Remove(hash);
                }
                CertificateCache.Add(hash, checkResult);
            }
        }

        /// <summary>
        /// Thêm Intermedia Cache
        /// </summary>
        /// <param name="url"></param>
        /// <param name="suite"></param>
        public static void AddIntermediaCache(string url, ValidateSuite suite)
        {
            lock (syncIntermediaCacheObj)
            {
                if (InterMediaCertificateValidations.ContainsKey(url))
                {
                    InterMediaCertificateValidations.Remove(url);
                }
                InterMediaCertificateValidations.Add(url, suite);
            }
        }

        /// <summary>
        /// Called by CRLChecker.GetCrl after a successful download, replacing the previous CRL for
        /// the same URL.
        /// </summary>
        public static void AddCRLCache(string url, byte[] raw)
        {
            lock(syncCRLCacheObj)
            {
                if (CrsCache.ContainsKey(url))
                {
                    CrsCache.Remove(url);
                }
                CrsCache.Add(url, raw);
            }                     
        }

        /// <summary>
        /// Returns the stored bytes as they are, without checking freshness, and null means the URL
        /// has no entry. A null url throws ArgumentNullException from the dictionary.
        /// </summary>
        public static byte[] GetCRLCache(string url)
        {
            if (CrsCache.ContainsKey(url))
            {
                return CrsCache[url];
            }
            return null;
        }
    }
}
