/*
 * Maps the app's file storage onto the host's data folder. Cache and document paths are created on
 * demand under "cache" and "documents" inside it. Reads return null or false for missing files
 * instead of throwing. Deletes skip paths that are not there. HEIC conversion hands its input back
 * unchanged.
 */
using System;
using System.IO;
using Branenor.Portable.MSModel;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.FileOperatePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IFileOperate of this machine: the storage is the data folder (cache/ and documents/ under it);
    /// a file "opened" is shown by its path, as this machine has no viewer for it.
    /// </summary>
    public class FileOperatePlatform : IFileOperate
    {
        public bool SDPathExist()
        {
            // True only if the data folder itself exists; nothing below it is checked.
            return Directory.Exists(HostSettings.DataFolder);
        }

        public bool FileExist(string path)
        {
            return File.Exists(path);
        }

        public string GetCachePath(string folderName)
        {
            // CreateDirectory makes every missing level and leaves an existing one as it is; for
            // example GetCachePath("img") returns the full path of <DataFolder>/cache/img.
            return Directory.CreateDirectory(Path.Combine(HostSettings.DataFolder, "cache", folderName)).FullName;
        }

        public string GetDocumentsPath(string folderName)
        {
            return Directory.CreateDirectory(Path.Combine(HostSettings.DataFolder, "documents", folderName)).FullName;
        }

        public bool CreateFile(string path, string fileName, byte[] data)
        {
            try
            {
                // The target folder is created first, so a new subfolder path works. An existing
                // file of the same name is overwritten, and any I/O failure becomes false.
                Directory.CreateDirectory(path);
                File.WriteAllBytes(Path.Combine(path, fileName), data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DeleteFolder(string path)
        {
            // The delete is recursive; a missing folder is a no-op.
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        public bool DeleteFile(string fullPath)
        {
            // False means the file was not there; a delete that fails still throws.
            if (!File.Exists(fullPath))
                return false;
            File.Delete(fullPath);
            return true;
        }

        public void OpenFile(string fileName, string fullPath)
        {
            // Only a notice on the text screen; no program is started.
            TextScreen.Notice("open " + fileName + ": " + fullPath);
        }

        public byte[] PhotoBytes(string path)
        {
            return GetFileBytes(path);
        }

        public byte[] GetFileBytes(string path)
        {
            // Null, not an exception, when the file is missing.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public void GetPfxFileBytes(string path, string cerPassWord, Action<byte[], string> action)
        {
            // The callback runs synchronously; a null or empty path gives it null bytes, while a
            // path that does not exist throws from ReadAllBytes.
            action(string.IsNullOrEmpty(path) ? null : File.ReadAllBytes(path), cerPassWord);
        }

        // No HEIC decoder on this machine: the attachment stays as it is.
        public AttachmentModel ConvertHeicToJpg(AttachmentModel mod)
        {
            return mod;
        }

        public byte[] ConvertHeicToJpg(byte[] bytes)
        {
            return bytes;
        }
    }
}
