using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 证书来源类型
    /// </summary>
    public enum CertSourceType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0,
        /// <summary>
        /// 默认，系统自动赠送
        /// </summary>
        Pre_Issued =1,
        /// <summary>
        /// 发行
        /// </summary>
        Issued =2,
        /// <summary>
        /// 导入
        /// </summary>
        Imported =3,

        /// <summary>
        /// Sectigo CA签发
        /// </summary>
        Sectigo=4
    }
}
