using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Branenor.Portable.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.VerifyCertificatePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IVerifyCertificate of this machine: is a certificate with this subject key id (hex) in the system's trusted roots.
    /// </summary>
    public class VerifyCertificatePlatform : IVerifyCertificate
    {
        public bool VerifyCertificateByAuthrityID(string id)
        {
            using (var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Cast<X509Certificate2>()
                    .Select(c => c.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault()?.SubjectKeyIdentifier)
                    .Any(k => string.Equals(k, id, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
