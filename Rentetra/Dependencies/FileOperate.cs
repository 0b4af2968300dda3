/*
 * Static facade over the IFileOperate platform service for checking, locating, creating, reading,
 * opening and deleting files. Each method resolves the service on every call and returns its
 * result unchanged, except OpenFile, which first checks that the file exists. Some names differ
 * from the service members they call, as PhotoStream calls PhotoBytes.
 */
using System;
using Xamarin.Forms;
using Branenor.Portable.MSModel;

namespace Rentetra.Dependencies
{
    public class FileOperate
    {
        public static bool SDPathExist()
        {
            return DependencyService.Get<IFileOperate>().SDPathExist();
        }
        public static bool FileExist(string path)
        {
            return DependencyService.Get<IFileOperate>().FileExist(path);
        }
        public static string GetCachePath(string folderName)
        {
            return DependencyService.Get<IFileOperate>().GetCachePath(folderName);
        }
        public static string GetDocumentsPath(string folderName)
        {
            return DependencyService.Get<IFileOperate>().GetDocumentsPath(folderName);
        }
        public static bool CreateFile(string path, string fileName, byte[] data)
        {
            return DependencyService.Get<IFileOperate>().CreateFile(path, fileName, data);
        }
        public static void DeleteFolder(string path)
        {
            DependencyService.Get<IFileOperate>().DeleteFolder(path);
        }
        public static bool DeleteFile(string fullPath)
        {
            return DependencyService.Get<IFileOperate>().DeleteFile(fullPath);
        }
        public static void OpenFile(string fileName, string fullPath)
        {
            // A missing file is skipped without any signal to the caller; the existence check uses
            // fullPath, while fileName is only passed along.
            if (FileExist(fullPath))
            {
                DependencyService.Get<IFileOperate>().OpenFile(fileName, fullPath);
            }
        }
        public static byte[] PhotoStream(string path)
        {
            return DependencyService.Get<IFileOperate>().PhotoBytes(path);
        }
        public static byte[] GetFileBytes(string path)
        {
            return DependencyService.Get<IFileOperate>().GetFileBytes(path);
        }
        /// <summary>
        /// Returns nothing itself; the bytes and a string arrive through the action, with the
        /// password passed to the service as given.
        /// </summary>
        public static void GetPfxFileBytes(string path,string cerPassWord,Action<  byte[],string> action)
		{
            DependencyService.Get<IFileOperate>().GetPfxFileBytes(path, cerPassWord,action);
        }

		public static AttachmentModel ConvertHeicToJpg(AttachmentModel mod)
		{
			return DependencyService.Get<IFileOperate>().ConvertHeicToJpg(mod);
		}
	}
}
