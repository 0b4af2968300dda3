namespace Rentetra.SDK.Model.RequestModel.File
{
    /// <summary>
    /// Range request for one chunk of an attachment; an endIndex of 0 marks the download as
    /// finished.
    /// </summary>
    public class GetAttachmentModel
    {
        /// <summary>
        /// 附件id
        /// </summary>
        public string attachmentId { get; set; }
        /// <summary>
        /// 开始下载索引
        /// </summary>
        public int startIndex { get; set; }
        /// <summary>
        /// 结束下载索引(当该值为0时，表示下载完毕)
        /// </summary>
        public int endIndex { get; set; }
    }
}
