/*
 * Holds one audio file's path, name, size, extension, raw bytes and duration, and the constructor
 * runs Clear so the string properties start empty instead of null.
 */
using Xamarin.Forms;



namespace Rentetra.Dependencies
{
    public class AudioFileInfo
    {
        public string FileFullPath { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string ExtensionName { get; set; }
        public byte[] Bytes { get; set; }
        public int Duration { get; set; }

        /// <summary>
        /// Sets the strings to empty, Bytes to null and Duration to 0, and leaves FileSize as it
        /// was.
        /// </summary>
        public void Clear()
        {
            FileFullPath = string.Empty;
            FileName = string.Empty;
            ExtensionName = string.Empty;
            Bytes = null;
            Duration = 0;
        }

        public AudioFileInfo()
        {
            Clear();
        }
    }
}
