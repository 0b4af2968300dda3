/*
 * Maps a PhotoQuality choice to a float ratio between 0.1 and 1.0, held in public static fields
 * that callers can change.
 */
using Branenor.Portable.Common.Enum.Mail;

namespace Rentetra.Helper
{
    public class ImageCompressionHelper
    {
        public static float SmallImageRatio = 0.1f;
        public static float MiddleImageRatio = 0.2f;
        public static float BigImageRatio = 0.5f;
        public static float OriginalImageRatio = 1.0f;

        /// <summary>
        /// By default Small, Middle and Big give 0.1, 0.2 and 0.5; Original and any other value
        /// give 1.0.
        /// </summary>
        public static float GetCompress(PhotoQuality photoQualityEnum)
        {
            switch (photoQualityEnum)
            {
                case PhotoQuality.Small:
                    return SmallImageRatio;
                case PhotoQuality.Middle:
                    return MiddleImageRatio;
                case PhotoQuality.Big:
                    return BigImageRatio;
                case PhotoQuality.Original:
                    return OriginalImageRatio;

            }
            return OriginalImageRatio;
        }
    }
}
