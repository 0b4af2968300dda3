/*
 * Writes a MimeMessage into an in-memory stream and returns its bytes. A null message gives null.
 */
using MimeKit;
using System;
using System.IO;
using System.Linq;

namespace Branenor.Portable.Helper
{
    public static class MimeMessageHelper
    {
        public static byte[] ToBytes(this MimeMessage message)
        {
            if (message == null)
                return null;

            byte[] mixedBuffer = null;
            try
            {
                using (MemoryStream mixedStream = new MemoryStream())
                {
                    message.WriteTo(mixedStream);
                    mixedBuffer = mixedStream.ToArray();
                }
            }
            catch (Exception)
            {
            }

            // This is null if WriteTo or ToArray threw, since the exception is swallowed, so
            // callers must check for null.
            return mixedBuffer;
        }
    }
}
