/*
 * Builds the MimeKit CMS signer and recipient list for an outgoing mail from certificate
 * properties the caller sets beforehand. Both methods choose the signing certificate the same way
 * and hand it to the getSigner delegate, which builds the signer. AdaptSignAndEncrypt then turns
 * every certificate that has raw bytes into a recipient with one chosen algorithm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using MimeKit;
using MimeKit.Cryptography;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 为发送的邮件选定签名证书和加密接收者：签名用国密(SM2)签名证书，没有时用默认RSA签名证书；
    /// 加密给接收人证书列表与发件人自己的加密证书
    /// </summary>
    public class SM2EmailAdapter
    {
        /// <summary>
        /// 由签名证书信息得到签名者(含其证书链)
        /// </summary>
        public delegate CmsSigner GetSignerWithV5(CertificateInfo signCertificateInfo);

        public SecurityType currentType { get; set; }

        public CertificateInfo SignCerInfo { get; set; }

        public CertPublicKeyInfo EncryptCertInfo { get; set; }

        public CertificateInfo DefaultRSASignCertificateInfo { get; set; }

        public CertPublicKeyInfo DefaultRSAEncryptCertificateInfo { get; set; }

        public List<CertPublicKeyInfo> CerList { get; set; }

        public EncryptionAlgorithmType EncryptionAlgorithmType { get; set; }

        /// <summary>
        /// 是否加时间戳：时间戳服务不可得，签名不带时间戳
        /// </summary>
        public bool IsAddTimeStamp { get; set; }

        public MimeMessage Message { get; set; }

        public Dictionary<string, string> allRecievers { get; set; }

        public GetSignerWithV5 getSigner { get; set; }

        public void AdaptSign(ref CmsSigner signer)
        {
            var signCertificateInfo = SignCerInfo ?? DefaultRSASignCertificateInfo;
            if (signCertificateInfo == null)
            {
                // Throws before getSigner is called when neither certificate is set; getSigner
                // itself must also be assigned.
                throw new InvalidOperationException("no signing certificate");
            }
            signer = getSigner(signCertificateInfo);
        }

        public void AdaptSignAndEncrypt(ref CmsSigner signer, ref CmsRecipientCollection recipients)
        {
            AdaptSign(ref signer);
            EncryptionAlgorithm algorithm;
            // The algorithm is matched by the enum value's text, so an EncryptionAlgorithmType
            // value named like an EncryptionAlgorithm member carries over; text that does not
            // parse falls back to AES-256.
            if (!Enum.TryParse(EncryptionAlgorithmType.ToString(), out algorithm))
            {
                algorithm = EncryptionAlgorithm.Aes256;
            }
            recipients = new CmsRecipientCollection();
            // Works on a copy, so adding the sender's certificate never changes CerList itself; a
            // null CerList counts as empty.
            var certificates = (CerList ?? new List<CertPublicKeyInfo>()).ToList();
            var self = EncryptCertInfo ?? DefaultRSAEncryptCertificateInfo;
            // The sender's own encryption certificate, SM2 first and otherwise the default RSA
            // one, is added unless an entry with identical raw bytes is already listed.
            if (self != null && !certificates.Any(c => c.Raw != null && c.Raw.SequenceEqual(self.Raw)))
            {
                certificates.Add(self);
            }
            foreach (var certificate in certificates.Where(c => c.Raw != null))
            {
                // Entries without raw bytes are skipped. Each recipient is identified by issuer
                // and serial number and is limited to the one chosen algorithm.
                recipients.Add(new CmsRecipient(new MemoryStream(certificate.Raw), SubjectIdentifierType.IssuerAndSerialNumber)
                {
                    EncryptionAlgorithms = new[] { algorithm }
                });
            }
        }
    }
}
