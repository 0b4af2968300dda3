using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.MSModel;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.DirectoryBrowsePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IDirectoryBrowse of this machine: browsing starts at the user's home folder (the phone's
    /// storage root); each entry of the folder asked for becomes an AttachmentModel.
    /// </summary>
    public class DirectoryBrowsePlatform : IDirectoryBrowse
    {
        public List<AttachmentModel> GetCurrentDirectory(AttachmentModel attachmentModel)
        {
            var root = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var folder = attachmentModel?.AbsolutePath ?? root;
            var rootPath = attachmentModel?.RootOrOriginalPath ?? root;
            var entries = new DirectoryInfo(folder).EnumerateFileSystemInfos().Where(e => !e.Name.StartsWith("."));
            return entries.Select(e => new AttachmentModel
            {
                AbsolutePath = e.FullName,
                AttachmentName = e.Name,
                AttachmentExtension = e is FileInfo ? e.Extension : string.Empty,
                Size = e is FileInfo file ? file.Length : 0,
                IsDirectory = e is DirectoryInfo,
                LastModifyDate = e.LastWriteTime,
                RootOrOriginalPath = rootPath
            }).ToList();
        }
    }
}
