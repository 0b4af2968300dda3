using System.Net.Security;
using System.Net.Sockets;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.TlsHelperPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ITlsHelper of this machine: the TLS handshake with domain:port, and the server certificate it shows (DER).
    /// The certificate is only read here; the caller validates it.
    /// </summary>
    public class TlsHelperPlatform : ITlsHelper
    {
        public byte[] GetRemoteServerSSL(string domain, int port)
        {
            using (var client = new TcpClient())
            {
                if (!client.ConnectAsync(domain, port).Wait(10000))
                {
                    return null;
                }
                using (var ssl = new SslStream(client.GetStream(), false, (sender, certificate, chain, errors) => true))
                {
                    ssl.ReadTimeout = 10000;
                    ssl.AuthenticateAsClient(domain);
                    return ssl.RemoteCertificate?.GetRawCertData();
                }
            }
        }
    }
}
