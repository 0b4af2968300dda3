namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 利用Mixin PKI微信公众号操作签名档时，上传二维码对象
    /// </summary>
    public class SaveScancodeModel
    {
        /// <summary>
        /// Rentetra PKI生成的一个随机数，用于标识一次扫码会话，根据此字段，Rentetra PKI可以查询移动端该会话之前的操作信息。
        /// </summary>
        public string pageId { get; set; }
    }
}
