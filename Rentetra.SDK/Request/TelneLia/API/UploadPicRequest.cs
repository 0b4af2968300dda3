namespace Rentetra.SDK.Request.TelneLia.API
{
    /// <summary>
    /// 上传证件照片
    /// </summary>
    public class UploadPicRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 个人REST面里为token
        /// 对应签名者唯一ID，后续需要使用sealtoken做证书的预先申请，PDF签署都需要这个值
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 个人REST问题为phonenum
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 加密用的 随机数 代码通过前面一个固定值获取，防止数据包被重放
        /// </summary>
        public string nonce { get; set; }
        /// <summary>
        /// 2022-05-12
        /// 现在只有人 且必填
        /// 证件照 base64编码
        /// </summary>
        public string pic1 { get; set; }
        /// <summary>
        /// 证件照 base64编码
        /// </summary>
        public string pic2 { get; set; }

        /// <summary>
        /// 营业执照 base64编码
        /// </summary>
        public string pic3 { get; set; }
    }

    /// <summary>
    /// 上传证件照片
    /// </summary>
    public class UploadPicResponse : TelneLiaBaseResponse
    {

    }
}
