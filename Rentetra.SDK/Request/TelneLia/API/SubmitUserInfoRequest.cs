namespace Rentetra.SDK.Request.TelneLia.API
{
    /// <summary>
    /// 提交证书申请信息
    /// </summary>
    public class SubmitUserInfoRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 个人REST面里为token
        /// 对应签名者唯一ID，后续需要使用sealtoken做证书的预先申请，PDF签署都需要这个值
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 个人REST面里为username
        /// 该字段存储到申请信息
        /// First Name
        /// </summary>
        public string firstname { get; set; }

        /// <summary>
        /// 个人REST面里为surname
        /// 该字段存储到申请信息
        /// Last Name
        /// </summary>
        public string lastname { get; set; }

        /// <summary>
        /// 长度18位
        /// 身份证ID
        /// </summary>
        public string idcard { get; set; }

        /// <summary>
        /// 用户手机号：用来接受和校验签名操作码
        /// </summary>
        public string mobile { get; set; }

        /// <summary>
        /// 国家：CN 长度 2
        /// </summary>
        public string country { get; set; }

        /// <summary>
        /// 省份：北京 长度 16
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// 城市：北京 长度 16
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// 加密默认为加密随机数（固定）
        /// </summary>
        public string nonce { get; set; }
        /// <summary>
        /// 平台验证码 无效
        /// </summary>
        public string vcode { get; set; }
        /// <summary>
        /// 平台验证码 无效
        /// </summary>
        public string vmessage { get; set; }


    }

    /// <summary>
    /// 发送证书申请信息
    /// </summary>
    public class SubmitUserInfoResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// 返回的token是直接登录数据，不需要单独再生成
        /// </summary>
        public string token { get; set; }
    }
}
