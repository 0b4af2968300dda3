/*
 * Reconciles a mail account's stored server certificates with the certificate service's view of
 * them. IsNeedRequestCert turns every stored RSA, SM2 and V5 certificate into a check model keyed
 * by its upper-cased serial and sends the list to CertService.CheckCertStatus. For each category
 * the response flags, it deletes the local certificates of that category. It then records the
 * server's protect-password flag and copies the flags into a DetectCertResult. IsSM2CertExist runs
 * the same check-and-delete pass for SM2 certificates alone, and CheckLatestEncryptCert clears
 * cached RSA encryption certificates once the newest one is reported deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Branenor.Portable.Model;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.Cert;
using Rentetra.SDK.Enum;
using Branenor.Server.Service;
using Rentetra.Helper;
using Branenor.Portable.Dependencies;

namespace Rentetra.Certificate
{
    /// <summary>
    /// 服务器证书信息
    /// </summary>
    public class ServerCertDetector
    {

        #region 判断是否需要更换服务器证书（与服务器同步证书）

        /// <summary>
        /// 是否需要申请证书（与服务器同步证书状态）,判断是否需要更换服务器证书（与服务器同步证书）
        /// </summary>
        /// <param name="mailAccountInfo"></param>
        /// <param name="v1RsaSignCert"></param>
        /// <param name="detectCertResult"></param>
        /// <returns></returns>
        public static bool IsNeedRequestCert(MailAccountInfo mailAccountInfo, ref CertificateInfo v1RsaSignCert, ref DetectCertResult detectCertResult)
        {
            // mailAccountInfo must not be null, and the account string keys every store lookup and
            // the status request below.
            string mailAccount = mailAccountInfo.MailAccount;

            // 同步证书
            CertificateBLL certBLL = BusinessFactory.GetInstance<CertificateBLL>();
            // Materialized once; the category queries below filter this list lazily and are
            // enumerated again in the deletion pass, where they yield the same certificates
            // because the list itself is never changed.
            List<CertificateInfo> serverCertList = certBLL.GetAllServerCerts(mailAccount).ToList();


            List<CertCheckModel> certCheckList = new List<CertCheckModel>();
            // Certificates are split by usage and by whether AlgType is Sm2, so any algorithm
            // other than Sm2 falls into the RSA groups.
            var rsaSignCertList = serverCertList.Where(c => c.CertOptionUseType == CertUsableType.SignCert && c.AlgType != CertAlgType.Sm2);
            foreach (var ci in rsaSignCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = ci.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaSignCert,
                    Status = CertStatus.Normal
                });
            }
            var rsaEncryptCertList = serverCertList.Where(c => c.CertOptionUseType == CertUsableType.EncryptCert && c.AlgType != CertAlgType.Sm2);
            foreach (var l2 in rsaEncryptCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = l2.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaEncryptCert,
                    Status = CertStatus.Normal
                });
            }

            // SM2 encryption certificates get the same CertType.RsaEncryptCert tag as the RSA
            // ones, and the fields set here carry no algorithm marker.
            var serverEncryptCertList = serverCertList.Where(c => c.CertOptionUseType == CertUsableType.EncryptCert && c.AlgType == CertAlgType.Sm2);
            foreach (var l3 in serverEncryptCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = l3.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaEncryptCert,
                    Status = CertStatus.Normal

                });
            }
            // Likewise, SM2 signing certificates reuse CertType.RsaSignCert.
            var serverSignCertList = serverCertList.Where(c => c.CertOptionUseType == CertUsableType.SignCert && c.AlgType == CertAlgType.Sm2);
            foreach (var l4 in serverSignCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = l4.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaSignCert,
                    Status = CertStatus.Normal
                });
            }

            // 服务器V3证书V5化改造
            var v5Certs = certBLL.GetALLV5Certs(mailAccount);
            // V5 certificates come from a separate store query and are the only ones tagged
            // V5StandardCert.
            foreach (var c in v5Certs)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = c.SerialNumber.ToUpperInvariant(),
                    CType = CertType.V5StandardCert,
                    Status = CertStatus.Normal

                });
            }

            // The algorithm string comes from the account: Sm2 sends "sm2", any other value sends
            // "rsa".
            CertCheckResponse certCheckResult = CertService.CheckCertStatus(certCheckList, mailAccount, mailAccountInfo.AlgType == CertAlgType.Sm2 ? "sm2" : "rsa");
            // With a null response or null CertList, the method returns false before deleting
            // anything, and both ref outputs keep the values the caller passed in.
            if (certCheckResult == null || certCheckResult.CertList == null)
            {
                return false;
            }

            //检测最新的加密证书
            if (rsaEncryptCertList != null && certCheckResult.CertList != null)
            {
                // Runs before the deletion pass below, so it compares the RSA encryption
                // certificates while they are still stored.
                CheckLatestEncryptCert(mailAccount, rsaEncryptCertList.ToList(), certCheckResult.CertList);
            }

            // Passed by ref to every DeleteCertificate call below as its message slot.
            string tipInfo = "";

            // Encryption certificates are cleared in three steps: cache entry, then CertificatePCL
            // deletion by id and serial, then the BLL record. Signing certificates further down
            // only lose the BLL record.
            if (certCheckResult.HasNeedEncryptCert)
            {
                foreach (var cert in rsaEncryptCertList)
                {
                    CacheHelper.RemoveCertCache(cert);

                    CertificatePCL.DeleteCertificate(cert.Id, cert.SerialNumber, ref tipInfo);
                    certBLL.Delete(cert.Id);
                }
            }

            if (certCheckResult.HasNeedSignCert)
            {
                foreach (var cert in rsaSignCertList)
                {
                    certBLL.Delete(cert.Id);
                }
            }

            if (certCheckResult.HasNeedEncryptCertSM2)
            {
                foreach (var cert in serverEncryptCertList)
                {
                    CacheHelper.RemoveCertCache(cert);

                    CertificatePCL.DeleteCertificate(cert.Id, cert.SerialNumber, ref tipInfo);
                    certBLL.Delete(cert.Id);
                }
            }

            if (certCheckResult.HasNeedSignCertSM2)
            {
                foreach (var cert in serverSignCertList)
                {
                    certBLL.Delete(cert.Id);
                }
            }

            // 服务器V3证书V5化改造
            if (certCheckResult.HasNeedV5Cert)
            {
                // V5 certificates are deleted only when the response sets HasNeedV5Cert.
                foreach (CertificateInfo cert in v5Certs)
                {
                    certBLL.Delete(cert.Id);
                }
            }

            //from 0.3 server confirm HasPassword to ensure has password Cert
            var serverCertStatusInfo = BusinessFactory.GetInstance<ServerCertStatusBLL>().GetByAccount(mailAccount);
            // The status row is written only when it is missing or its HasProtectPassword differs
            // from the response. A new row is created with just the account set.
            if (serverCertStatusInfo == null || certCheckResult.HasPassWord != serverCertStatusInfo.HasProtectPassword)
            {
                if (serverCertStatusInfo == null)
                    serverCertStatusInfo = new ServerCertStatus() { MailAccount = mailAccount };
                serverCertStatusInfo.HasProtectPassword = certCheckResult.HasPassWord;
                BusinessFactory.GetInstance<ServerCertStatusBLL>().Save(serverCertStatusInfo);
            }

            // Read after the deletions above, so the default RSA signing certificate reflects only
            // what is still stored.
            v1RsaSignCert = certBLL.GetDefaultSignCert(mailAccount, CertAlgType.Rsa);

            // Each response flag is copied into the caller's result object, which the caller must
            // supply since it is dereferenced here.
            detectCertResult.NeedRsaSignCert = certCheckResult.HasNeedSignCert;
            detectCertResult.NeedRsaEncryptCert = certCheckResult.HasNeedEncryptCert;
            detectCertResult.NeedSm2EncryptCert = certCheckResult.HasNeedEncryptCertSM2;
            detectCertResult.NeedSm2SignCert = certCheckResult.HasNeedSignCertSM2;
            detectCertResult.NeedPrivateRsaCert = certCheckResult.HasNeedEncryptCertPrivate;
            detectCertResult.NeedPrivateSm2Cert = certCheckResult.HasNeedEncryptCertPrivateSM2;
            // 服务器V3证书V5化改造
            detectCertResult.NeedV5Cert = certCheckResult.HasNeedV5Cert;
            detectCertResult.HasNeedV5Captcha = certCheckResult.HasNeedV5Captcha;

            // Only the six RSA/SM2 flags decide the return value. For example, a response with
            // only HasNeedV5Cert set deletes the V5 certificates and sets NeedV5Cert, yet the
            // method returns false.
            if (certCheckResult.HasNeedSignCert ||
                certCheckResult.HasNeedEncryptCert ||
                certCheckResult.HasNeedEncryptCertSM2 ||
                certCheckResult.HasNeedSignCertSM2 ||
                certCheckResult.HasNeedEncryptCertPrivate ||
                certCheckResult.HasNeedEncryptCertPrivateSM2)
            {
                return true;
            }

            return false;

        }
        #endregion


        /// <summary>
        /// 检查SM2证书是否存在
        /// </summary>
        /// <param name="needSm2SignCert"></param>
        /// <param name="needSm2EncrytCert"></param>
        /// <returns></returns>
        public static bool IsSM2CertExist(string mailAccount, ref bool needSm2SignCert, ref bool needSm2EncrytCert)
        {
            // Both outputs are reset first, so the early returns report that no SM2 certificate is
            // needed.
            needSm2SignCert = false;
            needSm2EncrytCert = false;

            CertificateBLL certBLL = BusinessFactory.GetInstance<CertificateBLL>();

            List<CertificateInfo> certList = certBLL.GetAllServerCerts(mailAccount).Where(c => c.AlgType == CertAlgType.Sm2).ToList();
            // With no SM2 certificate stored, it returns false without contacting the service.
            if (certList.Count == 0)
            {
                return false;
            }
            List<CertCheckModel> certCheckList = new List<CertCheckModel>();
            var signCertList = certList.Where(c => c.CertOptionUseType == CertUsableType.SignCert);
            foreach (var l in signCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = l.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaSignCert,
                    Status = CertStatus.Normal
                });
            }

            var encryptCertList = certList.Where(c => c.CertOptionUseType == CertUsableType.EncryptCert);
            foreach (var l in encryptCertList)
            {
                certCheckList.Add(new CertCheckModel()
                {
                    SerialNo = l.SerialNumber.ToUpperInvariant(),
                    CType = CertType.RsaEncryptCert,
                    Status = CertStatus.Normal
                });
            }

            // "sm2" is sent regardless of the account's own algorithm, since only SM2 certificates
            // are in the list.
            CertCheckResponse certCheckResult = CertService.CheckCertStatus(certCheckList, mailAccount, "sm2");
            // A null or empty response counts as success: it returns true, deletes nothing and
            // leaves both outputs false.
            if (certCheckResult == null || certCheckResult.CertList == null || certCheckResult.CertList.Count == 0)
            {
                return true;
            }

            //如果需要更新证书
            if (certCheckResult.HasNeedEncryptCertSM2)
            {
                // The encryption and signing groups are deferred queries over certList, which is
                // unchanged, so they delete exactly the certificates that were checked.
                foreach (var cert in encryptCertList)
                {
                    certBLL.Delete(cert.Id);
                }
            }
            if (certCheckResult.HasNeedSignCertSM2)
            {
                foreach (var cert in signCertList)
                {
                    certBLL.Delete(cert.Id);
                }
            }

            needSm2EncrytCert = certCheckResult.HasNeedEncryptCertSM2;
            needSm2SignCert = certCheckResult.HasNeedSignCertSM2;

            // Returns true only when neither SM2 flag is set. For example, if only
            // HasNeedSignCertSM2 is true, the signing certificates are deleted, needSm2SignCert is
            // true and the method returns false.
            return !certCheckResult.HasNeedEncryptCertSM2 && !certCheckResult.HasNeedSignCertSM2;

        }


        /// <summary>
        /// 最新的加密证书在服务器上已删除时，清除已删除加密证书的缓存
        /// </summary>
        private static void CheckLatestEncryptCert(string mailAccount, List<CertificateInfo> encryptCertList, List<CertCheckModel> certCheckModelList)
        {
            // Returns at once if either list is empty, so an account without RSA encryption
            // certificates is left untouched.
            if (encryptCertList.Count == 0)
            {
                return;
            }

            if (certCheckModelList.Count == 0) return;

            // A descending sort on AfterDate puts the certificate with the latest AfterDate at
            // index 0.
            encryptCertList = encryptCertList.OrderByDescending(o => o.AfterDate).ToList();
            CertificateInfo bigCertInfo = encryptCertList[0];
            // Both serials are upper-cased, so the match ignores case on either side.
            CertCheckModel model = certCheckModelList.FirstOrDefault(o => o.SerialNo.ToUpperInvariant() == bigCertInfo.SerialNumber.ToUpperInvariant());
            if (model == null)
            {
                return;
            }

            // The cleanup goes ahead only when the newest certificate is reported Deleted. A
            // Normal status, or no entry for it at all, stops here even if older ones are deleted.
            if (model.Status != CertStatus.Deleted)
            {
                return;
            }

            // Each certificate whose serial has a Deleted entry loses its cache entry. For
            // example, if newest A and older B are both reported Deleted, both are evicted, while
            // a B reported Normal keeps its entry.
            foreach (CertificateInfo encrypt in encryptCertList)
            {
                CertCheckModel deletedModel =
                    certCheckModelList.FirstOrDefault(o => o.SerialNo.ToUpperInvariant() == encrypt.SerialNumber.ToUpperInvariant() && o.Status == CertStatus.Deleted);
                if (deletedModel != null)
                {
                    CacheHelper.RemoveCertCache(encrypt);
                    continue;
                }
            }


        }

    }

    /// <summary>
    /// 检测获取证书状态结果
    /// </summary>
    public class DetectCertResult
    {
        /// <summary>
        /// 需要申请RSA签名证书
        /// </summary>
        public bool NeedRsaSignCert { get; set; }
        /// <summary>
        /// 需要申请RSA加密证书
        /// </summary>
        public bool NeedRsaEncryptCert { get; set; }
        /// <summary>
        /// 需要申请SM2加密证书
        /// </summary>
        public bool NeedSm2EncryptCert { get; set; }
        /// <summary>
        /// 需要申请SM2签名证书
        /// </summary>
        public bool NeedSm2SignCert { get; set; }
        /// <summary>
        /// 需要申请RSA私钥加密的私有证书
        /// </summary>
        public bool NeedPrivateRsaCert { get; set; }
        /// <summary>
        ///  需要申请SM2私钥加密的私有证书
        /// </summary>
        public bool NeedPrivateSm2Cert { get; set; }

        // 服务器V3证书V5化改造
        /// <summary>
        /// 是否需要采集设备特征码
        /// </summary>
        public bool HasNeedV5Captcha { get; set; }
        /// <summary>
        /// 需要申请V5证书
        /// </summary>
        public bool NeedV5Cert { get; set; }
    }
}
