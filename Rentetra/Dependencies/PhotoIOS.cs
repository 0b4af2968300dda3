/*
 * Static pass-throughs to the IPhotoIOS platform service for picking photos or a video and for
 * reading or compressing a chosen photo. Picking and reading results come back through callbacks
 * rather than return values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.MSModel;

namespace Rentetra.Dependencies
{
    public static class PhotoIOS
    {
        public static void OpenAblum(Action<List<AttachmentModel>,bool> PhotoSelectAction)
        {
            DependencyService.Get<IPhotoIOS>().OpenAblum(PhotoSelectAction);
        }
        /// <summary>
        /// The callback may be left null, and the quality defaults to
        /// PhotoQuality.SidelongOriginalPicture when not given.
        /// </summary>
        public static void GetBytes(AttachmentModel attachmentModel,Action<AttachmentModel>iosPictureAction =null, PhotoQuality iOSPhotoEnum = PhotoQuality.SidelongOriginalPicture)
        {
            DependencyService.Get<IPhotoIOS>().GetBytes(attachmentModel, iosPictureAction,iOSPhotoEnum);
        }

        /// <summary>
        /// Takes a float compression quality instead of a PhotoQuality value.
        /// </summary>
        public static void CompressPhoto(AttachmentModel attachmentModel, float compressionQuality)
        {
            DependencyService.Get<IPhotoIOS>().CompressPhoto(attachmentModel, compressionQuality);

        }
        public static void SelectVideo(Action<AttachmentModel> VedioSelectAction)
        {
            DependencyService.Get<IPhotoIOS>().SelectVideo(VedioSelectAction);
        }
    }
}
