/*
 * Keeps one process-wide CustomTemporarySecureMimeContext holding S/MIME certificates and private
 * keys imported from PFX data. ResolveCertificateHelper is a lazily created singleton. Its
 * InitResolveCertificate and AddResolveCertificate import into that one shared context whatever
 * mailAccount is passed. When a direct import fails, they retry with PFX bytes rebuilt from the
 * stored certificate record. CustomTemporarySecureMimeContext hands each PFX to the MimeKit base
 * store and also records its key entries in its own list and dictionary. GetPrivateKey searches
 * those, and Remove clears them. It separately keeps a per-account list of serial numbers.
 */
using MimeKit.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Dependencies;
using System.Threading;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.Helper
{
    public class ResolveCertificateHelper
    {
        private static readonly object SynObject = new object();

        /// <summary>
        /// Static, so every instance shares it. It is created by the constructor, or again by
        /// AddSecureMimeContextToDictionary if null.
        /// </summary>
        private static CustomTemporarySecureMimeContext _secureMimeContext;
        private static ResolveCertificateHelper _instance;
        public static ResolveCertificateHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SynObject)
                    {
                        _instance = new ResolveCertificateHelper();
                    }
                }

                return _instance;
            }
        }

        private ResolveCertificateHelper()
        {
            _secureMimeContext = new CustomTemporarySecureMimeContext();
        }

        /// <summary>
        /// Imports each certificate in list order. A certificate that fails both import routes is
        /// skipped without any report.
        /// </summary>
        public void InitResolveCertificate(string mailAccount, List<CertificateInfo> certList)
        {
            var temporarySecureMimeContext = AddSecureMimeContextToDictionary(mailAccount);
            foreach (var item in certList)
            {
                ImportResolveCertificate(temporarySecureMimeContext, item);
            }
        }

        public bool AddResolveCertificate(string mailAccount, CertificateInfo cerInfo)
        {
            var temporarySecureMimeContext = AddSecureMimeContextToDictionary(mailAccount);
            if (!ImportResolveCertificate(temporarySecureMimeContext, cerInfo))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the same shared context for every account, creating it if null and registering
        /// the context type with MimeKit on each call.
        /// </summary>
        private CustomTemporarySecureMimeContext AddSecureMimeContextToDictionary(string mailAccount)
        {
            if (_secureMimeContext == null)
            {
                _secureMimeContext = new CustomTemporarySecureMimeContext();
            }
            CryptographyContext.Register(typeof(CustomTemporarySecureMimeContext));

            return _secureMimeContext;
        }

        private bool ImportResolveCertificate(CustomTemporarySecureMimeContext temporarySecureMimeContext, CertificateInfo cerInfo)
        {
            try
            {
                // The certificate's SubjectName is used as the PFX password.
                temporarySecureMimeContext.Import(new MemoryStream(cerInfo.PfxRaw), cerInfo.SubjectName);
            }
            catch (Exception)
            {
                // Any failure of the direct import falls back to rebuilding the PFX bytes.
                return TryToImportResolveCertificate(temporarySecureMimeContext, cerInfo);
            }

            return true;
        }

        /// <summary>
        /// Looks the certificate up by account and serial number and regenerates its PFX bytes
        /// through CertificatePCL, which may change subjectName through ref. It imports those bytes
        /// with that name as password. A missing record or any exception gives false.
        /// </summary>
        private bool TryToImportResolveCertificate(CustomTemporarySecureMimeContext temporarySecureMimeContext, CertificateInfo cerInfo)
        {
            try
            {
                var cerInfoInDb = BusinessFactory.GetInstance<CertificateBLL>().GetBySerialNum(cerInfo.CertAccount, cerInfo.SerialNumber);

                var subjectName = cerInfoInDb.SubjectName;
                cerInfoInDb.PfxRaw = CertificatePCL.GetPfxCertBytes(cerInfoInDb.CertAccount, cerInfoInDb.SerialNumber, cerInfoInDb.SubjectNumber, ref subjectName);

                temporarySecureMimeContext.Import(new MemoryStream(cerInfoInDb.PfxRaw), subjectName);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// When no shared context exists, this returns a fresh empty one without storing it, so
        /// anything imported into it is not kept.
        /// </summary>
        public CustomTemporarySecureMimeContext GetSecureMimeContext(string mailAccount)
        {
            if (_secureMimeContext == null)
            {
                return new CustomTemporarySecureMimeContext();
            }

            return _secureMimeContext;
        }

        /// <summary>
        /// Only clears the entries tracked by CustomTemporarySecureMimeContext.Remove. An empty
        /// SubjectName skips removal, and any exception is swallowed.
        /// </summary>
        public void Remove(CertificateInfo info)
        {
            try
            {
                if (!string.IsNullOrEmpty(info.SubjectName))
                {
                    _secureMimeContext.Remove(new MemoryStream(info.PfxRaw), info.SubjectName);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class CustomTemporarySecureMimeContext : TemporarySecureMimeContext
    {
        /// <summary>
        /// Maps mail account to serial numbers. Import and Remove never touch it.
        /// </summary>
        private Dictionary<string, List<string>> CerSerialnumberList = new Dictionary<string, List<string>>();

        public bool IsCerExist(string mailAccount, string serialnumber)
        {
            return CerSerialnumberList.Keys.Contains(mailAccount) && CerSerialnumberList[mailAccount].Contains(serialnumber);
        }

        /// <summary>
        /// Appends without a duplicate check, so a serial can be listed twice.
        /// RemoveByMailAccountAndSerialNumber then drops only its first occurrence.
        /// </summary>
        public void Add(string mailAccount, string serialnumber)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList[mailAccount].Add(serialnumber);
            }
            else
            {
                List<string> serialNumberList = new List<string>() { serialnumber };
                CerSerialnumberList.Add(mailAccount, serialNumberList);
            }
        }

        public void RemoveByMailAccount(string mailAccount)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList.Remove(mailAccount);
            }
        }

        public void RemoveByMailAccountAndSerialNumber(string mailAccount, string serialNumber)
        {
            if (IsCerExist(mailAccount, serialNumber))
            {
                CerSerialnumberList[mailAccount].Remove(serialNumber);
            }
        }

        /// <summary>
        /// Unlike RemoveByMailAccount, this keeps the account key with an empty list, so IsCerExist
        /// returns false while Keys still holds the account.
        /// </summary>
        public void ClearByMailAccount(string mailAccount)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList[mailAccount].Clear();
            }
        }

        /// <summary>
        /// 导入的PFX中的证书及其私钥；Remove 可再移除，解密只用其中的私钥
        /// </summary>
        private readonly List<X509Certificate> importedCertificates = new List<X509Certificate>();
        /// <summary>
        /// Keyed by certificate, so re-importing a certificate that compares equal overwrites its
        /// key instead of adding another.
        /// </summary>
        private readonly Dictionary<X509Certificate, AsymmetricKeyParameter> importedKeys = new Dictionary<X509Certificate, AsymmetricKeyParameter>();

        public override void Import(Stream stream, string password, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The input is read twice, by the base import and by LoadPkcs12, so it is copied to
            // memory and rewound before each read.
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            buffer.Position = 0;
            base.Import(buffer, password, cancellationToken);
            buffer.Position = 0;
            var store = PKIHelper.LoadPkcs12(buffer, password);
            // This lock also guards importedKeys, keeping both collections in step.
            lock (importedCertificates)
            {
                // Only aliases carrying a private key are recorded here. Certificate-only entries
                // exist in the base store alone.
                foreach (var alias in store.Aliases.Where(a => store.IsKeyEntry(a)))
                {
                    var certificate = store.GetCertificate(alias).Certificate;
                    if (!importedCertificates.Contains(certificate))
                    {
                        importedCertificates.Add(certificate);
                    }
                    // Assigned on every pass, so a later import replaces the key stored for an
                    // equal certificate.
                    importedKeys[certificate] = store.GetKey(alias).Key;
                }
            }
        }

        /// <summary>
        /// 移除此PFX中的证书与私钥
        /// </summary>
        public void Remove(Stream stream, string password)
        {
            // The stream must hold a PFX the given password opens. Certificates that were never
            // imported are ignored by both Remove calls.
            var store = PKIHelper.LoadPkcs12(stream, password);
            lock (importedCertificates)
            {
                foreach (var alias in store.Aliases.Where(a => store.IsKeyEntry(a)))
                {
                    var certificate = store.GetCertificate(alias).Certificate;
                    importedCertificates.Remove(certificate);
                    importedKeys.Remove(certificate);
                }
            }
        }

        /// <summary>
        /// 已导入(可用于解密)的证书
        /// </summary>
        public List<X509Certificate> GetEncryptCertificates()
        {
            lock (importedCertificates)
            {
                // Returns a copy, so callers can iterate while other threads import or remove.
                return importedCertificates.ToList();
            }
        }

        protected override AsymmetricKeyParameter GetPrivateKey(ISelector<X509Certificate> selector)
        {
            lock (importedCertificates)
            {
                // The first imported certificate, in import order, that the selector matches
                // decides the key. No match gives null.
                var certificate = importedCertificates.FirstOrDefault(c => selector.Match(c));
                return certificate != null ? importedKeys[certificate] : null;
            }
        }
    }
}
