using System.Collections.Generic;

namespace Rentetra.SDK.Request.TelneLia
{
    /// <summary>
    /// publickey and number are registered together, and number is the identifier that the machine
    /// requests in this file send later.
    /// </summary>
    public class InitMachineInfoRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 公钥字符串 公钥 = 私钥 * PrimeKey
        /// </summary>
        public string publickey { get; set; }
        /// <summary>
        /// 公钥标识
        /// </summary>
        public string number { get; set; }
    }
    /// <summary>
    /// The reply adds no fields, so success is read only from status.
    /// </summary>
    public class InitMachineInfoResponse : TelneLiaBaseResponse
    {
    }

    /// <summary>
    /// 用印请求
    /// </summary>
    public class MachineSealRequest : TelneLiaBaseRequest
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
        /// <summary>
        /// 用户唯一标识系统统一生成
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 是否返回用印
        /// </summary>
        public int needseal { get; set; } = 0;
    }
    /// <summary>
    /// sealData can hold several seals, and each one carries its certificates in both RSA and SM2
    /// form.
    /// </summary>
    public class MachineSealResponse : TelneLiaBaseResponse
    {
        public List<sealData> sealData { get; set; }
    }

    /// <summary>
    /// The lowercase class name matches the sealData property that holds the list, and SealResponse
    /// uses the same type.
    /// </summary>
    public class sealData
    {
        /// <summary>
        /// 印章图片base64 编码
        /// </summary>
        public string seal { get; set; }
        /// <summary>
        /// 印章唯一标识
        /// </summary>
        public string sealId { get; set; }
        /// <summary>
        /// RSA证书 base64 编码
        /// </summary>
        public string rsacert { get; set; }
        /// <summary>
        /// SM2证书 base64 编码
        /// </summary>
        public string sm2cert { get; set; }
    }
    /// <summary>
    /// 发送短信验证
    /// </summary>
    public class MachineSendSmsCodeRequest : TelneLiaBaseRequest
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
        /// <summary>
        /// 用户唯一标识系统统一生成
        /// </summary>
        public string token { get; set; }
    }
    /// <summary>
    /// The reply adds no fields, so whether the SMS was sent is read only from status.
    /// </summary>
    public class MachineSendSmsCodeResponse : TelneLiaBaseResponse
    {
    }

    /// <summary>
    /// 单独签名证书
    /// </summary>
    public class MachineSignCertRequest : TelneLiaBaseRequest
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
        /// <summary>
        /// 1、编码格式PEM(PKCS10) 2、算法RSA & SM2
        ///代码类型（单字母）A：个人代码签署
        ///B:机构代码签署
        ///C:机构代码签署（公用）
        ///D：自由签署
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 类型为A代表个人名
        /// 类型为B,C时代表机构名
        /// 该字段用于为证书命名，不填则使用配置数据
        /// </summary>
        public string sub_o { get; set; }
        /// <summary>
        /// 类型为A代表个人OU
        /// 类型为B,C时代表OU
        /// 该字段用于为证书命名，不填则使用配置数据
        /// </summary>
        public string sub_cn { get; set; }
        /// <summary>
        /// RSA 证书申请，Hash 算法SHA256与证书签发时保持一致 base64 编码
        /// </summary>
        public string rsacsr { get; set; }
        /// <summary>
        /// SM2 证书申请，Hash 算法SHA256与证书签发时保持一致 base64 编码
        /// </summary>
        public string sm2csr { get; set; }
    }
    /// <summary>
    /// Both certificates come back base64-encoded, and the SM2 one should be expected only when
    /// sm2csr was sent.
    /// </summary>
    public class MachineSignCertResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// RSA证书 base64 编码
        /// </summary>
        public string rsacert { get; set; }
        /// <summary>
        /// SM2证书 base64 编码
        /// </summary>
        public string sm2cert { get; set; }
    }
    /// <summary>
    /// 签名请求
    /// </summary>
    public class MachineSignRequest : TelneLiaBaseRequest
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
        /// <summary>
        /// 用户唯一标识系统统一生成
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 短信验证码（需要单独签署时为必填）
        /// </summary>
        public string code { get; set; }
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
    /// signedData holds the P7 signature over the submitted hash.
    /// </summary>
    public class MachineSignResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// P7数字签名
        /// </summary>
        public string signedData { get; set; }
    }

    /// <summary>
    /// 单独颁发证书
    /// </summary>
    public class MachineSSLCertRequest : TelneLiaBaseRequest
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
        /// <summary>
        /// 1.编码格式 PEM（PKCS10）
        /// 2.证书类型 SSL(公共证书、专用证书)
        /// 3.算法 RSA
        /// 4.私钥长度 1024、2048
        /// 5.代码签署Flag 0签与不签 1A代码签 2B代码签
        /// 6.证书版本 3
        /// 7.CA厂商 “销魂”
        /// 8.SSL证书过期时间
        /// 9.默认Hash算法和证书类型
        /// 加密方式响应的RSA证书 base64 编码
        /// </summary>
        public string certrequestJson { get; set; }
    }
    /// <summary>
    /// cert is a single RSA certificate, and no SM2 counterpart is returned.
    /// </summary>
    public class MachineSSLCertResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// RSA证书 base64 编码
        /// 加密方式商最终提交数据
        /// </summary>
        public string cert { get; set; }
    }
    /// <summary>
    /// Every TelneLia request inherits only actiontype from this class, which selects the action on
    /// the service.
    /// </summary>
    public class TelneLiaBaseRequest
    {
        public string actiontype { get; set; }
    }
    /// <summary>
    /// status starts at 0, which means failure, so a reply that never sets status reads as failed.
    /// </summary>
    public class TelneLiaBaseResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errorcode { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 0 失败 1成功
        /// </summary>
        public int status { get; set; } = 0;
    }
}
