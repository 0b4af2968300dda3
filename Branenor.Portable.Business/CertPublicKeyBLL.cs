/*
 * Looks up contacts' stored public key certificates by certificate address, serial number,
 * thumbprint, subject key id or MD5, and counts, deletes and selects them for upload or chain
 * validation. GetCertByEmail and ExistV5Cert build on GetAllCertsNotExpire, so both see only
 * certificates whose end date is still ahead of the local clock. The algorithm filter IsAlg treats
 * any type other than RSA, SM2 and ECC as matching every certificate.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using PkValidateResult = Branenor.Portable.Common.Enum.PkValidateResult;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 联系人的公钥证书，按证书邮箱（CerEmail）保存
    /// </summary>
    public class CertPublicKeyBLL : BaseBLL<CertPublicKeyInfo>
    {
        /// <summary>
        /// Level of a VP ("V5") certificate.
        /// </summary>
        private const int V5Level = 5;

        /// <summary>
        /// Example: algType None accepts every certificate, while algType SM2 accepts only those
        /// whose AlgType is SM2.
        /// </summary>
        private static bool IsAlg(CertPublicKeyInfo c, CertAlgType algType)
        {
            return (algType != CertAlgType.RSA && algType != CertAlgType.SM2 && algType != CertAlgType.ECC) || c.AlgType == algType;
        }

        public List<CertPublicKeyInfo> GetAllCertByEmail(string mailAddress)
        {
            return LogHelper.OperateList(() => _repository.GetList<CertPublicKeyInfo>(c => c.CerEmail == mailAddress), "CertPublicKeyBLL_GetAllCertByEmail");
        }

        public List<CertPublicKeyInfo> GetAllCertsNotExpire(string mailAddress)
        {
            var now = DateTime.Now;
            // now is read once, so every row is compared with the same instant; a certificate
            // ending exactly now counts as expired.
            return LogHelper.OperateList(() => _repository.GetList<CertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.AfterDate > now), "CertPublicKeyBLL_GetAllCertsNotExpire");
        }

        public List<CertPublicKeyInfo> GetALLPreIssuedCertByEmail(string mailAddress)
        {
            // Pre-issued certificates of the address, expired or not.
            return LogHelper.OperateList(() => _repository.GetList<CertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.CertSourceType == Rentetra.SDK.Enum.CertSourceType.Pre_Issued), "CertPublicKeyBLL_GetALLPreIssuedCertByEmail");
        }

        /// <summary>
        /// The address's enabled, unexpired certificate of algType with the highest level, the
        /// latest ending first.
        /// </summary>
        public CertPublicKeyInfo GetCertByEmail(string mailAddress, CertAlgType algType)
        {
            // Level outranks end date: a level 5 certificate ending soon beats a level 3 one
            // ending later; disabled ones are skipped, and null comes back when none is left.
            return LogHelper.OperateT(() => GetAllCertsNotExpire(mailAddress).Where(c => c.Enable && IsAlg(c, algType))
                .OrderByDescending(c => c.CertLevel).ThenByDescending(c => c.AfterDate).FirstOrDefault(), "CertPublicKeyBLL_GetCertByEmail");
        }

        public bool ExistV5Cert(string mailAddress)
        {
            // True when any unexpired certificate has level 5, enabled or not and of any
            // algorithm.
            return LogHelper.OperateBool(() => GetAllCertsNotExpire(mailAddress).Any(c => c.CertLevel == V5Level), "CertPublicKeyBLL_ExistV5Cert");
        }

        public CertPublicKeyInfo GetBySerialNum(string serialNumber)
        {
            // Ignores the address, so the serial number is matched across every contact's
            // certificates.
            return LogHelper.OperateT(() => _repository.Get<CertPublicKeyInfo>(c => c.SerialNumber == serialNumber), "CertPublicKeyBLL_GetBySerialNum");
        }

        public CertPublicKeyInfo GetBySerialNum(string mailAddress, string serialNumber)
        {
            return LogHelper.OperateT(() => _repository.Get<CertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.SerialNumber == serialNumber), "CertPublicKeyBLL_GetBySerialNum");
        }

        public CertPublicKeyInfo GetByThumbPrint(string thumbPrint)
        {
            return LogHelper.OperateT(() => _repository.Get<CertPublicKeyInfo>(c => c.ThumbPrint == thumbPrint), "CertPublicKeyBLL_GetByThumbPrint");
        }

        public CertPublicKeyInfo GetBySubjectKeyID(string mailAddress, string subjectKeyId)
        {
            return LogHelper.OperateT(() => _repository.Get<CertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.SubjectKeyId == subjectKeyId), "CertPublicKeyBLL_GetBySubjectKeyID");
        }

        public CertPublicKeyInfo GetCertByMD5(string md5, string mailAddress)
        {
            return LogHelper.OperateT(() => _repository.Get<CertPublicKeyInfo>(c => c.MD5 == md5 && c.CerEmail == mailAddress), "CertPublicKeyBLL_GetCertByMD5");
        }

        /// <summary>
        /// Unexpired certificates of the address.
        /// </summary>
        public int GetCertPublicKeyCount(string mailAddress)
        {
            var now = DateTime.Now;
            // Same end-date rule as GetAllCertsNotExpire, counted in the repository rather than
            // loaded.
            return LogHelper.OperateInt(() => _repository.GetCount<CertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.AfterDate > now), "CertPublicKeyBLL_GetCertPublicKeyCount");
        }

        /// <summary>
        /// Every stored certificate of the address.
        /// </summary>
        public int GetPublicKeyInfoCount(string mailAddress)
        {
            return LogHelper.OperateInt(() => _repository.GetCount<CertPublicKeyInfo>(c => c.CerEmail == mailAddress), "CertPublicKeyBLL_GetPublicKeyInfoCount");
        }

        /// <summary>
        /// Up to count certificates not uploaded yet and not yet tried in the batch batchNo.
        /// </summary>
        public List<CertPublicKeyInfo> GetNeedUploadCert(int count, string batchNo)
        {
            var uploaded = (int)CertUploadStatus.Uploaded;
            // Rows already tagged with batchNo are skipped and rows with no batch are kept; every
            // matching row is fetched before Take trims it to count, and a count of zero or less
            // gives an empty list.
            return LogHelper.OperateList(() => _repository.GetList<CertPublicKeyInfo>(c => c.UploadStatus != uploaded && (c.BatchNo == null || c.BatchNo != batchNo)).Take(count).ToList(), "CertPublicKeyBLL_GetNeedUploadCert");
        }

        /// <summary>
        /// Certificates whose chain was never validated.
        /// </summary>
        public List<CertPublicKeyInfo> GetNeedVerifyCert()
        {
            // Picked by ValidateResult None only, expired or disabled certificates included.
            return LogHelper.OperateList(() => _repository.GetList<CertPublicKeyInfo>(c => c.ValidateResult == PkValidateResult.None), "CertPublicKeyBLL_GetNeedVerifyCert");
        }

        public bool DeleteAllByCertEmail(string mailAddress)
        {
            // Removes every certificate stored for the address; false when there were none.
            return LogHelper.OperateBool(() => _repository.Delete<CertPublicKeyInfo>("CerEmail", mailAddress) > 0, "CertPublicKeyBLL_DeleteAllByCertEmail");
        }

        public bool DeleteBySN(string serialNumber)
        {
            // Deletes by serial number across all addresses.
            return LogHelper.OperateBool(() => _repository.Delete<CertPublicKeyInfo>("SerialNumber", serialNumber) > 0, "CertPublicKeyBLL_DeleteBySN");
        }

        public bool DeleteByThumbPrint(string thumbPrint)
        {
            // Deletes by thumbprint across all addresses; false when no row had it.
            return LogHelper.OperateBool(() => _repository.Delete<CertPublicKeyInfo>("ThumbPrint", thumbPrint) > 0, "CertPublicKeyBLL_DeleteByThumbPrint");
        }
    }
}
