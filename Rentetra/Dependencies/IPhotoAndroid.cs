/*
 * Declares Android photo access: listing albums, listing the photos of a named album as
 * attachments, and compressing one photo to a chosen PhotoQuality.
 */
using System;
using System.Collections.Generic;
using Rentetra.ViewModel;
using Branenor.Portable.MSModel;
using Branenor.Portable.Common.Enum.Mail;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// Photo andriod.
    /// </summary>
    public interface IPhotoAndroid
    {
        /// <summary>
        /// Read album.
        /// </summary>
        List<AndriodAlbumModel> GetAlbums();

        List<AttachmentModel> GetAlbumPhoto(String ablumName);

        void CompressPhoto(AttachmentModel attachmentModel, PhotoQuality photoQuality);
    }
    }
