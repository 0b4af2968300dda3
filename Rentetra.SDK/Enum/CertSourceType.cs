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
        Pre = Pre_Issued,
        Emport = Pre_Issued,
        VPN = Pre_Issued,
        VPCER = Pre_Issued,
        /// <summary>
        /// 发行
        /// </summary>
        Issued =2,
        ServerIssued = Issued,
        服务端 = Issued,
        /// <summary>
        /// 导入
        /// </summary>
        Imported =3,
        Local = Imported,
        离线导入 = Imported,
        PFX = Imported,

        /// <summary>
        /// Sectigo CA签发
        /// </summary>
        Sectigo=4,

        /// <summary>
        /// 外部(他人)证书
        /// </summary>
        External = 5,
        NormalCert = External,
        /// <summary>
        /// 身份证书
        /// </summary>
        TordaTraID = 6,
        /// <summary>
        /// 远程签名代理证书
        /// </summary>
        RMP = 7,
        /// <summary>
        /// 本地自签ECC证书
        /// </summary>
        自签ECC证书 = 8,
        /// <summary>
        /// 私有KM证书
        /// </summary>
        PrivateKmCert = 9,
        /// <summary>
        /// 证书 / 签名
        /// </summary>
        Certificate = 10,
        Signature = 11
    }
}
