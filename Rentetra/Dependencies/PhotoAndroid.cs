/*
 * Static pass-throughs to the IPhotoAndroid platform service: list albums, list the photos of an
 * album chosen by name, and compress a photo at a given PhotoQuality.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Rentetra.ViewModel;
using Branenor.Portable.MSModel;
using Branenor.Portable.Common.Enum.Mail;

namespace Rentetra.Dependencies
{
    public static class PhotoAndroid
    {
        public static List<AndriodAlbumModel> GetAlbums()
        {
            return DependencyService.Get<IPhotoAndroid>().GetAlbums();
        }
        public static List<AttachmentModel> GetAlbumPhoto(string ablumName)
        {
            return DependencyService.Get<IPhotoAndroid>().GetAlbumPhoto(ablumName);
        }
        /// <summary>
        /// Returns nothing; the quality is chosen by a PhotoQuality value rather than a number,
        /// unlike the float used for iOS.
        /// </summary>
        public static void CompressPhoto(AttachmentModel attachmentModel, PhotoQuality photoQuality)
        {
            DependencyService.Get<IPhotoAndroid>().CompressPhoto(attachmentModel, photoQuality);
        }
    }
}
