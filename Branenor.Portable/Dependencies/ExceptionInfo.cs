/*
 * Plain data holder pairing a numeric error code and message with a CustomSocketError value.
 */
namespace Branenor.Portable.Dependencies
{
    public class ExceptionInfo
    {
        public int ErrorCode { get; set; }

        public string Message { get; set; }

        public CustomSocketError SocketErrorCode { get; set; }
    }
}
