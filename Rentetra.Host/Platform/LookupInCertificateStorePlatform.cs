/*
 * Checks certificate trust against .NET's chain builder and the local machine's root store, and
 * keeps three caches in the database: certificate validation results by hash, intermediate
 * certificates by AIA path, and CRLs by URL. The certificate and CRL updates also write the
 * in-memory cache first. Certificate results and intermediates are inserted when new and updated
 * in place otherwise. The file also writes debug log entries and picks an account's default
 * signing or encryption certificate by algorithm.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.LookupInCertificateStorePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ILookupInCertificateStore of this machine: trust from the system's certificate store (a chain built by .NET,
    /// revocation not checked), the validation caches in the database, the validation log.
    /// </summary>
    public class LookupInCertificateStorePlatform : ILookupInCertificateStore
    {
        public bool CheckCertIsTrustBySystem(Org.BouncyCastle.X509.X509Certificate intermediaCert, ref bool isApple)
        {
            // Always false on this machine.
            isApple = false;
            using (var chain = new X509Chain())
            {
                // Revocation is not checked, so a revoked certificate can still build a trusted
                // chain.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // The BouncyCastle certificate is handed over as DER bytes; Build is true only if
                // the chain reaches a root the system trusts.
                return chain.Build(X509CertificateLoader.LoadCertificate(intermediaCert.GetEncoded()));
            }
        }

        public bool CheckRootCertIsTrusted(Org.BouncyCastle.X509.X509Certificate intermediaCert, Org.BouncyCastle.X509.X509Certificate root)
        {
            // Only the machine-wide Root store is searched, not the current user's.
            using (var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                var raw = root.GetEncoded();
                // The root must match a store entry byte for byte, and then
                // PKIHelper.ValidateUsingParent must accept the root together with the
                // intermediate.
                return store.Certificates.Cast<X509Certificate2>().Any(c => c.RawData.SequenceEqual(raw))
                    && PKIHelper.ValidateUsingParent(root, intermediaCert);
            }
        }

        public bool UpdateCertCacheToDB(ValidationResult result, string hash)
        {
            // The in-memory cache is updated before the database, so it holds the new result even
            // if the write below fails.
            CommCasheHelper.AddCertCache(hash, result);
            var bll = BusinessFactory.GetInstance<CCSPCertificateCachBLL>();
            // Loads every row and searches them in memory for the hash; only the first match is
            // updated.
            var cache = bll.GetAll().FirstOrDefault(c => c.Hash == hash);
            if (cache == null)
            {
                // The ValidationResult is cast to VerifyCertCachResult by its numeric value, so
                // both enums must keep matching values.
                return bll.Add(new CCSPCertificateCache { Hash = hash, LastUpdate = DateTime.Now, verifyCertCachResult = (VerifyCertCachResult)result });
            }
            cache.LastUpdate = DateTime.Now;
            cache.verifyCertCachResult = (VerifyCertCachResult)result;
            return bll.Update(cache);
        }

        public bool UpdateIntermediaCacheToDB(string aiaPath, TrustEnum trusType, byte[] certRaw)
        {
            var bll = BusinessFactory.GetInstance<IntermediaCertificateCacheBLL>();
            var cache = bll.GetAll().FirstOrDefault(c => c.AIAPath == aiaPath);
            if (cache == null)
            {
                // Stamped with the current local time; a later call for the same AIA path replaces
                // the type, the bytes and the time.
                return bll.Add(new IntermediaCertificateCache { AIAPath = aiaPath, LastUpdate = DateTime.Now, TrustType = trusType, CertRaw = certRaw });
            }
            cache.LastUpdate = DateTime.Now;
            cache.TrustType = trusType;
            cache.CertRaw = certRaw;
            return bll.Update(cache);
        }

        public bool UpdateCRLCacheToDB(string crlPath, byte[] Raw)
        {
            CommCasheHelper.AddCRLCache(crlPath, Raw);
            var bll = BusinessFactory.GetInstance<CrlCacheBLL>();
            // An existing URL returns true without replacing the stored bytes, even though the
            // in-memory cache above now holds the new ones.
            return bll.IsExist(crlPath) || bll.Add(new CrlCache { Url = crlPath, Raw = Raw });
        }

        public bool AddValidationLog(string content)
        {
            return BusinessFactory.GetInstance<LogBLL>().AddDebugLog(content);
        }

        public CertificateInfo GetDefaultCertificate(string mailAccount, EncryptionAg algType, bool isSign)
        {
            // SM2 maps to SM2, ECDSA to ECC, and every other algorithm to RSA.
            var alg = algType == EncryptionAg.SM2 ? CertAlgType.SM2 : algType == EncryptionAg.ECDSA ? CertAlgType.ECC : CertAlgType.RSA;
            var bll = BusinessFactory.GetInstance<CertificateBLL>();
            // isSign chooses between the account's default signing certificate and its default
            // encryption certificate.
            return isSign ? bll.GetDefaultSignCert(mailAccount, alg) : bll.GetDefaultEncryCert(mailAccount, alg);
        }
    }
}
