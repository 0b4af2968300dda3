/*
 * Forwards certificate import, export, listing and deletion to the platform's ICertificatePCL
 * implementation, which it resolves through DependencyService on every call. The class holds no
 * certificate state of its own. Return values and ref outputs come straight from that
 * implementation. Only the PFX-bytes read is serialized.
 */
using System.Collections.Generic;
using Branenor.Portable.Model;
using Xamarin.Forms;
using Branenor.Portable.MSModel;

namespace Branenor.Portable.Dependencies
{
    /// <summary>
    /// 证书PCL
    /// </summary>
    public static class CertificatePCL
    {
        /// <summary>
        /// Shared lock that only GetPfxCertBytes takes, so concurrent calls to that method run one
        /// at a time. Other methods run unlocked.
        /// </summary>
        private static object _lockObj = new object();

        /// <summary>
        /// 安装证书
        /// </summary>
        /// <param name="rawData">pfx文件</param>
        /// <param name="keyStorePassWord">pfx文件的密码</param>
        /// <param name="keyPassWord">证书密码</param>
        /// <returns>是否导入成功</returns>
        public static bool ImportCertificate(byte[] rawData, string keyStorePassWord, string keyPassWord, string newpPwd, ref CertificateInfo certificateInfo)
        {
            // The platform implementation fills certificateInfo through the ref parameter and
            // reports success as the bool result.
            return DependencyService.Get<ICertificatePCL>().ImportCertificate(rawData, keyStorePassWord, keyPassWord, newpPwd, ref certificateInfo);
        }
        /// <summary>
        /// Passes isKm, default false, unchanged to ImportSm2Certificate. There is no keyPassWord
        /// here, only the single pfxPassword.
        /// </summary>
        public static bool ImportSM2CertForServer(byte[] rawData, string pfxPassword, ref CertificateInfo certificateInfo,bool isKm =false)
        {
            return DependencyService.Get<ICertificatePCL>().ImportSm2Certificate(rawData, pfxPassword, ref certificateInfo,isKm);
        }
        /// <summary>
        /// Like ImportCertificate, but with no new-password argument; isKm defaults to false.
        /// </summary>
        public static bool ImportCertificateForServer(byte[] rawData, string keyStorePassWord, string keyPassWord, ref CertificateInfo certificateInfo,bool isKm = false)
        {
            return DependencyService.Get<ICertificatePCL>().ImportCertificateForServer(rawData, keyStorePassWord, keyPassWord, ref certificateInfo,isKm);
        }

        /// <summary>
        /// 导出证书
        /// </summary>
        /// <param name="mailAccount">证书关联的邮箱帐户</param>
        /// <param name="serialNumber">证书序列号</param>
        /// <returns>PFX文件字节流</returns>
        public static byte[] GetPfxCertBytes(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord)
        {
            // Holding _lockObj keeps two exports from reaching the platform implementation at the
            // same moment; keyPassWord may be rewritten through the ref parameter while the lock
            // is held.
            lock (_lockObj)
            {
                return DependencyService.Get<ICertificatePCL>().GetPfxCertBytes(mailAccount, serialNumber, keyStorePassWord, ref keyPassWord);
            }
        }

        /// <summary>
        /// 导出证书
        /// </summary>
        /// <param name="mailAccount">证书关联的邮箱帐户</param>
        /// <param name="serialNumber">证书序列号</param>
        /// <returns>PFX文件字节流</returns>
        public static byte[] GetPfxCertBytesForExport(string mailAccount, string serialNumber, string keyStorePassWord,string oldPwd, string newPwd)
        {
            // Unlike GetPfxCertBytes this takes no lock, and it passes oldPwd and newPwd so the
            // exported PFX can use a different password.
            return DependencyService.Get<ICertificatePCL>().GetPfxCertBytesForExport(mailAccount, serialNumber, keyStorePassWord, oldPwd,newPwd);
        }

        /// <summary>
        /// 获得证书字节
        /// </summary>
        public static byte[] GetCertificateByEcc(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord)
        {
            return DependencyService.Get<ICertificatePCL>().GetCertificateByEcc(mailAccount, serialNumber, keyStorePassWord, ref keyPassWord);
        }

        /// <summary>
        /// 获取本地导入的证书
        /// </summary>
        public static List<AttachmentModel> GetLocalCertificates()
        {
            // Returns the platform's list of imported certificates as AttachmentModel items.
            return DependencyService.Get<ICertificatePCL>().GetLocalCertificates();
        }

        /// <summary>
        /// 删除指定证书
        /// </summary>
        public static bool DeleteCertificate(int id, string serialNumber,ref string errorMessage)
        {
            // Both the id and the serial number identify the certificate. On failure the platform
            // can report a reason through errorMessage.
            return DependencyService.Get<ICertificatePCL>().DeleteCertificate(id,serialNumber,ref errorMessage);
        }

        #region 自签证书
        /// <summary>
        /// 导入自签证书文件
        /// </summary>
        public static bool ImportSelfSignedCertificate(byte[] rawData, string keyStorePassWord, string keyPassword, ref CertificateInfo certificateInfo)
        {
            // Self-signed import keeps the same password pair and ref certificateInfo contract as
            // ImportCertificate.
            return DependencyService.Get<ICertificatePCL>().ImportSelfSignedCertificate(rawData, keyStorePassWord, keyPassword, ref certificateInfo);
        }
        #endregion

    }
}
