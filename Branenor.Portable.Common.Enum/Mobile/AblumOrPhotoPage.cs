/*
 * Picks album page (0) or photo page (1); uppercase names are aliases.
 */
namespace Branenor.Portable.Common.Enum.Mobile
{
    public enum AblumOrPhotoPage
    {
        AblumPage =0,
        PhotoPage,
        ABLUM = AblumPage,
        PHOTO = PhotoPage
    }
    
}
