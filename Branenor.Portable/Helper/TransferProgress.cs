using MailKit;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// TransferProgress
    /// </summary>
    public class TransferProgress : ITransferProgress
    {
        /// <summary>
        /// Report
        /// </summary>
        /// <param name="bytesTransferred">bytesTransferred</param>
        public void Report(long bytesTransferred)
        {
        }

        /// <summary>
        /// Report
        /// </summary>
        /// <param name="bytesTransferred">bytesTransferred</param>
        /// <param name="totalSize">totalSize</param>
        public void Report(long bytesTransferred, long totalSize)
        {
        }
    }
}
