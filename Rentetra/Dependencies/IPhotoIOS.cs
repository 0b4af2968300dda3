/*
 * Declares iOS photo and video picking, with results returned through callbacks rather than return
 * values, plus loading an attachment's bytes and compressing it.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.MSModel;
using Branenor.Portable.Common.Enum.Mail;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// Photo ios.
    /// </summary>
    public interface IPhotoIOS
    {
        /// <summary>
        /// Open ablum.
        /// </summary>
        void OpenAblum(Action<List<AttachmentModel>, Boolean> PhotoSelectAction);

        /// <summary>
        /// The callback is optional, and quality defaults to Original.
        /// </summary>
        void GetBytes(AttachmentModel attachmentModel, Action<AttachmentModel> iosPictureAction = null, PhotoQuality iOSPhotoEnum = PhotoQuality.Original);

        /// <summary>
        /// Unlike the Android compression, quality here is a float rather than a PhotoQuality
        /// value.
        /// </summary>
        void CompressPhoto(AttachmentModel attachmentModel, float compressionQuality);

        void SelectVideo(Action<AttachmentModel> VedioSelectAction);
    }
}
