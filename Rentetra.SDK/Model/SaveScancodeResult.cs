namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 利用Mixin PKI微信公众号操作签名档时，上传二维码后返回的结果
    /// </summary>
    public class SaveScancodeResult
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 图片加密后的字符串
        /// </summary>
        public string imageBase { get; set; }
    }
}
