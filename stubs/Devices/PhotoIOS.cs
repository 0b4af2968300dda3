// Device stand-in: the iOS photo and video pickers. The photo is chosen by typing its file path
// on the text screen; its bytes are the file's.
using System;
using System.Collections.Generic;
using System.IO;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.MSModel;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.PhotoIOSPlatform))]

namespace Rentetra.Devices
{
    public class PhotoIOSPlatform : IPhotoIOS
    {
        private const string Cancel = "Cancel";

        public async void OpenAblum(Action<List<AttachmentModel>, bool> PhotoSelectAction)
        {
            var path = await TextScreen.AskText("photos", "the path of a photo file (" + PhotoLibrary.Root + ")", Cancel);
            if (path != Cancel && File.Exists(path))
                PhotoSelectAction?.Invoke(new List<AttachmentModel> { PhotoLibrary.Photo(path) }, false);
        }

        public void GetBytes(AttachmentModel attachmentModel, Action<AttachmentModel> iosPictureAction = null, PhotoQuality iOSPhotoEnum = PhotoQuality.Original)
        {
            attachmentModel.Bytes = File.ReadAllBytes(attachmentModel.AbsolutePath);
            iosPictureAction?.Invoke(attachmentModel);
        }

        public void CompressPhoto(AttachmentModel attachmentModel, float compressionQuality)
        {
            if (attachmentModel.Bytes == null && File.Exists(attachmentModel.AbsolutePath))
                attachmentModel.Bytes = File.ReadAllBytes(attachmentModel.AbsolutePath);
        }

        public async void SelectVideo(Action<AttachmentModel> VedioSelectAction)
        {
            var path = await TextScreen.AskText("videos", "the path of a video file", Cancel);
            if (path != Cancel && File.Exists(path))
                VedioSelectAction?.Invoke(PhotoLibrary.Photo(path));
        }
    }
}
