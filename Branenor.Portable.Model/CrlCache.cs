/*
 * Stores a URL string next to a raw byte array.
 */
namespace Branenor.Portable.Model
{
    public class CrlCache:BaseModel
    {
        public string Url { get; set; }

        public byte[] Raw { get; set; }
    }
}
