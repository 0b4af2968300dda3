/*
 * Result carrying file bytes alongside a long size value.
 */
namespace Rentetra.SDK.Model.Result.File
{
    /// <summary>
    /// 获取大文件数据
    /// </summary>
    public class AttachmentGetResult
    {
        public long size { get; set; }
        public byte[] file { get; set; }
    }
}
