// Device stand-in: the phone's photo library, for the two photo pickers below. A folder of this
// machine stands for it (RENTETRA_PHOTOS, else ~/Pictures): each folder with pictures is an album,
// each picture file a photo. No image codec is at hand, so a photo keeps its original bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.MSModel;

namespace Rentetra.Devices
{
    internal static class PhotoLibrary
    {
        private static readonly string[] Extensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic", ".mp4", ".mov" };

        public static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("RENTETRA_PHOTOS");
                return string.IsNullOrEmpty(root) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Pictures") : root;
            }
        }

        public static IEnumerable<string> Albums()
        {
            if (!Directory.Exists(Root))
                return Enumerable.Empty<string>();
            return new[] { Root }.Concat(Directory.EnumerateDirectories(Root, "*", SearchOption.AllDirectories)).Where(d => Photos(d).Any());
        }

        public static IEnumerable<string> Photos(string folder)
        {
            return Directory.EnumerateFiles(folder).Where(f => Extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f);
        }

        public static AttachmentModel Photo(string file)
        {
            var info = new FileInfo(file);
            return new AttachmentModel
            {
                AbsolutePath = info.FullName,
                RootOrOriginalPath = info.FullName,
                AttachmentName = info.Name,
                AttachmentExtension = info.Extension,
                Size = info.Length,
                LastModifyDate = info.LastWriteTime
            };
        }
    }
}
