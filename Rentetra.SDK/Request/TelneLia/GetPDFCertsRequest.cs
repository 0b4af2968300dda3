using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.TelneLia
{
    /// <summary>
    /// 预生成证书
    /// </summary>
    public class GetPDFCertsRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 申请动态证书不需要填写RID参数，原来的RID可通过证书包的CN属性获取
        /// </summary>
        public string rid { get; set; }
        /// <summary>
        /// 证书验证方式
        /// </summary>
        public string validationId { get; set; }
        /// <summary>
        /// 请求发送的Email
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 用户UUID
        /// </summary>
        public string uuid { get; set; }
        /// <summary>
        /// 请求验证，默认为0，1表示验证session中的请求
        /// </summary>
        public string signed { get; set; }

        /// <summary>
        /// 检测合同类型
        /// </summary>
        public string userToken { get; set; }
    }
    /// <summary>
    /// Certs is null whenever the reply has no certificates.
    /// </summary>
    public class GetPDFCertsResponse : TelneLiaBaseResponse
    {
        public List<TelneLiaCertModel> Certs { get; set; }
    }

    public class TelneLiaCertModel
    {
        /// <summary>
        /// 请求这个证书的类型
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// 请求这个证书的邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 证书
        /// </summary>
        public string Cert { get; set; }
        /// <summary>
        /// 加密算法
        /// </summary>
        public string Algorithm { get; set; }
        /// <summary>
        /// 证书用户名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 证书地区
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// 签章图片
        /// </summary>
        public string Seal { get; set; }
        /// <summary>
        /// 签章图片类型
        /// </summary>
        public int Type { get; set; } = 0;
        /// <summary>
        /// Cn has no description here. The comment on rid says the old RID can be read from the
        /// certificate's CN.
        /// </summary>
        public string Cn { get; set; }

    }
    /// <summary>
    /// This class and GetTempResponse derive from no base, so they carry no actiontype and do not
    /// share TelneLiaBaseResponse fields.
    /// </summary>
    public class GetTempRequest
    {
        /// <summary>
        /// Email is not empty .
        /// </summary>
        public string email { get; set; }
        public string tempId { get; set; }
        public bool isNeedFile { get; set; }
    }
    public class GetTempResponse
    {
        public int errorcode { get; set; }
        public string content { get; set; }
        public string position { get; set; }
        public int pagesize { get; set; }
        /// <summary>
        /// status starts at 0, and TelneLiaBaseResponse uses 0 to mean failure.
        /// </summary>
        public int status { get; set; } = 0;
    }
}
