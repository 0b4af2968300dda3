/*
 * Checks whether an S/MIME message carries a valid signature from an expected sender that chains
 * to an embedded root certificate. VerifySignature verifies opaque or multipart signatures with a
 * temporary secure MIME context. The private Verify then checks each signature and picks out the
 * signer certificate. VerifySignature next requires one of three fixed addresses in that
 * certificate's subject alternative names. Finally it checks the certificate against the root's
 * public key. Any exception along the way yields false.
 */
using System;
using System.Linq;
using Branenor.Portable.PKI;
using Branenor.Portable.Business;
using MimeKit.Cryptography;
using MimeKit;
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.Helper
{
    public class VerifySignatureHelper
    {
       
        /// <summary>
        /// 电子签名验证方法
        /// </summary>
        public static bool VerifySignature(MimeMessage message, ref string vString)
        {
            //branenor root ca
            var branenorrootca = "-----BEGIN CERTIFICATE-----\r\n" +
                "MIIFjTCCA3WgAwIBAgIQJiWTcFtABmQNS7NHvWq9GzANBgkqhkiG9w0BAQsFADBQ\r\n" +
                "MQswCQYDVQQGEwJDTjEjMCEGA1UECgwaTWVTaW5jZSBUZWNobm9sb2d5IExpbWl0\r\n" +
                "ZWQxHDAaBgNVBAMME01lU2luY2UgSWRlbnRpdHkgQ0EwHhcNMTgwMzE1MDIwMTE4\r\n" +
                "WhcNMzMwMzE1MDIwMTE4WjBTMQswCQYDVQQGEwJDTjEjMCEGA1UECgwaTWVTaW5j\r\n" +
                "ZSBUZWNobm9sb2d5IExpbWl0ZWQxHzAdBgNVBAMMFk1lU2luY2UgVjMgSWRlbnRp\r\n" +
                "dHkgQ0EwggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQDb0a6zvP7/Xsmc\r\n" +
                "sU/ADpwQ/Vn/4lU8frtN8DgxzpTorRjF3BvNBtPCwhE0mS4SHlA8Grm4Jzv2DKwj\r\n" +
                "2rl10DGK7kDFoxucZrj0yorMu3TVGBcgjKoKjRcZkatknDgAgkh0x5B+7Rg05WsH\r\n" +
                "v2RyCHQYAHhP7G38XWy9zk2O6E1kXfuNYM3e14ZJm/O01jFHIAT3zoueS/XP8O/E\r\n" +
                "7L5dWVZgLSTh7QA5FEibgXyZBq6A2LxCedfBopCsBnkEDuG9OC35Tu9Oi/v6fiLA\r\n" +
                "jWqWL0N72X3lIuTKxgaCnXElv37vbnWihiSLdQhY61k+tVGPcjQRS1o+NLNrvJTO\r\n" +
                "wZcVWij/AgMBAAGjggFeMIIBWjAOBgNVHQ8BAf8EBAMCAQYwHQYDVR0lBBYwFAYI\r\n" +
                "KwYBBQUHAwIGCCsGAQUFBwMEMBIGA1UdEwEB/wQIMAYBAf8CAQAwLgYDVR0fBCcw\r\n" +
                "JTAjoCGgH4YdaHR0cDovL2NybC5tZXNpbmNlLmNvbS9tcy5jcmwwXgYIKwYBBQUH\r\n" +
                "AQEEUjBQMCMGCCsGAQUFBzABhhdodHRwOi8vb2NzcC5tZXNpbmNlLmNvbTApBggr\r\n" +
                "BgEFBQcwAoYdaHR0cDovL2FpYS5tZXNpbmNlLmNvbS9tcy5jZXIwHQYDVR0OBBYE\r\n" +
                "FNvnbWMHILhB8abt2YG5pVpaFGQ9MB8GA1UdIwQYMBaAFMsWzBtX7YieBEVjJETv\r\n" +
                "zq7H1ICSMEUGA1UdIAQ+MDwwOgYKKwYBBAGDjFcDAzAsMCoGCCsGAQUFBwIBFh5o\r\n" +
                "dHRwOi8vd3d3Lm1lc2luY2UuY29tL3BvbGljeS8wDQYJKoZIhvcNAQELBQADggIB\r\n" +
                "AKOESh8sE1gjPIrsXGABQJ9YjCYo/h7KxOC4QUIViV4kC8j2KxdWdQjSB3mHyktB\r\n" +
                "tLEQzCgo6XWc+Ev8WDnAjGw9iDkqzdrf84K/WYL+3Qocahv/Lvm6ur+ab/UqYwxe\r\n" +
                "AsXQCWuUV83NtKJhhrDP6jejrwuZS5JfROP1/LsIMGHf//Uuir8erld03waImI96\r\n" +
                "FerGJ8bftSYcyCvO8hTn02oRpTvDU+YVkCemUUi2EKClY+NdNhDah+lrTVgeT/m1\r\n" +
                "ax1NfKmBv1U2CB3iZ+piHMGhlKzUrWP6IiUcHImtJhVOSOQP/lF/cndrtV4wLAab\r\n" +
                "ltg8BBQTVcIu+qqfwSbFLumSHkCPbURU5nze4a/wTjHnwzJDhl04F7FVjYV44lAh\r\n" +
                "saYwn3Xe0jKL5wYrGZLZSXYA1jmndr8a27EDZWycO8gS7iy5OC8UGXSp5Oo6Yky7\r\n" +
                "wUrYFjCZasl0eE3ND2jL8kMqddYBpkM+OZcPvnIMRfL7TUq2rSUm87t67feRIurV\r\n" +
                "U7hLtPxwWIOB5Hi9vMGF5ShHukTGd7d+y8+FGcphOuR8+EU0CG9uF+FGnr2HWg+M\r\n" +
                "rKtzv0r5fRPQeycGKuYmnwVlcM85AkK6sdT6nNeMsRhm/8O8RISPNhp19jss+NDS\r\n" +
                "dqRu+g9wu8AWbIzSS++hnDzAxB7s55eXGd2VKCM0GlW3\r\n" +
                "-----END CERTIFICATE-----";
            try
            {
               
                var ctx = new CustomTemporarySecureMimeContext();
                DigitalSignatureCollection digitalSignatures = null;
                // Opaque signed bodies are verified and unwrapped in one step. The extracted
                // content is not used further.
                if (message.Body is ApplicationPkcs7Mime)
                {
                    MimeEntity extracted;
                    digitalSignatures = ((ApplicationPkcs7Mime)message.Body).Verify(ctx, out extracted);
                }
                else if (message.Body is MultipartSigned)
                {
                    var signed = message.Body as MultipartSigned;
                    // For multipart/signed bodies the protocol parameter decides whether the
                    // context can verify them. If it cannot, digitalSignatures stays null and the
                    // method returns false.
                    var protocol = signed.ContentType.Parameters["protocol"];

                    if (ctx.Supports(protocol))
                    {
                        digitalSignatures = signed.Verify(ctx);
                    }
                }

                X509Certificate signCert = null;
                // Bodies that are neither signed type also leave digitalSignatures null, so they
                // return false here.
                if (Verify(digitalSignatures, ref signCert, ref vString) && signCert != null)
                {
                    var sanList = CertificateUtil.GetSAN(signCert);
                    // The signer certificate must list at least one of the three fixed sender
                    // addresses among its subject alternative names. Otherwise the signature is
                    // rejected even though it verified.
                    if (!(sanList.Contains("no-reply@mailvendor.example") || sanList.Contains("no-reply@mailvendor-net.example") || sanList.Contains("no-reply@mailvendor-cn.example")))
                    {
                        return false;
                    }
                    // BouncyCastle's X509Certificate.Verify throws when the signature does not
                    // match the root key. That exception lands in the catch below, so true is
                    // returned only when the check passes.
                    signCert.Verify(((X509Certificate)PKIHelper.PemReader(branenorrootca)).GetPublicKey());
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 校验签名
        /// </summary>
        /// <param name="digitalSignatureCollection">电子签名集合</param>
        /// <param name="signCert">签名证书</param>
        /// <param name="vString">链式校验信息</param>
        private static bool Verify(DigitalSignatureCollection digitalSignatureCollection, ref X509Certificate signCert, ref string vString)
        {
            // Null or empty collections count as unsigned.
            if(digitalSignatureCollection == null || digitalSignatureCollection.Count == 0)
            {
                return false;
            }
            // The first signature that fails to verify returns false at once. When all pass,
            // signCert and vString hold the values from the last signature checked.
            foreach (var item in digitalSignatureCollection)
            {
                // This cast assumes S/MIME signatures. Any other type throws, and the caller's
                // catch turns that into false.
                var sm = (SecureMimeDigitalSignature)item;
                
                if (!sm.Verify())
                {
                    return false;
                }
              
                signCert = ((SecureMimeDigitalCertificate)sm.SignerCertificate).Certificate;
                vString = sm.ValidationInfo;
            }
            return true;
        }
    }

}
