using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 在线资源管理-图片管理
    /// </summary>
    public class PicModel
    {
        /// <summary>
        /// 图片
        /// </summary>
        public string Pic { get; set; }
        /// <summary>
        /// 图片后缀
        /// </summary>
        public string Suffix { get; set; }
        /// <summary>
        /// 图片类型
        /// </summary>
        public PicType PicType { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
    }
}
