/*
 * Installs server-issued and Sectigo certificates into local storage. Each public method first
 * gets PKCS#12 bytes: it either merges a private key with a chain built from the certificate
 * content, decodes base64url text and rebuilds its chain, or takes the bytes as given. It then
 * fills a CertificateInfo with the lowercased account and an AES-encrypted copy of those bytes. It
 * imports that record through CertificatePCL, using the SM2 path or the generic path. After a
 * successful import, ImportCertificateSuccess registers the record with ResolveCertificateHelper.
 * The encryption and KM installers use IsSetDefault to decide whether the new certificate replaces
 * the current default.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Rentetra.Helper;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.Certificate
{
    public class ServerCertInstaller
    {
        /// <summary>
        /// The installed signing certificate becomes SignOnly in use only when the account has no
        /// local default signing certificate for this algorithm and isUseV1 is set; otherwise it is
        /// NoUse. The method returns false only when the import fails.
        /// </summary>
        public static bool InstallSignCert(string mailAccount, string certContent, string pfxPassword, string privateKey, CertAlgType algType, CertStatusType statusType, bool hasSetProtectPassword, bool isUseV1)
        {
            // Looked up before the import, so it reflects the default that existed before this
            // call.
            var preInfo = BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultSignCert(mailAccount, algType);

            // The list starts with the certificate content itself, followed by the root and cross
            // certificates when they can be found.
            var chains = GetSignChains(certContent);

            // A fresh random password for each call, made by hashing a new GUID with SHA-256. Only
            // the generic import receives it, but ImportCertificateSuccess stores it in
            // SubjectNumber on both paths.
            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");

            var p12Raw = PKIHelper.MergePkcs12ForServer(privateKey, chains, mailAccount, pfxPassword);

            // PfxRaw holds the encrypted bytes only until ImportCertificateSuccess replaces it
            // with the plain p12Raw.
            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.ServerIssued,
                CertOptionUseType = CertUsableType.SignOnly,
                IsSetPassWord = hasSetProtectPassword,
                IsMatchMail = true,
                IsDelaultServerCert = true,
                CertUse = preInfo == null && isUseV1 ? CertUsableType.SignOnly : CertUsableType.NoUse,
                Status = statusType,
                AlgType = algType,
                PfxRaw = Dependencies.Crypto.GetInstance().AesEncrypt(p12Raw)
            };
            bool result = false;
            // certificateInfo is passed by ref, so the import can fill or replace it. The steps
            // below read Raw and SerialNumber from whatever it holds afterwards.
            if (algType == CertAlgType.SM)
            {
                result = CertificatePCL.ImportSM2CertForServer(p12Raw, pfxPassword, ref certificateInfo);
            }
            else
            {
                result = CertificatePCL.ImportCertificateForServer(p12Raw, keyPass, pfxPassword, ref certificateInfo);
            }
            if (!result)
            {
                return false;
            }
            // Any exception in these post-import steps is discarded, and the method still reports
            // true because the import itself succeeded.
            try
            {
                // Only RSA certificates are registered as the action user, with the public key
                // taken from the imported Raw bytes and the caller's private key.
                if (algType == CertAlgType.RSA)
                {
                    var mailAuthKey = InstallP12Helper.GetPublicKeyByByte(certificateInfo.Raw);
                    Branenor.Server.Common.ActionUser.SetUser(certificateInfo.CertAccount, certificateInfo.SerialNumber, mailAuthKey, privateKey);
                }

                ImportCertificateSuccess(certificateInfo, p12Raw, keyPass, pfxPassword);
                AddBranenorCertificate(certificateInfo);
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// certContent is base64url-encoded PKCS#12 data, not a certificate to merge with a key.
        /// The method returns the import result.
        /// </summary>
        public static bool InstallEncryptCert(string mailAccount, string certContent, string pfxPassword, CertAlgType algType, CertStatusType statusType,
            bool hasSetProtectPassword, bool isUseV1, bool isDefault, bool isSavePublicKey)
        {
            var preInfo = BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultEncryCert(mailAccount, algType);
            // Maps the URL-safe alphabet back to standard base64 and restores padding. For
            // example, a 22-character string (22 % 4 = 2) gets "==" to reach 24, and a
            // 23-character one gets "=". A remainder of 1 gets nothing, and
            // Convert.FromBase64String then throws a FormatException to the caller.
            certContent = certContent.Replace('_', '/').Replace('-', '+');
            switch (certContent.Length % 4)
            {
                case 2:
                    certContent += "==";
                    break;
                case 3:
                    certContent += "=";
                    break;
                default:
                    break;
            }
            var p12Raws = Convert.FromBase64String(certContent);
            // Replaces the bundled chain with one built locally. If that cannot be done, the
            // original bytes are kept.
            p12Raws = ReBuildPKCS12(p12Raws, pfxPassword, mailAccount);
            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
            // The CertUse set here is provisional; it is recomputed below once the default check
            // has run.
            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.ServerIssued,
                CertOptionUseType = CertUsableType.EncryptOnly,
                IsSetPassWord = hasSetProtectPassword,
                IsMatchMail = true,
                IsDelaultServerCert = true,
                CertUse = isDefault ? CertUsableType.EncryptOnly : CertUsableType.NoUse,
                Status = statusType,
                AlgType = algType,
                PfxRaw = Dependencies.Crypto.GetInstance().AesEncrypt(p12Raws),
                IsKM = false
            };

            //如果证书是当前账户下最新签发的证书, 则修改证书使用情况为默认使用证书
            var newCert = PKIHelper.GetKeyPairFromP12(p12Raws, pfxPassword);
            // If the key pair cannot be read, BeginDate keeps its initial value, which then takes
            // part in the IsSetDefault date comparison.
            if (newCert != null)
            {
                certificateInfo.BeginDate = newCert.Certificate.NotBefore.ToLocalTime();
            }
            // IsSetDefault can only turn a requested default into a non-default, never the other
            // way round.
            if (isDefault)
            {
                isDefault = IsSetDefault(preInfo, certificateInfo);
            }
            certificateInfo.CertUse = isDefault ? CertUsableType.EncryptOnly : CertUsableType.NoUse;

            bool result = false;
            if (algType == CertAlgType.SM)
            {
                result = CertificatePCL.ImportSM2CertForServer(p12Raws, pfxPassword, ref certificateInfo);
            }
            else
            {
                result = CertificatePCL.ImportCertificateForServer(p12Raws, keyPass, pfxPassword, ref certificateInfo);
            }

            // Runs whether or not the import succeeded. A null newCert throws here, and the
            // exception is discarded.
            if (isSavePublicKey)
            {
                try
                {
                    var x509cert = new X509CertificateParser().ReadCertificate(newCert.Certificate.GetEncoded());
                    MailCertHelper.SaveCertEncryptFromInstall(x509cert, System.DateTime.Now, mailAccount, false);
                }
                catch
                {
                }
            }

            try
            {
                // CertAccount was lowercased and == is an ordinal comparison, so this branch runs
                // only when the current default account's MailAccount is also lowercase. Other
                // accounts are imported but not registered with ResolveCertificateHelper.
                if (result && certificateInfo.CertAccount == Rentetra.Comm.CurrentApp.DefaultAccountModel.MailAccount)
                {
                    ImportCertificateSuccess(certificateInfo, p12Raws, keyPass, pfxPassword);
                    AddBranenorCertificate(certificateInfo);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the populated record, or null when the import fails. Failures after the import
        /// are discarded, and the record is still returned.
        /// </summary>
        public static CertificateInfo InstallIdentityCert(string mailAccount, string certContent, string pfxPassword, string privateKey, int level, CertAlgType algType)
        {
            var chains = GetSignChains(certContent);
            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
            var p12Raw = PKIHelper.MergePkcs12ForServer(privateKey, chains, mailAccount, pfxPassword);

            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.ServerIssued,
                IsMatchMail = true,
                CertOptionUseType = CertUsableType.SignOnly,
                CertLevel = level,
                AlgType = algType,
                Status = CertStatusType.Normal,
                PfxRaw = Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt(p12Raw)
            };
            bool result = false;
            if (algType == CertAlgType.SM)
            {
                result = CertificatePCL.ImportSM2CertForServer(p12Raw, pfxPassword, ref certificateInfo);
            }
            else
            {
                result = CertificatePCL.ImportCertificateForServer(p12Raw, keyPass, pfxPassword, ref certificateInfo);
            }
            if (!result)
            {
                return null;
            }
            try
            {
                ImportCertificateSuccess(certificateInfo, p12Raw, keyPass, pfxPassword);
                AddBranenorCertificate(certificateInfo);
            }
            catch
            {
            }

            return certificateInfo;
        }

        /// <summary>
        /// The old defaults are always looked up as RSA, and the import always takes the generic
        /// path, whatever algType is. The record is both signing and encryption, and its source is
        /// Sectigo.
        /// </summary>
        public static bool InstallSectigoCert(string mailAccount, string certContent, string pfxPassword, CertAlgType algType, CertStatusType statusType,
          bool hasSetProtectPassword, bool isDefault)
        {
            var certBll = BusinessFactory.GetInstance<CertificateBLL>();
            var oldDefaultEncryptCert = certBll.GetLocalDefaultEncryCert(mailAccount, CertAlgType.RSA);
            var oldDefaultSignCert = certBll.GetLocalDefaultSignCert(mailAccount, CertAlgType.RSA);

            certContent = certContent.Replace('_', '/').Replace('-', '+');
            switch (certContent.Length % 4)
            {
                case 2:
                    certContent += "==";
                    break;
                case 3:
                    certContent += "=";
                    break;
                default:
                    break;
            }
            var p12Raws = Convert.FromBase64String(certContent);

             p12Raws = ReBuildPKCS12(p12Raws, pfxPassword, mailAccount);


            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.Sectigo,
                CertOptionUseType = CertUsableType.SignAndCryption,
                IsSetPassWord = hasSetProtectPassword,
                IsMatchMail = true,
                IsDelaultServerCert = false,
                CertUse = CertUsableType.SignAndCryption,
                Status = statusType,
                AlgType = algType,
                PfxRaw = Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt(p12Raws),
                IsKM = false
            };
           
            bool result = CertificatePCL.ImportCertificateForServer(p12Raws, keyPass, pfxPassword, ref certificateInfo);
            if (!result)
            {
                return false;
            }
            // When the new certificate becomes the default, any previous default encryption or
            // signing certificate with a different serial number is set to NoUse. Reinstalling the
            // same certificate leaves the old record as it is.
            if (isDefault)
            {
                if(oldDefaultEncryptCert!=null && oldDefaultEncryptCert.SerialNumber != certificateInfo.SerialNumber)
                {
                    oldDefaultEncryptCert.CertUse = CertUsableType.NoUse;
                    certBll.Update(oldDefaultEncryptCert,false);
                }
                if (oldDefaultSignCert != null && oldDefaultSignCert.SerialNumber != certificateInfo.SerialNumber)
                {
                    oldDefaultSignCert.CertUse = CertUsableType.NoUse;
                    certBll.Update(oldDefaultSignCert,false);
                }
            }
            // Unlike the other installers, these steps are outside any try block, so a failure to
            // read the key pair or to save the public key throws to the caller after the import
            // has already happened.
            var cert = PKIHelper.GetKeyPairFromP12(p12Raws, pfxPassword);
            var x509cert = new X509CertificateParser().ReadCertificate(cert.Certificate.GetEncoded());
            MailCertHelper.SaveCertEncryptFromInstall(x509cert, System.DateTime.Now, mailAccount, false);
            // Sets the same SubjectName and PfxRaw values that ImportCertificateSuccess would set,
            // so the unconditional AddBranenorCertificate sees them even when the account check
            // below fails.
            certificateInfo.SubjectName = pfxPassword;
            certificateInfo.PfxRaw = p12Raws;
            AddBranenorCertificate(certificateInfo);
            try
            {

                if (result && certificateInfo.CertAccount == Rentetra.Comm.CurrentApp.DefaultAccountModel.MailAccount)
                {
                    ImportCertificateSuccess(certificateInfo, p12Raws, keyPass, pfxPassword);
                    AddBranenorCertificate(certificateInfo);
                }
            }
            catch
            {
            }

            return result;
        }


        /// <summary>
        /// Builds the KM variant: the bytes come from MergePkcs12ForKMServer, the record has IsKM
        /// set, and the public key is saved with the flag true instead of false.
        /// </summary>
        public static bool InstallPrivateKMCert(string mailAccount, string certContent, string pfxPassword, string privateKey, CertAlgType algType, bool isDefault, CertStatusType statusType)
        {
            var preInfo = BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultEncryCert(mailAccount, algType);
            var chains = GetSignChains(certContent);
            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
            var p12Raw = PKIHelper.MergePkcs12ForKMServer(privateKey, chains, mailAccount, pfxPassword);
            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.ServerIssued,
                CertOptionUseType = CertUsableType.EncryptOnly,
                IsMatchMail = true,
                IsDelaultServerCert = true,
                Status = statusType,
                AlgType = algType,
                PfxRaw = Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt(p12Raw),
                IsKM = true
            };

            //如果证书是当前账户下最新签发的证书, 则修改证书使用情况为默认使用证书
            var newCert = PKIHelper.GetKeyPairFromP12(p12Raw, pfxPassword);
            if (newCert != null)
            {
                certificateInfo.BeginDate = newCert.Certificate.NotBefore.ToLocalTime();
            }
            if (isDefault)
            {
                isDefault = IsSetDefault(preInfo, certificateInfo);
            }
            certificateInfo.CertUse = isDefault ? CertUsableType.EncryptOnly : CertUsableType.NoUse;
            var result = false;
            if (algType == CertAlgType.SM)
            {
                result = CertificatePCL.ImportSM2CertForServer(p12Raw, pfxPassword, ref certificateInfo);
            }
            else
            {
                result = CertificatePCL.ImportCertificateForServer(p12Raw, keyPass, pfxPassword, ref certificateInfo);
            }
            if (!result)
            {
                return false;
            }
            try
            {
                // newCert is used without a null check. A null value throws here, is discarded by
                // the catch, and the method still returns true.
                var x509cert = new X509CertificateParser().ReadCertificate(newCert.Certificate.GetEncoded());
                MailCertHelper.SaveCertEncryptFromInstall(x509cert, System.DateTime.Now, mailAccount, true);

                ImportCertificateSuccess(certificateInfo, p12Raw, keyPass, pfxPassword);
                AddBranenorCertificate(certificateInfo);
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Takes ready PKCS#12 bytes, so there is no base64 decoding and no chain rebuild, and
        /// PfxRaw is stored unencrypted from the start. Both imports get an extra true argument.
        /// Unlike the other installers, a failure after the import is logged and reported as false.
        /// </summary>
        public static bool InstallPrivateKMCertNew(string mailAccount, byte[] certBytes, string pfxPassword, CertAlgType algType, bool isDefault, CertStatusType statusType)
        {
            var preInfo = BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultEncryCert(mailAccount, algType);
            var keyPass = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
            var certificateInfo = new CertificateInfo()
            {
                CertAccount = mailAccount.ToLowerInvariant(),
                CertSoucreType = Rentetra.SDK.Enum.CertSourceType.ServerIssued,
                CertOptionUseType = CertUsableType.EncryptOnly,
                IsMatchMail = true,
                IsDelaultServerCert = true,
                Status = statusType,
                AlgType = algType,
                PfxRaw = certBytes,
                IsKM = true
            };

            //如果证书是当前账户下最新签发的证书, 则修改证书使用情况为默认使用证书
            var newCert = PKIHelper.GetKeyPairFromP12(certBytes, pfxPassword);
            if (newCert != null)
            {
                certificateInfo.BeginDate = newCert.Certificate.NotBefore.ToLocalTime();
            }
            if (isDefault)
            {
                isDefault = IsSetDefault(preInfo, certificateInfo);
            }
            certificateInfo.CertUse = isDefault ? CertUsableType.EncryptOnly : CertUsableType.NoUse;
            var result = false;
            if (algType == CertAlgType.SM)
            {
                result = CertificatePCL.ImportSM2CertForServer(certBytes, pfxPassword, ref certificateInfo, true);
            }
            else
            {
                result = CertificatePCL.ImportCertificateForServer(certBytes, keyPass, pfxPassword, ref certificateInfo, true);
            }
            if (!result)
            {
                return false;
            }
            try
            {
                var x509cert = new X509CertificateParser().ReadCertificate(newCert.Certificate.GetEncoded());
                MailCertHelper.SaveCertEncryptFromInstall(x509cert, System.DateTime.Now, mailAccount, true);

                ImportCertificateSuccess(certificateInfo, certBytes, keyPass, pfxPassword);
                AddBranenorCertificate(certificateInfo);
            }
            catch (Exception ex)
            {
                Rentetra.Helper.LogHelper.AddDebugLog(ex.ToString());
                return false;
            }



            return true;
        }

        /// <summary>
        /// Returns the leaf first, then root, then cross. Entries that ValidationHelper leaves
        /// empty are skipped, and when it returns false the list holds only the leaf.
        /// </summary>
        private static List<string> GetSignChains(string certContent)
        {
            var rootCert = string.Empty;
            var crossCert = string.Empty;
            var chains = new List<string>() { certContent };
            if (new ValidationHelper().GetCertificateChains(certContent, ref rootCert, ref crossCert))
            {
                if (!string.IsNullOrEmpty(rootCert))
                    chains.Add(rootCert);
                if (!string.IsNullOrEmpty(crossCert))
                    chains.Add(crossCert);
            }
            return chains;
        }

        /// <summary>
        /// Orders entries as leaf, issuer, cross, root, which differs from GetSignChains. Each link
        /// that CertificateBuider leaves null is omitted, and the others are parsed from their
        /// encoded bytes.
        /// </summary>
        private static List<X509CertificateEntry> GetChains(X509Certificate cert)
        {
            var parser = new X509CertificateParser();
            var certs = new List<X509Certificate>();
            var chains = CertificateBuider.Buider(cert, false);
            certs.Add(cert);
            if (chains.Issuer != null)
                certs.Add(parser.ReadCertificate(chains.Issuer));
            if (chains.Cross != null)
                certs.Add(parser.ReadCertificate(chains.Cross));
            if (chains.Root != null)
                certs.Add(parser.ReadCertificate(chains.Root));

            return certs.Select(p => new X509CertificateEntry(p)).ToList();
        }

        /// <summary>
        /// Returns the original bytes whenever rebuilding is not possible: when the key pair cannot
        /// be extracted, when the merge returns null, or on any exception. An empty certificate
        /// list throws on certs[0] and falls into the catch.
        /// </summary>
        private static byte[] ReBuildPKCS12(byte[] old, string pwd, string mailAccount)
        {
            try
            {
                AsymmetricKeyParameter key = null;
                List<X509CertificateEntry> certs = null;
                if (!PKIHelper.GetKeyPairFromP12(old, pwd, out key, out certs))
                {
                    return old;
                }

                // Treats the first entry as the end-entity certificate the new chain is built
                // from.
                var chain = GetChains(certs[0].Certificate);


                var p12 = PKIHelper.MergePkcs12(key, chain.ToArray(), pwd, mailAccount);
                if (p12 == null)
                {
                    return old;
                }
                return p12;
            }
            catch
            {
                return old;
            }
        }

        /// <summary>
        /// SubjectNumber receives the random key store password, and SubjectName receives keyPass,
        /// which every caller fills with the pfx password. These fields therefore hold passwords,
        /// not subject data. No caller passes false for isAddResolveCertificate.
        /// </summary>
        private static void ImportCertificateSuccess(CertificateInfo certificateInfo, byte[] certBytes, string keyStorePass, string keyPass, bool isAddResolveCertificate = true)
        {
            certificateInfo.SubjectNumber = keyStorePass;
            certificateInfo.SubjectName = keyPass;
            certificateInfo.PfxRaw = certBytes;
            if (isAddResolveCertificate)
            {
                ResolveCertificateHelper.Instance.AddResolveCertificate(certificateInfo.CertAccount, certificateInfo);
            }

        }

        private static void AddBranenorCertificate(CertificateInfo ci)
        {
        }

        /// <summary>
        /// Decides whether a new certificate replaces the current default. With no current default,
        /// it does. A default whose source is not ServerIssued, such as a Sectigo one, is never
        /// replaced. A KM default is replaced only by a newer KM certificate. A non-KM default is
        /// always replaced by a KM one, and otherwise by any certificate with a later BeginDate.
        /// For example, with two non-KM certificates, one that begins on day 12 replaces one from
        /// day 10, while equal dates keep the old default.
        /// </summary>
        private static bool IsSetDefault(CertificateInfo currentOld, CertificateInfo newInfo)
        {
            if (currentOld == null)
            {
                return true;
            }

            if (currentOld.CertSoucreType != Rentetra.SDK.Enum.CertSourceType.ServerIssued)
            {
                return false;
            }

            if (currentOld.IsKM)
            {
                return newInfo.IsKM && newInfo.BeginDate > currentOld.BeginDate;
            }
            if (newInfo.IsKM)
            {
                return true;
            }

            return newInfo.BeginDate > currentOld.BeginDate;
        }
    }
}
