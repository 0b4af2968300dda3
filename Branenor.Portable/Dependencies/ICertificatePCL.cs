using Branenor.Portable.Model;
using System.Collections.Generic;
using Branenor.Portable.MSModel;

namespace Branenor.Portable.Dependencies
{
    /// <summary>
    /// Certificate storage implemented per platform; ref CertificateInfo parameters are filled in
    /// by the implementation on import.
    /// </summary>
    public interface ICertificatePCL
    {
        /// <summary>
        /// 导入自签名的证书到本地
        /// </summary>
        /// <param name="rawData">证书原始数据</param>
        /// <param name="keyStorePassWord">证书keystore密码</param>
        /// <param name="keyPasswordref">证书原始密码</param>
        /// <param name="certificateInfo">证书信息</param>
        /// <returns></returns>
        bool ImportSelfSignedCertificate(byte[] rawData, string keyStorePassWord, string keyPasswordref, ref CertificateInfo certificateInfo);


        /// <summary>
        /// 导入sm2证书到本地
        /// </summary>
        /// <param name="rawData">证书原始数据</param>
        /// <param name="pfxPassword">证书原始密码</param>
        /// <param name="certInfo">证书信息</param>
        /// <returns></returns>
        bool ImportSm2Certificate(byte[] rawData, string pfxPassword, ref CertificateInfo certInfo, bool isKm = false);



        /// <summary>
        /// 给邮件账户导入证书
        /// </summary>
        /// <param name="rawData">证书原始数据</param>
        /// <param name="keyStorePassWord">证书密码</param>
        /// <param name="keyPassWord">证书原始密码</param>
        /// <param name="certificateInfo">证书信息</param>
        /// <returns></returns>
        bool ImportCertificate(byte[] rawData, string keyStorePassWord, string keyPassWord, string newpPwd, ref CertificateInfo certificateInfo);

        /// <summary>
        /// 给服务器导入证书
        /// </summary>
        /// <param name="rawData">证书原始数据</param>
        /// <param name="keyStorePassWord">证书密码</param>
        /// <param name="keyPassWord">证书原始密码</param>
        /// <param name="certificateInfo">证书信息</param>
        /// <returns></returns>
        bool ImportCertificateForServer(byte[] rawData, string keyStorePassWord, string keyPassWord, ref CertificateInfo certificateInfo, bool isKm = false);

        /// <summary>
        /// keyPassWord is passed by ref, so the implementation can hand back the key password
        /// alongside the PFX bytes.
        /// </summary>
        byte[] GetPfxCertBytes(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord);
        /// <summary>
        /// The export variant re-protects the PFX, taking the old password and returning bytes
        /// under newPwd.
        /// </summary>
        byte[] GetPfxCertBytesForExport(string mailAccount, string serialNumber, string keyStorePassWord, string oldPwd, string newPwd);


        /// <summary>
        /// 得到privatekey deskts请求证书登录用
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="serialNumber"></param>
        /// <param name="keyStorePassWord"></param>
        /// <param name="keyPassWord"></param>
        /// <returns></returns>
        byte[] GetCertificateByEcc(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord);

        /// <summary>
        /// 检查本地是否有证书
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="serialNumber"></param>
        /// <param name="keyStorePassWord"></param>
        /// <returns></returns>
        bool CheckCertificate(string mailAccount, string serialNumber, string keyStorePassWord);

        /// <summary>
        /// 获取所有本地证书
        /// </summary>
        /// <returns></returns>
        List<AttachmentModel> GetLocalCertificates();

        /// <summary>
        /// 根据证书内容得到证书详情
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        string GetCertificateDetails(byte[] bytes, string passWord);

        /// <summary>
        /// 删除证书
        /// </summary>
        /// <param name="id">数据库ID</param>
        /// <returns></returns>
        bool DeleteCertificate(int id, string serialNumber, ref string errorMessage);
    }
}
