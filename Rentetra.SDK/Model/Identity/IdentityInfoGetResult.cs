/*
 * Result holding a numeric status and a list of per-account identity records. Each record carries
 * name, location, level, permission, seal, sign type and package data.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Identity
{
    public class IdentityInfoGetResult
    {
        /// <summary>
        /// A plain int, unlike the enum-typed Status on the other result classes here.
        /// </summary>
        public int Status { get; set; }
        public List<UserIdentityInfo> indetityInfos { get; set; }
    }

    public class UserIdentityInfo
    {
        /// <summary>
        /// Location fields come in pairs, such as state with otherstate and city with othercity.
        /// </summary>
        public string email { get; set; }
        public string orgname { get; set; }
        public string othername { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string countryCode { get; set; }
        public string state { get; set; }
        public string otherstate { get; set; }
        public string city { get; set; }
        public string othercity { get; set; }
        public int level { get; set; }
        /// <summary>
        /// 是否权限为管理员
        /// </summary>
        public int permissionLevel { get; set; } = 0;
        /// <summary>
        /// 是否使用资源证书，用于显示邮件模板提示
        /// </summary>
        public bool usedBranenor { get; set; }
        /// <summary>
        /// 绑定的主账户
        /// </summary>
        public string BindMainAccount { get; set; }

        /// <summary>
        /// 账户是否设置签名密码
        /// </summary>
        public bool hasSignPassword { get; set; }
        /// <summary>
        /// 印章列表
        /// </summary>
        public List<SealUser> sealusers { get; set; }
        /// <summary>
        /// Package is the same class that IdentityGetResult lists, so each entry carries counts,
        /// price, currency and expiry.
        /// </summary>
        public int DocSignType { get; set; }
        public List<Package> Packages { get; set; }
    }
}
