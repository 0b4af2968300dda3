using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 本机安装的证书（有私钥）。CertUse says what a certificate is the account's default for,
    /// CertOptionUseType what it can do.
    /// </summary>
    public class CertificateBLL : BaseBLL<CertificateInfo>
    {
        private static bool IsAlg(CertificateInfo c, CertAlgType algType)
        {
            return (algType != CertAlgType.RSA && algType != CertAlgType.SM2 && algType != CertAlgType.ECC) || c.AlgType == algType;
        }

        private static bool CanSign(CertUsableType use)
        {
            return use == CertUsableType.Signion || use == CertUsableType.SignionAndEncryption;
        }

        private static bool CanEncrypt(CertUsableType use)
        {
            return use == CertUsableType.Encryption || use == CertUsableType.SignionAndEncryption;
        }

        /// <summary>
        /// The account's certificates of algType that pass the test, the highest level and latest
        /// ending first.
        /// </summary>
        private CertificateInfo GetFirst(string mailAccount, CertAlgType algType, Func<CertificateInfo, bool> test, string errorMessage)
        {
            return LogHelper.OperateT(() => GetAllByMailAccount(mailAccount).Where(c => IsAlg(c, algType) && test(c))
                .OrderByDescending(c => c.CertLevel).ThenByDescending(c => c.AfterDate).FirstOrDefault(), errorMessage);
        }

        /// <summary>
        /// The account's certificate of algType that holds the use the test asks for. An import takes
        /// both uses (InstallP12Helper) and a newer server certificate its use (ServerCertInstaller.IsSetDefault)
        /// without taking them from the one before, so the one installed last is the default.
        /// </summary>
        private CertificateInfo GetDefault(string mailAccount, CertAlgType algType, Func<CertificateInfo, bool> test, string errorMessage)
        {
            return LogHelper.OperateT(() => GetAllByMailAccount(mailAccount).Where(c => IsAlg(c, algType) && test(c))
                .OrderByDescending(c => c.InstallDate).FirstOrDefault(), errorMessage);
        }

        public List<CertificateInfo> GetAllByMailAccount(string mailAccount)
        {
            return LogHelper.OperateList(() => _repository.GetList<CertificateInfo>(c => c.CertAccount == mailAccount), "CertificateBLL_GetAllByMailAccount") ?? new List<CertificateInfo>();
        }

        public List<CertificateInfo> GetByAccountAndType(string mailAccount, CertAlgType algType)
        {
            return GetAllByMailAccount(mailAccount).Where(c => IsAlg(c, algType)).ToList();
        }

        public CertificateInfo GetBySerialNum(string mailAccount, string serialNumber)
        {
            return LogHelper.OperateT(() => _repository.Get<CertificateInfo>(c => c.CertAccount == mailAccount && c.SerialNumber == serialNumber), "CertificateBLL_GetBySerialNum");
        }

        public CertificateInfo GetDefaultSignCert(string mailAccount, CertAlgType algType)
        {
            return GetDefault(mailAccount, algType, c => CanSign(c.CertUse), "CertificateBLL_GetDefaultSignCert");
        }

        public CertificateInfo GetDefaultEncryCert(string mailAccount, CertAlgType algType)
        {
            return GetDefault(mailAccount, algType, c => CanEncrypt(c.CertUse), "CertificateBLL_GetDefaultEncryCert");
        }

        /// <summary>
        /// As GetDefaultSignCert, among the certificates whose private key is stored here.
        /// </summary>
        public CertificateInfo GetLocalDefaultSignCert(string mailAccount, CertAlgType algType)
        {
            return GetDefault(mailAccount, algType, c => CanSign(c.CertUse) && c.PfxRaw != null, "CertificateBLL_GetLocalDefaultSignCert");
        }

        public CertificateInfo GetLocalDefaultEncryCert(string mailAccount, CertAlgType algType)
        {
            return GetDefault(mailAccount, algType, c => CanEncrypt(c.CertUse) && c.PfxRaw != null, "CertificateBLL_GetLocalDefaultEncryCert");
        }

        public CertificateInfo GetDefaultSignCertForNewsletter(string mailAccount)
        {
            return GetDefaultSignCert(mailAccount, CertAlgType.None);
        }

        /// <summary>
        /// The signing-capable certificate of the highest level, default or not.
        /// </summary>
        public CertificateInfo GetHighLevelSignCert(string mailAccount, CertAlgType algType)
        {
            var now = DateTime.Now;
            return GetFirst(mailAccount, algType, c => CanSign(c.CertOptionUseType) && c.AfterDate > now, "CertificateBLL_GetHighLevelSignCert");
        }

        /// <summary>
        /// The latest installed server-issued (BD) encryption-capable certificate, default or not: the
        /// key the contacts and groups kept on the server are encrypted to (ContactServiceHelper).
        /// </summary>
        public CertificateInfo GetOldDefaultEncryCert(string mailAccount)
        {
            return LogHelper.OperateT(() => GetAllByMailAccount(mailAccount).Where(c => c.IsDelaultServerCert && CanEncrypt(c.CertOptionUseType))
                .OrderByDescending(c => c.AfterDate).FirstOrDefault(), "CertificateBLL_GetOldDefaultEncryCert");
        }

        /// <summary>
        /// The first server-issued RSA signing certificate (before the V2 statuses).
        /// </summary>
        public CertificateInfo GetRsaV1SignCert(string mailAccount)
        {
            return GetFirst(mailAccount, CertAlgType.RSA, c => c.IsDelaultServerCert && CanSign(c.CertOptionUseType) && c.Status != CertStatusType.V2RSA && c.Status != CertStatusType.V2ECC, "CertificateBLL_GetRsaV1SignCert");
        }

        public List<CertificateInfo> GetALLV5Certs(string mailAccount)
        {
            var now = DateTime.Now;
            return GetAllByMailAccount(mailAccount).Where(c => c.CertLevel == 5 && c.AfterDate > now).ToList();
        }

        public List<CertificateInfo> GetAllServerCerts(string mailAccount)
        {
            return GetAllByMailAccount(mailAccount).Where(c => c.IsDelaultServerCert).ToList();
        }

        public List<CertificateInfo> GetAllServerSignCerts()
        {
            return LogHelper.OperateList(() => _repository.GetList<CertificateInfo>(c => c.IsDelaultServerCert).Where(c => CanSign(c.CertOptionUseType)).ToList(), "CertificateBLL_GetAllServerSignCerts");
        }

        public List<CertificateInfo> GetPrivateKmCerts(string mailAccount)
        {
            return GetAllByMailAccount(mailAccount).Where(c => c.IsKM).ToList();
        }

        public List<CertificateInfo> GetPublicKmCerts(string mailAccount)
        {
            return GetAllByMailAccount(mailAccount).Where(c => !c.IsKM && c.IsDelaultServerCert && CanEncrypt(c.CertOptionUseType)).ToList();
        }

        /// <summary>
        /// The device's logon certificate (its account is the device id).
        /// </summary>
        public CertificateInfo GetDeviceCert(string deviceId)
        {
            return GetFirst(deviceId, CertAlgType.None, c => c.CertUse == CertUsableType.Logon, "CertificateBLL_GetDeviceCert");
        }

        /// <summary>
        /// Stores both certificates in one transaction, the old default with its use already taken away.
        /// </summary>
        public bool ChangeDefaultCertificate(CertificateInfo oldCertificate, CertificateInfo newCertificate)
        {
            return Transaction(() =>
            {
                if (oldCertificate != null)
                {
                    _repository.Update(oldCertificate);
                }
                _repository.Update(newCertificate);
            });
        }

        /// <summary>
        /// Deletes the certificate; newCertificate, when given, takes over its default use.
        /// </summary>
        public bool DeleteEncryptOrSignCertificate(int id, CertificateInfo newCertificate)
        {
            return DeleteSignAndEncryptCertificate(id, newCertificate, null);
        }

        public bool DeleteSignAndEncryptCertificate(int id, CertificateInfo newCertificate, CertificateInfo preCertificate)
        {
            return Transaction(() =>
            {
                _repository.Delete<CertificateInfo>(id);
                foreach (var certificate in new[] { newCertificate, preCertificate }.Where(c => c != null))
                {
                    _repository.Update(certificate);
                }
            });
        }
    }
}
