using System.Linq;

namespace MimeKit
{
    /// <summary>
    /// HeaderList.GetHeader(HeaderId) of MimeKit 1.x, which MimeKit 4 no longer has: the first header
    /// with that id, or null.
    /// </summary>
    public static class HeaderListExtensions
    {
        public static Header GetHeader(this HeaderList headers, HeaderId id)
        {
            return headers.FirstOrDefault(header => header.Id == id);
        }
    }
}
