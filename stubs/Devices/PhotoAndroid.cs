// Device stand-in: the Android photo picker's albums and photos, from the folder of PhotoLibrary.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.MSModel;
using Rentetra.Dependencies;
using Rentetra.ViewModel;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.PhotoAndroidPlatform))]

namespace Rentetra.Devices
{
    public class PhotoAndroidPlatform : IPhotoAndroid
    {
        public List<AndriodAlbumModel> GetAlbums()
        {
            return PhotoLibrary.Albums().Select(a => new AndriodAlbumModel
            {
                Name = a == PhotoLibrary.Root ? "." : a.Substring(PhotoLibrary.Root.Length).TrimStart(Path.DirectorySeparatorChar),
                CoverPath = PhotoLibrary.Photos(a).First(),
                Count = PhotoLibrary.Photos(a).Count()
            }).ToList();
        }

        public List<AttachmentModel> GetAlbumPhoto(string ablumName)
        {
            return PhotoLibrary.Photos(Path.Combine(PhotoLibrary.Root, ablumName)).Select(PhotoLibrary.Photo).ToList();
        }

        public void CompressPhoto(AttachmentModel attachmentModel, PhotoQuality photoQuality)
        {
            if (attachmentModel.Bytes == null && File.Exists(attachmentModel.AbsolutePath))
                attachmentModel.Bytes = File.ReadAllBytes(attachmentModel.AbsolutePath);
        }
    }
}
