using System.Collections.Generic;

namespace Rentetra.SDK.Request.TelneLia
{
    /// <summary>
    /// 获取公钥名下用户信息
    /// </summary>
    public class OrgInfoRequest : TelneLiaBaseRequest
    {

        /// <summary>
        /// 公钥标识
        /// </summary>
        public string number { get; set; }
        /// <summary>
        /// 签名字符串（字串拼接XXeginSeal+token+nonce 做RSA+SHA256签名运算） Base64编码 
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 随机因子 recId
        /// </summary>
        public string nonce { get; set; }
    }
    /// <summary>
    /// All organisation fields are strings and are not checked. usernameData lists the people under
    /// the organisation.
    /// </summary>
    public class OrgInfoResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// 机构名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 其他机构名
        /// </summary>
        public string othername { get; set; }
        /// <summary>
        /// 国家
        /// </summary>
        public string countryCode { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        public string state { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        public string street { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string zip { get; set; }
        /// <summary>
        /// 国内：组织机构代码
        /// 国际：Register ID
        /// </summary>
        public string orgRegistID { get; set; }
        /// <summary>
        /// 行业类别代码
        /// </summary>
        public string businessCategory { get; set; }
        /// <summary>
        /// 机构名下人的数据
        /// </summary>
        public List<NameDatas> usernameData { get; set; }
    }
    /// <summary>
    /// orgname is documented as the user's CN, not as the organisation's name.
    /// </summary>
    public class NameDatas
    {
        /// <summary>
        /// 用户的CN
        /// </summary>
        public string orgname { get; set; }
        public string userId { get; set; }
        /// <summary>
        /// First Name
        /// </summary>
        public string firstname { get; set; }
        /// <summary>
        /// Last Name
        /// </summary>
        public string lastname { get; set; }
    }
    /// <summary>
    /// userToken falls back to the default when it is left empty, and code is required when
    /// userToken is not used.
    /// </summary>
    public class SignatureRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 申请的Token（通过alipaysign.client.native.machine.cert.sign获得token）
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 授权码（调用alipaysign.client.native.machine.sendsmscode.sign 数据中提取）
        /// 如果不填则使用默认的userToken参数
        /// </summary>
        public string userToken { get; set; }
        /// <summary>
        /// 授权码（调用alipaysign.client.native.machine.sendsmscode.sign 数据中提取）
        /// 如果使用userToken不使用code则为必填
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 签章ID
        /// </summary>
        public string sealID { get; set; }
        /// <summary>
        /// 1、采用RSA算法，使用SHA256获取hash值 Base64编码
        /// 2、需要同sm2hash一起传到签名人
        /// 3、若不使用sm2hash则前后数据一致即可
        /// </summary>
        public string hash { get; set; }
        /// <summary>
        /// 1、v1sealtype中包含国密证书时为必填
        /// 2、使用SM3获取hash值 Base64编码
        /// 3、需要同hash一起传到签名人
        /// </summary>
        public string sm2hash { get; set; }
    }
    /// <summary>
    /// This class does not derive from TelneLiaBaseResponse and uses message instead of msg, so it
    /// cannot be handled as a base response.
    /// </summary>
    public class SignatureResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errorcode { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 返回的签名数据
        /// </summary>
        public string signedData { get; set; }
        /// <summary>
        /// 0 失败 1成功
        /// </summary>
        public int status { get; set; } = 0;
    }
}
