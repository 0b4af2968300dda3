using Rentetra.SDK.Enum;
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 获取证书POST体
    /// </summary>
    public class IdentityCertGetModel
    {
        /// <summary>
        /// 签名
        /// </summary>
        public string Sign { get; set; }
        /// <summary>
        /// 签名SN
        /// </summary>
        public string SignSN { get; set; }
        /// <summary>
        /// 签名算法
        /// </summary>
        public string algorithm { get; set; }
        /// <summary>
        /// 请求证书信息
        /// </summary>
        public List<IdentityCertInfoRequest> ListCertInfo { get; set; }
        
    }

    /// <summary>
    /// 获取证书返回体
    /// </summary>
    public class IdentityCertGetResult 
    {
        /// <summary>
        /// 接口状态
        /// </summary>
        public IdentityCertGetStatus Status { get; set; }

        /// <summary>
        /// 返回证书
        /// </summary>
        public List< IdentityCertInfoResponse> ListCert { get; set; }

    }

    /// <summary>
    /// One certificate request entry; ValidationID and Level are echoed back in
    /// IdentityCertInfoResponse so results can be matched to requests.
    /// </summary>
    public class IdentityCertInfoRequest
    {
        /// <summary>
        /// 验证ID
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// 证书等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 请求
        /// </summary>
        public string CSR { get; set; }
    }

    /// <summary>
    /// 单个证书信息返回值
    /// </summary>
    public class IdentityCertInfoResponse
    {
        /// <summary>
        /// 验证ID
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// 证书等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 证书内容
        /// </summary>
        public string Content { get; set; }
    }

}
