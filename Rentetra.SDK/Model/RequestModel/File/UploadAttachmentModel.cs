using System.Collections.Generic;

namespace Rentetra.SDK.Model.RequestModel.File
{
    /// <summary>
    /// 上传大附件请求模型
    /// </summary>
    public class UploadAttachmentModel
    {
        /// <summary>
        /// 附件id
        /// </summary>
        public string AttachmentId { get; set; }
        /// <summary>
        /// 文件
        /// </summary>
        public byte[] file { get; set; }
        /// <summary>
        /// 开始索引
        /// </summary>
        public long startIndex { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public long size { get; set; }
        /// <summary>
        /// 文件名字
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 文件扩展名
        /// </summary>
        public string Extension { get; set; }
        /// <summary>
        /// 邮件集（）
        /// </summary>
        public List<string> emails { get; set; }
    }
}
