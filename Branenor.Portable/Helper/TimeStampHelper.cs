/*
 * Gets RFC 3161 time-stamp tokens from a TSA over HTTP and reads the signing time back out of such
 * tokens, using BouncyCastle's TSP classes. Requesting builds a SHA-256-labelled request with a
 * nonce, posts it and keeps only the token. Reading parses the token as CMS signed data, finds the
 * TSA certificate by the signer's serial number and verifies the signature before returning the
 * time. The certificate is looked up among two embedded certificates, a static cache, then a
 * download. Failures are swallowed and reported as null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Digests;
using System.IO;
using Branenor.Portable.PKI.Helper;

using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Utilities.Encoders;

namespace Branenor.Portable.Helper
{
    public class TimeStampHelper
    {
        /// <summary>
        /// Keyed by the download URL, which embeds the serial, so each downloaded TSA certificate
        /// is fetched at most once per process; entries are never removed.
        /// </summary>
        private static Dictionary<string, X509Certificate> TsaCertificateCache = new Dictionary<string, X509Certificate>();

        /// <summary>
        /// First embedded TSA certificate; GetVerifyCertificate matches it by serial number before
        /// any cache or network lookup.
        /// </summary>
        private static X509Certificate rfcCertificate = (X509Certificate)PKIHelper.PemReader(@"-----BEGIN CERTIFICATE-----
MIIEjzCCA3egAwIBAgIQR88yUNWHl9dio3xNIJ+44TANBgkqhkiG9w0BAQsFADBT
MQswCQYDVQQGEwJDTjEjMCEGA1UECgwaTWVTaW5jZSBUZWNobm9sb2d5IExpbWl0
ZWQxHzAdBgNVBAMMFk1lU2luY2UgVFNBIFNpZ25pbmcgQ0EwHhcNMTgwNTE1MDUy
ODM4WhcNMjYwNTE1MDUyODM4WjBZMQswCQYDVQQGEwJDTjEjMCEGA1UECgwaTWVT
aW5jZSBUZWNobm9sb2d5IExpbWl0ZWQxJTAjBgNVBAMMHE1lU2luY2UgVGltZSBT
dGFtcGluZyBTaWduZXIwggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQDH
SEWwoUkfccZXY5aZMB3/UYsjrGqNiDLhHlf259fMoQ+ue3lisdPcSuGNHfulxhxx
EOqkssTyrR6kATKDLUX/q+F6VApNalNUpqD62BV7J1but4usFMrHeMkFQtjpA3zN
QAnOeUG8xYvUBstDigYv0YF5wINsV82xcOIjHdXnf1b09LaAk3hV8FkkoFr539sz
BUbDqXszhj9UBa+OWmky3J7DVpflfnkJ2sstmK8zJVc29K9sFerp4CvzCEoaCSYB
2S3FFXkkLEjQj5mnh8pfjq6FmRENnr5SIBLw8dUttEamRUd8i+xiBxUK+RyEpOMo
lSC/rG6JL3HaecsjIYLBAgMBAAGjggFXMIIBUzAOBgNVHQ8BAf8EBAMCB4AwFgYD
VR0lAQH/BAwwCgYIKwYBBQUHAwgwCQYDVR0TBAIwADAdBgNVHQ4EFgQU0zbNcT8N
w/BihCMwFkdZxX/nGJ4wHwYDVR0jBBgwFoAUT7+A/7/M8T6kyim/Q6RvEzebZJ4w
YgYIKwYBBQUHAQEEVjBUMCMGCCsGAQUFBzABhhdodHRwOi8vb2NzcC5tZXNpbmNl
LmNvbTAtBggrBgEFBQcwAoYhaHR0cDovL2FpYS5tZXNpbmNlLmNvbS9tcy10c2Eu
Y2VyMDIGA1UdHwQrMCkwJ6AloCOGIWh0dHA6Ly9jcmwubWVzaW5jZS5jb20vbXMt
dHNhLmNybDBGBgNVHSAEPzA9MDsGCysGAQQBg4xXAwQDMCwwKgYIKwYBBQUHAgEW
Hmh0dHA6Ly93d3cubWVzaW5jZS5jb20vcG9saWN5LzANBgkqhkiG9w0BAQsFAAOC
AQEANSh85+Oc+RBC1WY5Te4kNgRlQDYivdtIuJkaFqgbbS0khav9GCVBC4gGgAxS
EORZwqbb0mXoW7AUgR7LhsEVT5ZMpFJJh36XTrfMTnjnhoyDBQQLqCGA0Oy9OPjQ
H7+aGeSTVp7/AzjbX5bHOBO893ym3lpWYg2zuDkXfZ6dvblqVDpjSHDfN9bI9oHn
7KVg0jIAeuKGTde9DkNOLzly0ZoZWNqQjcCeebxUbbqty5+wjU5qaYk/a57R+iCP
LEzEvjmLF11cQjRXfUFeoeGTn5eoS0wt5OyfcUZYy5L+e6W72zEUinVr6UjN+cr1
FPdUEoCLBwYmsAiLnualdI1WTg==
-----END CERTIFICATE-----");

        private static X509Certificate sm2Certificate = (X509Certificate)PKIHelper.PemReader(@"-----BEGIN CERTIFICATE-----
MIIDDzCCAregAwIBAgIRAI10U5if1+yQ+4Jjz3DijxIwCgYIKoEcz1UBg3UwVzEL
MAkGA1UEBhMCQ04xIzAhBgNVBAoMGk1lU2luY2UgVGVjaG5vbG9neSBMaW1pdGVk
MSMwIQYDVQQDDBpNZVNpbmNlIFRTQSBTaWduaW5nIENBIFNNMjAeFw0xOTA0MDgw
NjE4MThaFw0zMDA0MDgwNjE4MThaMFwxCzAJBgNVBAYTAkNOMSMwIQYDVQQKDBpN
ZVNpbmNlIFRlY2hub2xvZ3kgTGltaXRlZDEoMCYGA1UEAwwfTWVTaW5jZSBTTTIg
VGltZXN0YW1waW5nIFNpZ25lcjBZMBMGByqGSM49AgEGCCqBHM9VAYItA0IABBRW
n6PjRUbqTwSHUYJllRf3Hx6MtmTC7W5HmMAFVO68VNpB9VFaPMhgo7wK0dNB/CoB
Ih72m0C8i7s3fKuQRLmjggFdMIIBWTAfBgNVHSMEGDAWgBSoOM7iq1XglVuoNv+N
HAF2PWpjJTAdBgNVHQ4EFgQUwl6Kgzu7F/t6EnJPvIH3kbhkL+owNgYDVR0fBC8w
LTAroCmgJ4YlaHR0cDovL2NybC5tZXNpbmNlLmNvbS9tcy1zbTItdHNhLmNybDBm
BggrBgEFBQcBAQRaMFgwIwYIKwYBBQUHMAGGF2h0dHA6Ly9vY3NwLm1lc2luY2Uu
Y29tMDEGCCsGAQUFBzAChiVodHRwOi8vYWlhLm1lc2luY2UuY29tL21zLXNtMi10
c2EuY2VyMEQGA1UdIAQ9MDswOQYJKoEciZgqCAQDMCwwKgYIKwYBBQUHAgEWHmh0
dHA6Ly93d3cubWVzaW5jZS5jb20vcG9saWN5LzAMBgNVHRMBAf8EAjAAMA4GA1Ud
DwEB/wQEAwIHgDATBgNVHSUEDDAKBggrBgEFBQcDCDAKBggqgRzPVQGDdQNGADBD
Ah840OzvCqhwD2Pg0Gnu+8PA05zJZN9fm6zl2NB6+sjwAiBcwflobS0w4E0Vhe7T
uSJz+5nrV2c63mU0978rBHQeMQ==
-----END CERTIFICATE-----");

        /// <summary>
        /// 请求签名，拿时间戳的响应包 和 第一个用时间戳电子印章是请求包
        /// </summary>
        /// <returns></returns>
        public static byte[] GenerateTimeStampToken()
        {
            try
            {

                // Requests a token over a constant byte string; any exception on the way is turned
                // into null.
                return GenerateTimeStampToken(Encoding.UTF8.GetBytes("01234567890123456789"));
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Public Methods

        /// <summary>
        /// 请求签名定制，自己计算IMPRINT
        /// </summary>
        /// <param name="requestByte"></param>
        /// <returns></returns>
        public static byte[] GenerateTimeStampToken(byte[] requestByte)
        {
            // requestByte must already be the message imprint: the generator labels it SHA-256 but
            // does not hash it.
            try {
                TimeStampRequestGenerator requestGenerator = new TimeStampRequestGenerator();
                // The TSA is not asked to embed its certificate, which is why verification later
                // has to find the certificate by serial number.
                requestGenerator.SetCertReq(false);
                // The nonce adds wall-clock ticks to the tick counter so that successive requests
                // differ.
                Org.BouncyCastle.Math.BigInteger nonce = Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.Now.Ticks + Environment.TickCount);
                requestByte = requestGenerator.Generate(TspAlgorithms.Sha256, requestByte, nonce).GetEncoded();
                var url = @"http://tsa.timestamp.example";
                
                var helper = new WebRequster();
                var userAgent = "";
                // Posts with a 5-second timeout; a null stream means no response and yields null.
                var stream = helper.Post(url, requestByte, WebRequster.TIMESTAMP_REQUEST, userAgent, "", 5 * 1000);
                if (stream == null)
                {
                    return null;
                }

                var outBuffer = new MemoryStream();
                var buffer = new byte[1024];
                int bytes = 0;
                // Copies the whole response into memory in 1 KB chunks, because TimeStampResponse
                // parses a complete byte array.
                while ((bytes = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outBuffer.Write(buffer, 0, bytes);
                }
                var timeStampResponse = new TimeStampResponse(outBuffer.ToArray());
                var timeStampToken = timeStampResponse.TimeStampToken;

                // A rejected request has no token, so this fails inside the try and the caller
                // again gets null.
                return timeStampToken.GetEncoded();
            }
            catch (Exception)
            {
                return null;
            }
    }

    /// <summary>
    /// On failure, time stays DateTime.MinValue and tsaCert stays null. Only a passing signature
    /// check sets both, with the generation time converted to local time.
    /// </summary>
    public static bool GetTimeFromTimestampToken(byte[] timeStampToken, out DateTime? time, out X509Certificate tsaCert)
        {
            time = DateTime.MinValue;
            tsaCert = null;
            try
            {
                var cmsSignedData = new CmsSignedData(timeStampToken);
                // The signer is found by serial number alone. It is hex-encoded from the
                // BigInteger's byte array, matching the encoding GetVerifyCertificate compares
                // against.
                var tst = new TimeStampToken(cmsSignedData);

                //查询正确的验证证书
                X509Certificate verifyCertificate = GetVerifyCertificate(Hex.ToHexString(tst.SignerID.SerialNumber.ToByteArray()));
                if (verifyCertificate == null)
                {
                    return false;
                }

                if (Signer.VerifyPKCS7Signature(cmsSignedData, verifyCertificate))
                {
                    var tstInfo = tst.TimeStampInfo;
                    time = tstInfo.GenTime.ToLocalTime();
                    tsaCert = verifyCertificate;
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Lookup order: rfcCertificate, sm2Certificate, the static cache, then a 3-second download
        /// from a URL built from the upper-cased serial. A missing response or any exception
        /// returns null without caching.
        /// </summary>
        private static X509Certificate GetVerifyCertificate(string signerAndSeriaNumber)
        {
            try
            {
                // Both sides hex-encode BigInteger.ToByteArray, so a serial with its top bit set
                // carries the same leading zero byte on each side and still compares equal.
                if (Hex.ToHexString(rfcCertificate.SerialNumber.ToByteArray()) == signerAndSeriaNumber)
                    return rfcCertificate;
                if (Hex.ToHexString(sm2Certificate.SerialNumber.ToByteArray()) == signerAndSeriaNumber)
                    return sm2Certificate;

                var axUrl = $"http://tsa.timestamp.example/cer/{signerAndSeriaNumber.ToUpperInvariant()}.cer";
                if (TsaCertificateCache.ContainsKey(axUrl))
                {
                    return TsaCertificateCache[axUrl];
                }

                var helper = new WebRequster();
                var userAgent = "";
                var responseBytes = helper.Get(axUrl, userAgent, "", 3 * 1000);
                if (responseBytes == null)
                {
                    return null;
                }

                var parser = new X509CertificateParser();
                var cert = parser.ReadCertificate(responseBytes);

                // Guards Add, which throws on a duplicate key.
                if (!TsaCertificateCache.ContainsKey(axUrl))
                {
                    TsaCertificateCache.Add(axUrl, cert);
                }

                return cert;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
