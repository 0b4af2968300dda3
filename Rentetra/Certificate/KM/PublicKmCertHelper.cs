/*
 * Removes an email's public-KM certificates other than signing ones, clearing each from cache,
 * then certificate storage, then the database. Any exception is swallowed and ends the remaining
 * deletions without notice.
 */
using System;
using Branenor.Portable.Business;
using Branenor.Portable.Dependencies;

namespace Rentetra.Certificate.KM
{
    public class PublicKmCertHelper
    {
        /// <summary>
        /// One shared instance, created when the class is first used.
        /// </summary>
        static CertificateBLL certificateBLL = BusinessFactory.CreateInstance<CertificateBLL>();

        public static void DeleteByEmail(string email)
        {
            try
            {
                var errorInfo = "";
                var publicKmCert = certificateBLL.GetPublicKmCerts(email);
                if (publicKmCert != null)
                {
                    foreach (var cert in publicKmCert)
                    {
                        // Signing certificates are kept; only the others are removed.
                        if (!Helper.CertHelper.IsSignCert(cert))
                        {
                            Helper.CacheHelper.RemoveCertCache(cert);
                            CertificatePCL.DeleteCertificate(cert.Id, cert.SerialNumber, ref errorInfo);
                            certificateBLL.Delete(cert.Id, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
