/*
 * Ranks image sizes from thumbnail (0) to original (4); SidelongOriginalPicture equals
 * OriginalImage.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum PhotoQuality
    {
        ThumbnailImage = 0,
        SmallImage = 1,
        MiddleImage = 2,
        BigImage = 3,
        OriginalImage = 4,
        Small = SmallImage,
        Middle = MiddleImage,
        Big = BigImage,
        Original = OriginalImage,
        SidelongOriginalPicture = OriginalImage
    }
}
