using System.Collections.Generic;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 获取客户端授权密钥执行结果
    /// </summary>
    public class KMInfoResult
    {
        /// <summary>
        /// Result code of the license request.
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 授权证书列表
        /// </summary>
        public List<KMLicense> licenses { get; set; } = null;
        /// <summary>
        /// 当前授权证书 仅仅在设备证书签发中返回
        /// </summary>
        public KMLicenseUsed CurLicense { get; set; } = null;
        /// <summary>
        /// RSA授权是否为按日期
        /// </summary>
        public string RsaStatus { get; set; } = null;//RSA授权是否为按日期
        /// <summary>
        /// SM2授权是否为按日期
        /// </summary>
        public string Sm2Status { get; set; } = null;//SM2授权是否为按日期
    }

    /// <summary>
    /// Key-management authorisation license as issued by the CA.
    /// </summary>
    public class KMLicense
    {
        /// <summary>
        /// 密钥授权证书唯一序列号，该序列号z由CA生成
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 授权码服务器地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 授权证书
        /// </summary>
        public string License { get; set; }
        /// <summary>
        /// 1正常态，2挂起态，3停用态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// KM唯一编码
        /// </summary>
        public string KmSerialNo { get; set; }
        /// <summary>
        /// KM的RSA私钥，通过证书私钥解密
        /// </summary>
        public string KmPrivateKey { get; set; }
    }
    /// <summary>
    /// The license currently in use; CurLicense is set only when a device certificate is issued.
    /// </summary>
    public class KMLicenseUsed
    {
        /// <summary>
        /// 正在使用的KM的授权证书ID
        /// </summary>
        public string LicenseId { get; set; }
        /// <summary>
        /// KM的RSA私钥的KVC
        /// </summary>
        public string Kvc { get; set; }
    }
}
