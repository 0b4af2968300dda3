/*
 * Reads extra facts from MimeKit's S/MIME objects through the BouncyCastle CMS structures beneath
 * them, exposed as extension members: the signer's chain, the signature timestamp and the
 * preferred encryption certificate. Decrypt also lists every recipient of an enveloped message and
 * picks the one matching a local encryption certificate before MimeKit decrypts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Helper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.Smime;
using IssuerAndSerialNumber = Org.BouncyCastle.Asn1.Cms.IssuerAndSerialNumber;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace MimeKit.Cryptography
{
    /// <summary>
    /// 签名与加密邮件的附加信息，从 CMS 结构中读出（ResolveMailHelper 读取）。
    /// </summary>
    public static class SecureMimeState
    {
        extension(SecureMimeDigitalSignature signature)
        {
            /// <summary>
            /// 签名者证书链
            /// </summary>
            public IList<X509Certificate> Chains => signature.Chain?.Certificates?.ToList();

            /// <summary>
            /// 签名时间戳（未签名属性 id-aa-signatureTimeStampToken），没有时为 null
            /// </summary>
            public byte[] TimeStampData => signature.SignerInfo.UnsignedAttributes?[PkcsObjectIdentifiers.IdAASignatureTimeStampToken]?.AttrValues[0].GetEncoded();

            /// <summary>
            /// 发件人的加密证书：SMIMEEncryptionKeyPreference 指定的证书，没有该属性时为签名证书
            /// </summary>
            public X509Certificate EncryptCertificate
            {
                get
                {
                    // Null when the signer certificate is not the BouncyCastle-backed type, which
                    // makes the no-preference case return null too.
                    var signer = (signature.SignerCertificate as SecureMimeDigitalCertificate)?.Certificate;
                    var preference = signature.SignerInfo.SignedAttributes?[SmimeAttributes.EncrypKeyPref];
                    if (preference == null)
                        return signer;
                    var choice = Asn1TaggedObject.GetInstance(preference.AttrValues[0]);
                    // Only the issuerAndSerialNumber choice (tag 0) is resolved; the
                    // key-identifier choices give null.
                    if (choice.TagNo != 0)
                        return null;
                    // false means the tag is implicit, so the tagged contents are read directly as
                    // the IssuerAndSerialNumber sequence.
                    var id = IssuerAndSerialNumber.GetInstance(choice, false);
                    // The signer is tried first, then the chain; a match needs the same serial
                    // number and an equivalent issuer name, otherwise the result is null.
                    var candidates = new[] { signer }.Concat(signature.Chain?.Certificates ?? new List<X509Certificate>());
                    return candidates.FirstOrDefault(c => c != null && c.SerialNumber.Equals(id.SerialNumber.Value) && c.IssuerDN.Equivalent(id.Name));
                }
            }

            /// <summary>
            /// 隐藏签名：served MimeKit 不读出这个属性，本程序也不写入，恒为 null
            /// </summary>
            public byte[] HidedSignature => null;

            /// <summary>
            /// 验证邮件签名中携带的 "messageId|account|code"：served MimeKit 不读出这个属性，恒为 null
            /// </summary>
            public string ValidationInfo => null;

            /// <summary>
            /// V5 签名：served MimeKit 不读出这个属性，本程序（SM2EmailAdapter 只写一个签名者）也不写入，恒为 null
            /// </summary>
            public byte[] V5Signatrue => null;
        }

        /// <summary>
        /// 解密，并给出所有收件人信息与其中本机持有私钥的那个收件人
        /// </summary>
        public static MimeEntity Decrypt(this ApplicationPkcs7Mime pkcs7, CustomTemporarySecureMimeContext ctx, ref ICollection recipientInformations, ref RecipientInformation recipientInformation)
        {
            using (var content = new MemoryStream())
            {
                // The MIME body is decoded from its transfer encoding to get the raw CMS bytes.
                pkcs7.Content.DecodeTo(content);
                var recipients = new CmsEnvelopedData(content.ToArray()).GetRecipientInfos().GetRecipients().ToList();
                var certificates = ctx.GetEncryptCertificates();
                recipientInformations = recipients;
                // The first recipient whose identifier matches any local encryption certificate;
                // null when none does, and the decryption below still runs.
                recipientInformation = recipients.FirstOrDefault(r => certificates.Any(c => r.RecipientID.Match(c)));
            }

            return pkcs7.Decrypt(ctx);
        }
    }
}
