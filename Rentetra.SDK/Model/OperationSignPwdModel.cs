using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 操作手机签名对象
    /// </summary>
    public class OperationSignPwdModel
    {
        /// <summary>
        /// 目前仅为MixinPKI签名档的二维码校验密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 手机唯一标识 为MixinPKI签名档的二维码校验时所下发的随机数
        /// </summary>
        public string pageId { get; set; }
        /// <summary>
        /// 手机操作对象 
        /// </summary>
        public OperationSignPwdEnum operationType { get; set; }
    }
}
