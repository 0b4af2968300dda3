using System.Net;
using System.Net.Security;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.ValidateRemoteCertPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IValidateRemoteCert of this machine: remote servers' certificates are checked against the
    /// machine's trusted certificates and refused on any error. HttpClient and SslStream do so by
    /// themselves here; Run sets the same rule for the WebRequest family, as the phone head set it.
    /// </summary>
    public class ValidateRemoteCertPlatform : IValidateRemoteCert
    {
        public void Run()
        {
#pragma warning disable SYSLIB0014
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
#pragma warning restore SYSLIB0014
        }
    }
}
