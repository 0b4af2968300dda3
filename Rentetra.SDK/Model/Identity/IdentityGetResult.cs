using Rentetra.SDK.Enum;
using Rentetra.SDK.Enum.Identity;
using Rentetra.SDK.Request;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 检查返回值
    /// </summary>
    public class IdentityGetResult
    {
        /// <summary>
        /// 检查结果值
        /// </summary>
        public IdentityGetStatus Status { get; set; }
        /// <summary>
        /// 免费领取的证书类型
        /// </summary>
        public List<FreeLevel> Levels { get; set; }

        /// <summary>
        /// 免费码
        /// </summary>
        public string FreeID { get; set; }

        /// <summary>
        /// 免费类型
        /// </summary>
        public FreeType Type { get; set; }

        /// <summary>
        /// 信息
        /// </summary>
        public IdentityInfo IdentityInfo { get; set; }

        /// <summary>
        /// 支付密钥
        /// </summary>
        public PaymentKey PayKey { get; set; }

        /// <summary>
        /// 证书列表
        /// </summary>
        public List<Package> Packages { get; set; }

    }

    /// <summary>
    /// 支付密钥
    /// </summary>
    public class PaymentKey
    {
        /// <summary>
        /// stripe密钥
        /// </summary>
        public string Stripekey { get; set; }
        /// <summary>
        /// 微信密钥
        /// </summary>
        public string WeiXinKey { get; set; }
    }


    /// <summary>
    /// 账号信息
    /// </summary>
    public class IdentityInfo
    {
        /// <summary>
        /// 组织信息
        /// </summary>
        public IdentityOrg OrgInfo { get; set; }
        /// <summary>
        /// 申请人信息
        /// </summary>
        public IdentityApplicant ApplicantInfo { get; set; }
        /// <summary>
        /// 员工信息
        /// </summary>
        public IdentityStaff StaffInfo { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// 证书类型
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 是否支付
        /// </summary>
        public bool IsPay { get; set; }

        /// <summary>
        /// 是否已上传资料
        /// </summary>
        public bool IsUpload { get; set; }
        /// <summary>
        /// 是否有职位证明文档
        /// </summary>
        public bool HasPositionDoc { get; set; } 
        /// <summary>
        /// 是否已上传职位证明文档
        /// </summary>
        public bool IsUploadedPositionDoc { get; set; }
        /// <summary>
        /// 是否有员工清单
        /// </summary>
        public bool HasEmployeeList { get; set; } 
        /// <summary>
        /// 是否已上传员工清单
        /// </summary>
        public bool IsUploadEmployeeList { get; set; }

        /// <summary>
        /// 是否填写信息
        /// </summary>
        public bool IsFillInfo { get; set; }

        /// <summary>
        /// 是否主账号
        /// </summary>
        public bool IsAdmin { get; set; }
        /// <summary>
        /// 签名方式
        /// </summary>
        public int SignMode { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 认证合同是否由顶层领导签名
        /// </summary>
        public bool IsTopLeader { get; set; }
        /// <summary>
        /// 现实中已交付
        /// </summary>
        public bool IsReceived { get; set; }
        /// <summary>
        /// 证书创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 证书过期
        /// </summary>
        public DateTime ExpireDate { get; set; }
        /// <summary>
        /// 证书控件需要的图片列表
        /// </summary>
        public List<PicModel> Piclist { get; set; }
        /// <summary>
        /// 备注内容
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// Signer fields have no doc comments; HasSignPassword mirrors hasSignPassword on
        /// UserIdentityInfo.
        /// </summary>
        public string SignerEmail { get; set; }
        public string SignerName { get; set; }
        public bool HasSignPassword { get; set; }
        /// <summary>
        /// Defaults to false, so a payload that omits this field reads as no live check.
        /// </summary>
        public bool IsLiveCheck { get; set; } = false;
    }

    /// <summary>
    /// 免费证书项实体
    /// </summary>
    public class FreeLevel
    {
        /// <summary>
        /// 证书等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 年限
        /// </summary>
        public int Year { get; set; }
    }

    /// <summary>
    /// Package counters and times are plain values; nothing here keeps UsedCount or BePaidCount
    /// within PaidCount.
    /// </summary>
    public class Package
    {
        /// <summary>
        /// 账户
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 证书类型
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 签名类型
        /// </summary>
        public int DocSignType { get; set; }
        /// <summary>
        /// 支付方式模式
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 是否支付
        /// </summary>
        public bool Paid { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 货币
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// 月数
        /// </summary>
        public int Month { get; set; }
        /// <summary>
        /// 购买数量
        /// </summary>
        public int PaidCount { get; set; }
        /// <summary>
        /// 已使用数量
        /// </summary>
        public int BePaidCount { get; set; }
        /// <summary>
        /// 被使用数量
        /// </summary>
        public int UsedCount { get; set; }
        /// <summary>
        /// 购买时间
        /// </summary>
        public DateTime PayTime { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime ExpiredTime { get; set; }
    }
}
