/*
 * Shared constants: JSON and generic binary MIME types, a 4096-byte read buffer size, and the date
 * format BaseDictionary applies.
 */
namespace Rentetra.SDK
{
    public sealed class BaseConstants
    {
        public const string MIME_TYPE_JSON = "application/json";
        public const string MIME_TYPE_DEFAULT = "application/octet-stream";

        public const int READ_BUFFER_SIZE = 4096;
        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
