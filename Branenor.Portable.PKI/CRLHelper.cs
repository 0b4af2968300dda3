/*
 * Decides whether a certificate is unrevoked by checking it against a certificate revocation list
 * parsed with BouncyCastle. CRLChecker.Check reads the CRL URL from the certificate and takes the
 * CRL from the in-memory cache while it is still current, or else downloads it. It saves a
 * download to both the memory cache and the database, then hands it to CRLHelper.IsRevoke.
 * CheckAll applies IsRevoke along a chain. Throughout, true means not revoked.
 */
using System;
using Branenor.Portable.PKI.Helper;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{

    public class CRLChecker
    {
        /// <summary>
        /// Kiểm tra đối chứng thư số có bị thu hồi không
        /// </summary>
        /// <param name="baseCert"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static bool Check(X509Certificate baseCert, X509Certificate parent)
        {
          // A null certificate, or one without a CRL URL, passes as true. Any exception gives
          // false, for example an unparsable cached CRL that makes IsValid throw.
          try
            {
                if (baseCert == null)
                {
                    return true;
                }
                var crlUrl = CertificateUtil.GetCRLURL(baseCert);
                if (crlUrl == null)
                {
                    return true;
                }
                var crlBytes = GetCrl(crlUrl);
                return CRLHelper.IsRevoke(baseCert, parent, crlBytes);
            }
            catch 
            {
                return false;
            }
            
        }

        /// <summary>
        /// Reuses the cached CRL only while its NextUpdate is later than now. Otherwise it
        /// downloads again and, when the download returns data, replaces the memory entry and
        /// persists it.
        /// </summary>
        private static byte[] GetCrl(string crlPath)
        {
            var crlBytes = CommCasheHelper.GetCRLCache(crlPath);
            if (crlBytes != null && CRLHelper.IsValid(crlBytes, DateTime.Now))
            {
                return crlBytes;
            }
            crlBytes = CRLHelper.GetCrl(crlPath);
            if (crlBytes != null)
            {
                CommCasheHelper.AddCRLCache(crlPath, crlBytes);
                DBHelper.UpdateCRLCacheToDB(crlPath, crlBytes);
            }
            return crlBytes;
        }
    }



    public class CRLHelper
    {
        /// <summary>
        /// Kiểm một tra chứng thú số có bị thu hồi hay không
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="crlBytes"></param>
        /// <returns></returns>
        public static bool CheckAll(System.Collections.Generic.List<X509Certificate> chain, System.Collections.Generic.List<byte[]> crlBytes)
        {
            // Pairs crlBytes[i] with chain[i] and verifies that CRL with chain[i+1]'s key. With
            // three certificates and two CRLs, index 0 uses chain[1] and index 1 uses chain[2].
            // With two of each, index 1 gets no issuer, so its signature goes unchecked. An empty
            // crlBytes gives true, and more CRLs than certificates throws on chain[i], giving
            // false.
            try
            {
                for (int i = 0; i < crlBytes.Count; i++)
                {
                    if (i + 1 < chain.Count)
                    {
                        if (!IsRevoke(chain[i], chain[i + 1], crlBytes[i]))
                        {
                            return false;
                        }
                    }
                    else if (!IsRevoke(chain[i], null, crlBytes[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// Kiểm một tra chứng thú số có bị thu hồi hay không
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="crlBytes"></param>
        /// <returns></returns>
        public static bool CheckAll(System.Collections.Generic.List<byte[]> chain, System.Collections.Generic.List<byte[]> crlBytes)
        {
            // Parses in order so the indexes still match crlBytes. This overload has no try block,
            // so a parse exception reaches the caller.
            var certs = new System.Collections.Generic.List<X509Certificate>();
            var certParser = new X509CertificateParser();
            foreach (var item in chain)
            {
                var toCert = certParser.ReadCertificate(item);
                certs.Add(toCert);
            }

            return CheckAll(certs, crlBytes);
        }

        /// <summary>
        /// Returns true only when the CRL parses, its NextUpdate is not before now, and its
        /// signature verifies against parentCert's public key, and baseCert is not listed. The
        /// signature check is skipped when parentCert is null. Every other outcome is false,
        /// including a CRL without a NextUpdate, whose .Value throws.
        /// </summary>
        public static bool IsRevoke(X509Certificate baseCert, X509Certificate parentCert, byte[] crlByte)
        {
            try
            {
                var crlParser = new X509CrlParser();
                var crl = crlParser.ReadCrl(crlByte);
                if (crl.NextUpdate.Value < DateTime.Now)
                {
                    return false;
                }
                if (parentCert != null)
                {
                    try
                    {
                        crl.Verify(parentCert.GetPublicKey());
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                if (crl.IsRevoked(baseCert))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsValid(byte[] crlByte, DateTime validTime)
        {
            try
            {
                X509CrlParser crlParser = new X509CrlParser();
                X509Crl crl = crlParser.ReadCrl(crlByte);
                // The comparison is strict, so a CRL whose NextUpdate equals validTime counts as
                // stale.
                return crl.NextUpdate.Value > validTime;
            }
            catch (Exception e)
            {
                // Errors are rethrown rather than returned as false, and the new exception's
                // message is the original stack trace.
                throw new Exception(e.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Lấy thông tin CRL theo CRL_DistributionPoints
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static byte[] GetCrl(X509Certificate cert)
        {
            var url = CertificateUtil.GetCRLURL(cert);
            return GetCrl(url);
        }

        /// <summary>
        /// Lấy thông tin CRL theo 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cachePath"></param>
        /// <returns></returns>
        public static byte[] GetCrl(string url, string cachePath = "")
        {
            try
            {
                if (String.IsNullOrEmpty(url))
                {
                    return null;
                }

                var webRquest = new WebRequster();
                byte[] crlByte = webRquest.Get(url, "", "", 20000);
                if (crlByte == null)
                {
                    return null;
                }
                // A download that is already stale is dropped, so callers get either a current CRL
                // or null. Exceptions also yield null.
                if (!IsValid(crlByte, DateTime.Now))
                {
                    return null;
                }
                return crlByte;
            }
            catch 
            {
                return null;
            }

        }
    }
}
