/*
 * Declares platform file operations: storage and path queries, creating, reading, opening and
 * deleting files and folders, reading PFX files and converting HEIC images to JPG.
 */
using Branenor.Portable.MSModel;
using System;

namespace Rentetra.Dependencies
{
    public interface IFileOperate
    {
        bool SDPathExist();

        bool FileExist(string path);

        string GetCachePath(string folderName);

        string GetDocumentsPath(string folderName);

        bool CreateFile(string path, String fileName, byte[] data);

        void DeleteFolder(string path);

        bool DeleteFile(string fullPath);

        void OpenFile(string fileName, String fullPath);

        byte[] PhotoBytes(string path);

        byte[] GetFileBytes(string path);

        /// <summary>
        /// Returns nothing, and its results arrive through the action as bytes and a string.
        /// </summary>
        void GetPfxFileBytes(string path, string cerPassWord, Action<byte[], string> action);

        /// <summary>
        /// The two overloads convert either a whole attachment model or raw bytes.
        /// </summary>
        AttachmentModel ConvertHeicToJpg(AttachmentModel mod);

        byte[] ConvertHeicToJpg(byte[] bytes);
    }
}
