using System.Net;
using System.Net.Security;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.ValidateRemoteCertPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IValidateRemoteCert of this machine: the app's web requests check the remote server's
    /// certificate against the machine's trusted certificates, and refuse it on any error.
    /// </summary>
    public class ValidateRemoteCertPlatform : IValidateRemoteCert
    {
        public void Run()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }
    }
}
