/*
 * Every import entry point funnels into Import, and every read or check funnels into Export, so
 * both passwords travel unchanged from caller to table. Import opens the PKCS#12 with the key
 * password, re-wraps key and chain, fills the CertificateInfo and adds or updates the row by
 * account and serial. Export finds the row by account and serial, opens the stored copy with
 * whichever stored password works, and re-wraps it for the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CertificatePCLPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICertificatePCL of this machine: the certificate store is the certificate table. An imported PKCS#12 is kept
    /// in the row (PfxRaw) protected by its key store password (SubjectNumber), or by its key password (SubjectName)
    /// when it has none, and handed out again protected by the key password the caller asks with.
    /// Certificate files to import are the .pfx/.p12 files under the data folder's "documents".
    /// </summary>
    public class CertificatePCLPlatform : ICertificatePCL
    {
        /// <summary>
        /// The self-signed, plain and server imports differ only in whether IsKM is set first; all
        /// of them pass their passwords straight to Import.
        /// </summary>
        public bool ImportSelfSignedCertificate(byte[] rawData, string keyStorePassWord, string keyPasswordref, ref CertificateInfo certificateInfo)
        {
            return Import(rawData, keyStorePassWord, keyPasswordref, certificateInfo);
        }

        public bool ImportSm2Certificate(byte[] rawData, string pfxPassword, ref CertificateInfo certInfo, bool isKm = false)
        {
            // The flag is set before Import so it is saved with the row. With no key store
            // password, the stored copy is protected by pfxPassword.
            certInfo.IsKM = isKm;
            return Import(rawData, null, pfxPassword, certInfo);
        }

        public bool ImportCertificate(byte[] rawData, string keyStorePassWord, string keyPassWord, string newpPwd, ref CertificateInfo certificateInfo)
        {
            return Import(rawData, keyStorePassWord, keyPassWord, certificateInfo);
        }

        public bool ImportCertificateForServer(byte[] rawData, string keyStorePassWord, string keyPassWord, ref CertificateInfo certificateInfo, bool isKm = false)
        {
            certificateInfo.IsKM = isKm;
            return Import(rawData, keyStorePassWord, keyPassWord, certificateInfo);
        }

        public byte[] GetPfxCertBytes(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord)
        {
            // The same key password opens and re-protects the file, so the returned PFX carries
            // the password the caller passed, and the ref value is left unchanged.
            return Export(mailAccount, serialNumber, keyStorePassWord, keyPassWord, keyPassWord);
        }

        public byte[] GetPfxCertBytesForExport(string mailAccount, string serialNumber, string keyStorePassWord, string oldPwd, string newPwd)
        {
            // This is the export that changes the password: the file is opened with the key store
            // password or oldPwd and returned under newPwd.
            return Export(mailAccount, serialNumber, keyStorePassWord, oldPwd, newPwd);
        }

        public byte[] GetCertificateByEcc(string mailAccount, string serialNumber, string keyStorePassWord, ref string keyPassWord)
        {
            return Export(mailAccount, serialNumber, keyStorePassWord, keyPassWord, keyPassWord);
        }

        public bool CheckCertificate(string mailAccount, string serialNumber, string keyStorePassWord)
        {
            // A certificate counts as present only if its row holds a stored PFX that the key
            // store password opens.
            return Export(mailAccount, serialNumber, keyStorePassWord, keyStorePassWord, keyStorePassWord) != null;
        }

        public List<AttachmentModel> GetLocalCertificates()
        {
            // A missing folder gives an empty list. Otherwise all subfolders are searched, and
            // .pfx and .p12 extensions are matched case-insensitively.
            var folder = Path.Combine(HostSettings.DataFolder, "documents");
            if (!Directory.Exists(folder))
            {
                return new List<AttachmentModel>();
            }
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".p12", StringComparison.OrdinalIgnoreCase))
                .Select(f => new FileInfo(f))
                .Select(f => new AttachmentModel
                {
                    AbsolutePath = f.FullName,
                    RootOrOriginalPath = f.FullName,
                    AttachmentName = f.Name,
                    AttachmentExtension = f.Extension,
                    Size = f.Length,
                    LastModifyDate = f.LastWriteTime
                }).ToList();
        }

        public string GetCertificateDetails(byte[] bytes, string passWord)
        {
            // When no certificate comes back for these bytes and password, the details are empty
            // text.
            var certificate = PKIHelper.GetKeyPairFromP12(bytes, passWord)?.Certificate;
            if (certificate == null)
            {
                return string.Empty;
            }
            // Four lines: subject, issuer, serial in hex, and validity in local time.
            return string.Join(Environment.NewLine, certificate.SubjectDN.ToString(), certificate.IssuerDN.ToString(),
                SerialOf(certificate), certificate.NotBefore.ToLocalTime() + " - " + certificate.NotAfter.ToLocalTime());
        }

        public bool DeleteCertificate(int id, string serialNumber, ref string errorMessage)
        {
            if (BusinessFactory.GetInstance<CertificateBLL>().Delete(id))
            {
                return true;
            }
            // The id selects the row to delete; the serial number only appears in the message.
            errorMessage = "certificate " + serialNumber + " was not deleted";
            return false;
        }

        private static string SerialOf(X509Certificate certificate)
        {
            // The serial is the BigInteger's signed byte array in uppercase hex, the form stored
            // as SerialNumber. For example, serial 255 gives "00FF" because of the sign byte.
            return Hex.ToHexString(certificate.SerialNumber.ToByteArray()).ToUpperInvariant();
        }

        /// <summary>
        /// Reads the PKCS#12 with its key password, fills the certificate's fields and keeps it in the table.
        /// </summary>
        private static bool Import(byte[] rawData, string keyStorePassWord, string keyPassWord, CertificateInfo info)
        {
            AsymmetricKeyParameter key;
            List<X509CertificateEntry> chain;
            // If the key password cannot open the file, the method returns false and leaves the
            // table untouched.
            if (!PKIHelper.GetKeyPairFromP12(rawData, keyPassWord, out key, out chain))
            {
                return false;
            }
            // The first chain entry is the certificate whose fields fill the row.
            var certificate = chain[0].Certificate;
            // The stored copy is protected by the key store password when one is given, else by
            // the key password.
            var stored = PKIHelper.MergePkcs12(key, chain.ToArray(), string.IsNullOrEmpty(keyStorePassWord) ? keyPassWord : keyStorePassWord, info.CertAccount);
            if (stored == null)
            {
                return false;
            }
            info.Raw = certificate.GetEncoded();
            info.SerialNumber = SerialOf(certificate);
            info.Issuer = certificate.IssuerDN.ToString();
            info.Holder = certificate.SubjectDN.ToString();
            info.BeginDate = certificate.NotBefore.ToLocalTime();
            info.AfterDate = certificate.NotAfter.ToLocalTime();
            info.InstallDate = DateTime.Now;
            // SM2 is checked first; otherwise an RSA key gives RSA and any other key type is
            // recorded as ECC.
            info.AlgType = CertificateUtil.IsSM2(certificate) ? CertAlgType.SM2 : key is Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters ? CertAlgType.RSA : CertAlgType.ECC;
            // SubjectNumber keeps the key store password (empty when none) and SubjectName keeps
            // the key password, the pair Export later tries.
            info.SubjectNumber = keyStorePassWord ?? string.Empty;
            info.SubjectName = keyPassWord;
            info.PfxRaw = stored;
            var bll = BusinessFactory.GetInstance<CertificateBLL>();
            // Re-importing the same account and serial updates the existing row under its Id
            // rather than adding a second one.
            var existing = bll.GetBySerialNum(info.CertAccount, info.SerialNumber);
            if (existing != null)
            {
                info.Id = existing.Id;
                return bll.Update(info);
            }
            return bll.Add(info);
        }

        /// <summary>
        /// The stored PKCS#12, opened with the key store password (or the old key password) and protected by newPassword.
        /// </summary>
        private static byte[] Export(string mailAccount, string serialNumber, string keyStorePassWord, string oldPassword, string newPassword)
        {
            // The account is lowercased and the serial uppercased before the lookup, the serial
            // matching the form SerialOf stores.
            var row = BusinessFactory.GetInstance<CertificateBLL>().GetBySerialNum(mailAccount?.ToLowerInvariant(), serialNumber?.ToUpperInvariant());
            if (row?.PfxRaw == null)
            {
                return null;
            }
            AsymmetricKeyParameter key;
            List<X509CertificateEntry> chain;
            // The key store password is tried first, then the old password, with nulls turned into
            // empty strings. A row imported without a key store password was protected by its key
            // password, so it opens on the second try.
            if (!PKIHelper.GetKeyPairFromP12(row.PfxRaw, keyStorePassWord ?? string.Empty, out key, out chain)
                && !PKIHelper.GetKeyPairFromP12(row.PfxRaw, oldPassword ?? string.Empty, out key, out chain))
            {
                return null;
            }
            // The key and chain are re-wrapped under newPassword; null is returned only when no
            // row, no stored copy, or neither password opens it.
            return PKIHelper.MergePkcs12(key, chain.ToArray(), newPassword ?? string.Empty, mailAccount);
        }
    }
}
