/*
 * Declares fetching SSL bytes from a remote domain and port.
 */
namespace Rentetra.Dependencies
{
    public interface ITlsHelper
    {
        byte[] GetRemoteServerSSL(string domain, int port);
    }
}
