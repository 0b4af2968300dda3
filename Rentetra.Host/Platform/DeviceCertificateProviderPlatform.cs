/*
 * Creates and checks a device certificate through PKIHelper. Generation writes a PKCS#12 blob
 * protected by a random password that exists only for the duration of the call. The key pair and
 * the certificate are then read back out of that blob. Verification accepts a certificate only if
 * its subject is exactly "CN=" plus the device id, it is within its validity period, and it
 * validates against itself.
 */
using System;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.DeviceCertificateProviderPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IDeviceCertificateProvider of this machine: a self-signed SM2 certificate named by the device id.
    /// </summary>
    public class DeviceCertificateProviderPlatform : IDeviceCertificateProvider
    {
        public X509Certificate GenerateDeviceCertificate(string deviceID, ref AsymmetricKeyParameter privateKey, ref AsymmetricKeyParameter publicKey, ref GenerateCertificateError error)
        {
            byte[] pfx = null;
            string serial = null;
            // A fresh GUID per call; the blob is never stored, so the password need not outlive
            // this method.
            var password = Guid.NewGuid().ToString();
            if (!PKIHelper.GenerateDeviceCertificate(deviceID, password, ref pfx, ref serial, ref error, EncryptionAg.SM2)
                || !PKIHelper.GetKeyPairFromP12(pfx, password, ref privateKey, ref publicKey))
            {
                // Any failed step gives null; privateKey and publicKey may already have been set
                // by then.
                return null;
            }
            // The blob is parsed a second time, only to take the certificate.
            return PKIHelper.GetKeyPairFromP12(pfx, password).Certificate;
        }

        public bool VerifyDeviceCertificate(X509Certificate deviceCertificate, string deviceID)
        {
            // The certificate is passed as its own parent, so the signature check succeeds only
            // for a self-signed certificate.
            return deviceCertificate != null
                && deviceCertificate.SubjectDN.ToString() == "CN=" + deviceID
                && deviceCertificate.IsValidNow
                && PKIHelper.ValidateUsingParent(deviceCertificate, deviceCertificate);
        }
    }
}
