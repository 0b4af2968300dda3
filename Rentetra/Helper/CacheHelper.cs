/*
 * Removes a certificate from ResolveCertificateHelper after overwriting its SubjectName and PfxRaw
 * with their AES-decrypted values, and ignores any exception along the way.
 */
using System;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Rentetra.Dependencies;

namespace Rentetra.Helper
{
    public class CacheHelper
    {
        public static void RemoveCertCache(CertificateInfo certificate)
        {
            try
            {
                certificate.SubjectName = Crypto.GetInstance().AesDecrypt(certificate.SubjectName);
                certificate.PfxRaw = Crypto.GetInstance().AesDecrypt(certificate.PfxRaw);
                ResolveCertificateHelper.Instance.Remove(certificate);
            }
            catch (Exception)
            {
            }


        }
    }
}
