using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 邮件模板。该模板用于声明当前操作使用的是哪个模板，并无实际模板使用权限要求。
    /// </summary>
    public enum EmailTemplate
    {
        /// <summary>
        /// 默认模板，开启验证码
        /// </summary>
        WelcomeCodeInHeader = 1,

        /// <summary>
        /// 默认模板，隐藏验证码
        /// </summary>
        HideCode = 2,

        /// <summary>
        /// 通用带验证码模板
        /// </summary>
        CommonValidationEmail = 3,
        /// <summary>
        /// 大图无logo模板
        /// </summary>
        WelcomeCodeNew = 6,

        /// <summary>
        /// 续期使用
        /// </summary>
        Renew = 21,
        /// <summary>
        /// 生态模型
        /// </summary>
        CertECC = 22,
        /// <summary>
        /// 营销模板走该申明类型
        /// </summary>
        Ad=24,

        /// <summary>
        /// 固定模板
        /// <para>用于确认帐户</para>
        /// <para>在 HDMail 使用 EmailType.ValidationCode. 作用相同 .</para>
        /// </summary>
        ValidationCode = 7,
        /// <summary>
        /// 确认帐户的验证邮件
        /// </summary>
        Validation = ValidationCode,
        /// <summary>
        /// 证书邮件（带验证码）
        /// </summary>
        PKI = CommonValidationEmail
    }
}
