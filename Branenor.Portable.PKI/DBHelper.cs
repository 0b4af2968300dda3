/*
 * Static pass-throughs that create a new LookupInCertificateStore for each call and return its
 * bool result, persisting certificate, intermediate and CRL cache entries.
 */
using Branenor.Portable.Model;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    public class DBHelper
    {

        internal static bool UpdateCertCacheToDB(ValidationResult result, string hash)
        {
            return new LookupInCertificateStore().UpdateCertCacheToDB(result, hash);
        }

        internal static bool UpdateIntermediaCacheToDB(string aiaPath, TrustEnum trusType, byte[] certRaw)
        {
            return new LookupInCertificateStore().UpdateIntermediaCacheToDB(aiaPath, trusType, certRaw);
        }

        /// <summary>
        /// Called by CRLChecker.GetCrl right after it updates the in-memory CRL cache.
        /// </summary>
        internal static bool UpdateCRLCacheToDB(string crlPath, byte[] Raw)
        {
            return new LookupInCertificateStore().UpdateCRLCacheToDB(crlPath, Raw);
        }

    }
}
