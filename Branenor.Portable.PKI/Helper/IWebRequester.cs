/*
 * Posts request bytes and returns a response stream, or gets raw bytes, with optional credentials
 * and timeout.
 */
using System.IO;

namespace Branenor.Portable.PKI.Helper
{
    public interface IWebRequester
    {
        Stream Post(string url, byte[] requestBytes, string requestType, string username = "", string password = "", int timeout = 0);
        byte[] Get(string url, string username = "", string password = "", int timeout = 0);
    }
}
