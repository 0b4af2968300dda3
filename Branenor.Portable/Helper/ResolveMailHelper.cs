/*
 * Turns a MimeMessage into a filled ResolveMailModel. It sorts the body into signed, enveloped,
 * unreadable PKCS#7 or plain. It decrypts and verifies the S/MIME layers, grades the signer
 * certificate into CertLevel, and pulls out the summary, the HTML or text detail and the
 * attachments. ResolveMail is the entry point and dispatches to ResolveMessage_Verify,
 * ResolveMessage_Decrypt or ResolveMessage_Normal, which pass any recovered body to
 * ResolveMessageBody or ResolveContent. ResolveMessageBody calls ResolveMail again when a
 * recovered body is still application/pkcs7-mime, so each pass removes one layer. Every step reads
 * and writes the same model, so later steps depend on the SecurityType, ResolveResult, CertLevel
 * and certificates that earlier steps left there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Cryptography;
using MimeKit.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.Helper
{
    public class ResolveMailHelper
    {
        /// <summary>
        /// Entry point for one message. The caller's model may already hold CertLevel,
        /// LastVerifytime and the match flags from an earlier run, and the code below only fills in
        /// what is still unset. attachmentsList is filled only when the resolve status is not
        /// ResolveSummary. temporarySecureMimeContext may be null, in which case the decrypt and
        /// verify paths look up the account's context.
        /// </summary>
        public static void ResolveMail(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentsList = null
            , ResolveMailStatus resolveStatus = ResolveMailStatus.ResolveInComing
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            // The type is read from the ASN.1 content rather than the smime-type header. Both type
            // fields start out equal, and the resolve steps may later change them apart from each
            // other.
            resolveMailModel.ResloveSecurityType = resolveMailModel.SecurityType = ReCheckPKCS7Type(message.Body, resolveMailModel);

            // Sets a starting ResolveResult for the detected type. The decrypt, verify or normal
            // step called next overwrites it with the real outcome.
            ResetResloveResult(resolveMailModel);

            switch (resolveMailModel.ResloveSecurityType)
            {
                case SecurityType.SignedData:
                    // The smime-type parameter is rewritten to match the detected content, so that
                    // MimeKit's SecureMimeType agrees with what ReCheckPKCS7Type found before
                    // Verify is called.
                    AddContentTypeParametersSmimetype(message.Body as MimeKit.Cryptography.ApplicationPkcs7Mime, "signed-data");
                    ResolveMessage_Verify(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                    break;
                case SecurityType.EncryptedAndSigned:
                case SecurityType.EncryptedData:
                    AddContentTypeParametersSmimetype(message.Body as MimeKit.Cryptography.ApplicationPkcs7Mime, "enveloped-data");
                    ResolveMessage_Decrypt(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                    break;
                // Unlimit means the PKCS#7 content could not be classified. ResolveMailUnknown
                // tries decryption first and falls back to verification.
                case SecurityType.Unlimit:
                    ResolveMailUnknown(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                    break;
                case SecurityType.None:
                default:
                    ////normal mail
                    if (message.Body is MimeKit.Cryptography.ApplicationPkcs7Mime)
                    {
                        ResolveMailUnknown(message, resolveMailModel, attachmentsList, resolveStatus);
                    }
                    else if (!string.IsNullOrEmpty(message.Body.ContentType?.Parameters?["smime-type"]))
                    {
                        ResolveMailContentTypeParameters(message, resolveMailModel, attachmentsList, resolveStatus);
                    }
                    else
                    {
                        ResolveMessage_Normal(message, resolveMailModel, attachmentsList, resolveStatus);
                    }

                    break;
            }

            ////normal mail result
            if (resolveMailModel.ResloveSecurityType == SecurityType.None)
            {
                return;
            }

            // Each match flag is computed only while it is NoInit. A model that already went
            // through this code keeps its earlier match result and does not store the certificate
            // a second time.
            if (resolveMailModel.MatchSenderSignCertEmail == MatchCertEmailEnum.NoInit)
            {
                resolveMailModel.MatchSenderSignCertEmail = MailCertHelper.MatchCertEmail(resolveMailModel.SenderSignCertificate, resolveMailModel.SenderMailAddress);

                if (resolveMailModel.MatchSenderSignCertEmail == MatchCertEmailEnum.OkAlready)
                {
                    // Only a certificate whose email matches the sender address is saved, together
                    // with the mail date and the current CertLevel.
                    MailCertHelper.SaveCertSignFromEmail(resolveMailModel.SenderSignCertificate, resolveMailModel.MailDate, resolveMailModel.CertLevel, resolveMailModel.SenderMailAddress);
                }
            }

            resolveMailModel.CertAlgType = MailCertHelper.GetCertAlgType(resolveMailModel.SenderSignCertificate);

            if (resolveMailModel.MatchSenderEncryptCertEmail == MatchCertEmailEnum.NoInit)
            {
                resolveMailModel.MatchSenderEncryptCertEmail = MailCertHelper.MatchCertEmail(resolveMailModel.SenderEncryptCertificate, resolveMailModel.SenderMailAddress);
                if (resolveMailModel.MatchSenderEncryptCertEmail == MatchCertEmailEnum.OkAlready)
                {
                    MailCertHelper.SaveCertEncryptFromEmail(resolveMailModel.SenderEncryptCertificate, resolveMailModel.MailDate, resolveMailModel.SenderMailAddress);
                }
            }

            // This compares the certificate used to decrypt this copy with the account's own
            // address. It has no save step because it is the receiver's certificate.
            if (resolveMailModel.MatchCurrentReceiverEncryptCertEmail == MatchCertEmailEnum.NoInit)
            {
                resolveMailModel.MatchCurrentReceiverEncryptCertEmail = MailCertHelper.MatchCertEmail(resolveMailModel.CurrentRecipientEncryptCertificate, resolveMailModel.MailAccount);
            }

            ////if cert email not match, sign level set to -7 
            if (resolveMailModel.SenderSignCertificate != null && resolveMailModel.MatchSenderSignCertEmail == MatchCertEmailEnum.NoMatch)
            {
                // A CertLevel of -2 (trust failure, set in ValidationSign) is kept as it is, and
                // the method returns here, so SignAndEncryptForNonStandard is skipped too.
                if (resolveMailModel.CertLevel == -2)
                {
                    return;
                }

                // For any other level, a signer certificate whose email does not match the sender
                // is downgraded to -7. For example, a level of 1 with NoMatch becomes -7.
                resolveMailModel.CertLevel = -7;
            }

            SignAndEncryptForNonStandard(resolveMailModel);
        }

        /// <summary>
        /// The switch reads SecurityType, which ResolveMail has just made equal to
        /// ResloveSecurityType. A type not listed in the switch leaves ResolveResult unchanged.
        /// </summary>
        private static void ResetResloveResult(ResolveMailModel resolveMailModel)
        {
            switch (resolveMailModel.SecurityType)
            {
                default:
                    return;
                case SecurityType.None:
                    resolveMailModel.ResolveResult = ResolveMailResult.None;
                    return;
                case SecurityType.SignedData:
                    resolveMailModel.ResolveResult = ResolveMailResult.Signed;
                    return;
                case SecurityType.EncryptedData:
                case SecurityType.EncryptedAndSigned:
                case SecurityType.Unlimit:
                    resolveMailModel.ResolveResult = ResolveMailResult.Encrypted;
                    return;
            }
        }

        /// <summary>
        /// Handles mail that was decrypted as plain enveloped data but still produced both a
        /// signing and an encryption certificate for the sender. This applies only when
        /// ResolveResult is EncryptedNotVerify.
        /// </summary>
        private static void SignAndEncryptForNonStandard(ResolveMailModel resolveMailModel)
        {
            if (resolveMailModel.SenderSignCertificate == null || resolveMailModel.SenderEncryptCertificate == null)
            {
                return;
            }

            var oldResolveMailResult = resolveMailModel.ResolveResult;
            if (oldResolveMailResult != ResolveMailResult.EncryptedNotVerify)
            {
                return;
            }

            // Both type fields are moved to EncryptedAndSigned before the result is picked, so
            // they change even when neither match case below applies and the result stays
            // EncryptedNotVerify.
            resolveMailModel.SecurityType = SecurityType.EncryptedAndSigned;
            resolveMailModel.ResloveSecurityType = SecurityType.EncryptedAndSigned;
            if (resolveMailModel.MatchSenderSignCertEmail == MatchCertEmailEnum.OkAlready && resolveMailModel.MatchSenderEncryptCertEmail == MatchCertEmailEnum.OkAlready)
            {
                resolveMailModel.ResolveResult = ResolveMailResult.NormalEncrypted;
                return;
            }

            // A signing certificate that does not match the sender, together with a matching
            // encryption certificate, is reported as a signature that cannot be verified.
            if (resolveMailModel.MatchSenderSignCertEmail == MatchCertEmailEnum.NoMatch && resolveMailModel.MatchSenderEncryptCertEmail == MatchCertEmailEnum.OkAlready)
            {
                resolveMailModel.ResolveResult = ResolveMailResult.EncryptedCannotVerify;
                return;
            }
        }

        /// <summary>
        /// Used when the PKCS#7 type is unknown. Both guesses are written into the smime-type
        /// parameter before each attempt, so MimeKit treats the part as that type.
        /// </summary>
        private static void ResolveMailUnknown(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentsList = null
            , ResolveMailStatus resolveStatus = ResolveMailStatus.ResolveInComing
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            var pkcs7 = message.Body as MimeKit.Cryptography.ApplicationPkcs7Mime;
            resolveMailModel.ResloveSecurityType = SecurityType.EncryptedData;
            ////  Encryption
            resolveMailModel.SecurityType = SecurityType.EncryptedData;
            AddContentTypeParametersSmimetype(pkcs7, "enveloped-data");
            ResolveMessage_Decrypt(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
            // Decryption failure is recorded only as EncryptedCannotDecrypt, including a thrown
            // exception, so only then does the signed-data attempt run.
            if (resolveMailModel.ResolveResult == ResolveMailResult.EncryptedCannotDecrypt)
            {
                resolveMailModel.ResloveSecurityType = SecurityType.SignedData;
                ////signing
                resolveMailModel.SecurityType = SecurityType.SignedData;
                AddContentTypeParametersSmimetype(pkcs7, "signed-data");
                ResolveMessage_Verify(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                // SignedCannotVerify is set only in ResolveMessage_Verify's catch block, so this
                // branch means verification also threw. The mail is then reported as unreadable
                // encrypted mail with an unknown type and level 0.
                if (resolveMailModel.ResolveResult == ResolveMailResult.SignedCannotVerify)
                {
                    resolveMailModel.CertLevel = 0;
                    resolveMailModel.ResolveResult = ResolveMailResult.EncryptedCannotDecrypt;
                    resolveMailModel.ResloveSecurityType = SecurityType.Unlimit;
                    resolveMailModel.SecurityType = SecurityType.Unlimit;
                }
            }
        }

        /// <summary>
        /// ResolveMail calls this only when the smime-type parameter is non-empty. Values are
        /// compared after trimming and lowercasing, so " Signed-Data " counts as signed-data. Any
        /// other value is resolved as plain mail.
        /// </summary>
        private static void ResolveMailContentTypeParameters(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentsList = null
            , ResolveMailStatus resolveStatus = ResolveMailStatus.ResolveInComing
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            var smimetype = SecurityType.None;
            if (message.Body.ContentType.Parameters["smime-type"].Trim().ToLowerInvariant() == "signed-data")
            {
                smimetype = SecurityType.SignedData;
            }
            else if (message.Body.ContentType.Parameters["smime-type"].Trim().ToLowerInvariant() == "enveloped-data")
            {
                smimetype = SecurityType.EncryptedData;
            }

            switch (smimetype)
            {
                case SecurityType.SignedData:
                    resolveMailModel.ResloveSecurityType = SecurityType.SignedData;
                    resolveMailModel.SecurityType = SecurityType.SignedData;
                    ResolveMessage_Verify(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                    break;
                case SecurityType.EncryptedData:
                    resolveMailModel.ResloveSecurityType = SecurityType.EncryptedData;
                    resolveMailModel.SecurityType = SecurityType.EncryptedData;
                    ResolveMessage_Decrypt(message, resolveMailModel, attachmentsList, resolveStatus, temporarySecureMimeContext);
                    break;
                default:
                    ResolveMessage_Normal(message, resolveMailModel, attachmentsList, resolveStatus);
                    break;
            }
        }

        /// <summary>
        /// ResolveContent returns false only when parsing threw. That is mapped to the
        /// verify-failed variant of the unencrypted result.
        /// </summary>
        public static void ResolveMessage_Normal(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentList
            , ResolveMailStatus resolveStatus)
        {
            var resolveRet = ResolveContent(message, resolveMailModel, attachmentList, resolveStatus);
            ////解析成功
            resolveMailModel.ResolveResult = resolveRet ? ResolveMailResult.NormalNotEncryptedAndNotVerify : ResolveMailResult.NormalNotEncryptedAndVerifyFailed;
        }

        /// <summary>
        /// Decrypts an enveloped body, then verifies the inner signature if DecryptMessageBody
        /// found one. Any recovered body is resolved again through ResolveMessageBody.
        /// </summary>
        public static void ResolveMessage_Decrypt(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentList, ResolveMailStatus resolveStatus
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            DigitalSignatureCollection digitalSignatureCollection = null;
            MimeEntity original = null;

            try
            {
                //// 解密内容
                if (DecryptMessageBody(message.Body
                    , resolveMailModel
                    , resolveStatus
                    , ref original
                    , ref digitalSignatureCollection
                    , temporarySecureMimeContext))
                {
                    //// 如果不需要验证签名
                    if (resolveMailModel.ResloveSecurityType == SecurityType.EncryptedData)
                    {
                        resolveMailModel.ResolveResult = ResolveMailResult.EncryptedNotVerify;
                    }
                    else
                    {
                        //// 验证签名
                        if (VerifySignature(resolveMailModel, digitalSignatureCollection, resolveStatus))
                        {
                            //// 加密并签名
                            resolveMailModel.SecurityType = SecurityType.EncryptedAndSigned;
                            resolveMailModel.ResolveResult = ResolveMailResult.NormalEncrypted;
                        }
                        else
                        {
                            //// 签名失败
                            resolveMailModel.ResolveResult = ResolveMailResult.EncryptedCannotVerify;
                        }
                    }
                }
                else
                {
                    // The TSA status is disabled and the level reset both when decryption returns
                    // false and when it throws. A timestamp or grade from an earlier pass does not
                    // survive a failed decrypt.
                    resolveMailModel.TsaStatus = TsaStatus.Disable;
                    resolveMailModel.CertLevel = 0;
                    resolveMailModel.ResolveResult = ResolveMailResult.EncryptedCannotDecrypt;
                }
            }
            catch (Exception e)
            {
                resolveMailModel.TsaStatus = TsaStatus.Disable;
                resolveMailModel.CertLevel = 0;
                resolveMailModel.ResolveResult = ResolveMailResult.EncryptedCannotDecrypt;
            }

            // A null original covers a failed decrypt, and also a successful decrypt whose inner
            // part could not be picked out, such as a certs-only layer or a signed layer with an
            // unsupported protocol. In these cases the model gets a warning summary instead of
            // content.
            if (original == null)
            {
                resolveMailModel.SummaryType = MailSummaryType.HasWaring;
                var mailSummary = AppResource.此邮件已加密_请安装相应的证书解密此邮件;
                // A notification text replaces the general warning when the sender matches one of
                // two fixed sender addresses. The header sender is compared exactly, while the
                // model's sender address is lowercased first.
                if (!string.IsNullOrWhiteSpace(message.Sender?.Address))
                {
                    if (message.Sender?.Address == "no-reply@branenor.example" || message.Sender?.Address == "no-reply@branenor-net.example")
                    {
                        mailSummary = AppResource.此邮件已加密_仅限于通知以前安装过密信的设备了解此账号在新设备上登陆;
                    }
                }
                else if (resolveMailModel.SenderMailAddress.ToLowerInvariant() == "no-reply@branenor.example" || resolveMailModel.SenderMailAddress.ToLowerInvariant() == "no-reply@branenor-net.example")
                {
                    mailSummary = AppResource.此邮件已加密_仅限于通知以前安装过密信的设备了解此账号在新设备上登陆;
                }
                resolveMailModel.MailSummary = mailSummary;
                resolveMailModel.MailHtmlDetail = mailSummary;
                return;
            }

            // The recovered entity is wrapped in a bare message, without the outer headers, so
            // that body resolution and any further ResolveMail pass see only the inner content.
            var original_msg = new MimeMessage() { Body = original };

            ResolveMessageBody(resolveMailModel, original_msg, attachmentList, resolveStatus);
        }

        /// <summary>
        /// Verifies an opaque PKCS#7 signed body or a multipart/signed body and picks out the
        /// signed content. Any other body is resolved as plain content, with both type fields reset
        /// to None.
        /// </summary>
        public static void ResolveMessage_Verify(MimeMessage message, ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentList, ResolveMailStatus resolveStatus
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            DigitalSignatureCollection digitalSignatureCollection = null;
            MimeEntity original = null;

            var isPgpSign = false;
            try
            {
                if (temporarySecureMimeContext == null)
                {
                    // Uses the account's context when the caller gave none, and falls back to an
                    // empty custom context when the account has none.
                    temporarySecureMimeContext = ResolveCertificateHelper.Instance.GetSecureMimeContext(resolveMailModel.MailAccount) ?? new CustomTemporarySecureMimeContext();
                }

                if (message.Body is MimeKit.Cryptography.ApplicationPkcs7Mime)
                {
                    var pkcs7 = message.Body as MimeKit.Cryptography.ApplicationPkcs7Mime;
                    // Forces the smime-type to signed-data so that MimeKit's Verify treats the
                    // opaque part as signed data, whatever the header said.
                    if (pkcs7.SecureMimeType != SecureMimeType.SignedData)
                    {
                        AddContentTypeParametersSmimetype(pkcs7, "signed-data");
                    }

                    digitalSignatureCollection = pkcs7.Verify(temporarySecureMimeContext, out original);
                }
                else if (message.Body is MimeKit.Cryptography.MultipartSigned)
                {
                    var multipartSigned = message.Body as MimeKit.Cryptography.MultipartSigned;

                    var protocol = multipartSigned.ContentType.Parameters["protocol"];
                    // PGP signatures are detected but not verified. The whole body is kept as
                    // content and the result is reported as PgpSigned further down.
                    if (protocol == "application/pgp-signature")
                    {
                        isPgpSign = true;
                    }

                    if (!isPgpSign && temporarySecureMimeContext.Supports(protocol))
                    {
                        // Chooses which child is shown as content. A multipart/alternative first
                        // child is used directly. Any other multipart first child keeps the whole
                        // signed entity, and a single text first child is used alone. Other
                        // layouts leave original null, and the mail falls into the warning branch
                        // below.
                        if (multipartSigned[0] is Multipart && multipartSigned[1] is ApplicationPkcs7Signature)
                        {
                            if (multipartSigned[0] is MultipartAlternative)
                            {
                                original = multipartSigned[0];
                            }
                            else
                            {
                                original = multipartSigned;
                            }
                        }
                        else if (multipartSigned[0] is TextPart && multipartSigned[1] is ApplicationPkcs7Signature)
                        {
                            original = multipartSigned[0];
                        }

                        digitalSignatureCollection = multipartSigned.Verify(temporarySecureMimeContext);
                    }
                    else
                    {
                        // When the protocol is unsupported or PGP, the whole body is used as
                        // content and the signature collection stays null. For a non-PGP body this
                        // makes the result NormalNotSignedAndVerifyFailed.
                        original = message.Body;
                    }
                }
                else
                {
                    resolveMailModel.ResloveSecurityType = SecurityType.None;
                    resolveMailModel.SecurityType = SecurityType.None;
                    original = message.Body;
                }

                // For a body with no signature, the collection is null and VerifySignature returns
                // false, so a plain body ends as NormalNotSignedAndVerifyFailed.
                var verified = VerifySignature(resolveMailModel, digitalSignatureCollection, resolveStatus);

                resolveMailModel.ResolveResult = verified ? ResolveMailResult.NormalSigned : ResolveMailResult.NormalNotSignedAndVerifyFailed;

                if (isPgpSign)
                {
                    resolveMailModel.ResolveResult = ResolveMailResult.PgpSigned;
                    resolveMailModel.CertLevel = 0;
                }
            }
            catch (Exception e)
            {
                if (isPgpSign)
                {
                    resolveMailModel.ResolveResult = ResolveMailResult.PgpSigned;
                    resolveMailModel.CertLevel = 0;
                }
                else
                {
                    resolveMailModel.ResolveResult = ResolveMailResult.SignedCannotVerify;
                    // Level -6 is the same level ValidationSign gives for a general validation
                    // error. Code later in the flow uses SignedCannotVerify to tell that
                    // verification threw.
                    resolveMailModel.CertLevel = -6;

                    // An unset LastVerifytime is anything within two years of DateTime.MinValue.
                    // It is stamped with the current time so that VerifyFromDetail does not treat
                    // this mail as never checked.
                    if (resolveMailModel.LastVerifytime < DateTime.MinValue.AddYears(2))
                    {
                        resolveMailModel.LastVerifytime = DateTime.UtcNow;
                    }
                }
            }

            // Original can still be null after a failed signed-data verify, so the same warning
            // text used for encrypted mail is shown.
            if (original == null)
            {
                resolveMailModel.MailSummary = AppResource.此邮件已加密_请安装相应的证书解密此邮件;
                resolveMailModel.SummaryType = MailSummaryType.HasWaring;
                resolveMailModel.MailHtmlDetail = AppResource.此邮件已加密_请安装相应的证书解密此邮件;
                return;
            }

            MimeMessage original_msg = null;

            original_msg = new MimeMessage() { Body = original };

            ResolveMessageBody(resolveMailModel, original_msg, attachmentList, resolveStatus);
        }

        /// <summary>
        /// Returns false when the body is not an enveloped PKCS#7 part, or when decryption gives no
        /// entity. Exceptions from decryption reach the caller. A true result means the envelope
        /// was opened, even if original was left null. The signed content, if any, is returned
        /// through original and digitalSignatureCollection.
        /// </summary>
        private static bool DecryptMessageBody(MimeEntity messageBody
            , ResolveMailModel resolveMailModel
            , ResolveMailStatus resolveStatus
            , ref MimeEntity original, ref DigitalSignatureCollection digitalSignatureCollection
            , CustomTemporarySecureMimeContext temporarySecureMimeContext = null)
        {
            MimeKit.Cryptography.ApplicationPkcs7Mime pk7 = messageBody as MimeKit.Cryptography.ApplicationPkcs7Mime;
            if (pk7 == null)
            {
                return false;
            }

            if (pk7.SecureMimeType != SecureMimeType.EnvelopedData)
            {
                return false;
            }

            if (temporarySecureMimeContext == null)
            {
                var ctx = ResolveCertificateHelper.Instance.GetSecureMimeContext(resolveMailModel.MailAccount);
                if (ctx == null)
                {
                    ctx = new CustomTemporarySecureMimeContext();
                }

                temporarySecureMimeContext = ctx;
            }

            MimeEntity entity;
            try
            {
                // For incoming mail, the decrypt overload also reports all recipient infos and the
                // one that matched. That match is used to find which of this account's encryption
                // certificates opened the mail.
                if (resolveStatus == ResolveMailStatus.ResolveInComing)
                {
                    ICollection recipientInformations = null;
                    RecipientInformation recipientInformation = null;
                    entity = pk7.Decrypt(temporarySecureMimeContext, ref recipientInformations, ref recipientInformation);
                    resolveMailModel.RecipientInformations = recipientInformations;

                    foreach (RecipientInformation r in recipientInformations)
                    {
                        // The matched recipient is found by reference equality within the reported
                        // collection. When nothing matches, CurrentRecipientEncryptCertificate
                        // keeps its earlier value.
                        if (r == recipientInformation)
                        {
                            resolveMailModel.CurrentRecipientEncryptCertificate = MailCertHelper.GetCertificate(r, temporarySecureMimeContext.GetEncryptCertificates());
                            break;
                        }
                    }
                }
                else
                {
                    entity = pk7.Decrypt(temporarySecureMimeContext);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            if (entity == null)
            {
                return false;
            }

            // A signed multipart inside the envelope makes the mail encrypted-and-signed. The
            // signature is verified only when the context supports its protocol and the second
            // part is a PKCS#7 signature. Otherwise original and the collection both stay null.
            if (entity is MimeKit.Cryptography.MultipartSigned) 
            {
                resolveMailModel.ResloveSecurityType = SecurityType.EncryptedAndSigned;
                resolveMailModel.SecurityType = SecurityType.EncryptedAndSigned;
                var multipartSigned = (MimeKit.Cryptography.MultipartSigned)entity;

                var protocol = multipartSigned.ContentType.Parameters["protocol"];
                if (temporarySecureMimeContext.Supports(protocol))
                {
                    if (multipartSigned[1] is ApplicationPkcs7Signature)
                    {
                        if (multipartSigned[0] is MultipartAlternative)
                        {
                            original = multipartSigned[0];
                        }
                        else if (multipartSigned[0] is Multipart)
                        {
                            // A nested multipart shows its first child when that child is a
                            // multipart/alternative. Otherwise the nested multipart is shown as a
                            // whole.
                            var sub_parts = (Multipart)multipartSigned[0];
                            if (sub_parts[0] is MultipartAlternative)
                            {
                                original = sub_parts[0];
                            }
                            else
                            {
                                original = sub_parts;
                            }
                        }
                        else if (multipartSigned[0] is MimePart)
                        {
                            original = multipartSigned[0];
                        }

                        digitalSignatureCollection = multipartSigned.Verify(temporarySecureMimeContext);
                    }
                }
            }
            else
            {
                if (entity is MimeKit.Cryptography.ApplicationPkcs7Mime)
                {
                    MimeKit.Cryptography.ApplicationPkcs7Mime pkcs7 = (MimeKit.Cryptography.ApplicationPkcs7Mime)entity;
                    var secureMimeType = pkcs7.SecureMimeType;
                    switch (secureMimeType)
                    {
                        // A second envelope inside the first is opened by recursion, which fills
                        // original and the signatures through the ref parameters. False is still
                        // returned, so the caller records EncryptedCannotDecrypt and then resolves
                        // whatever body was recovered.
                        case SecureMimeType.EnvelopedData:
                            DecryptMessageBody(pkcs7, resolveMailModel, resolveStatus, ref original, ref digitalSignatureCollection, temporarySecureMimeContext);
                            return false;

                        case SecureMimeType.SignedData:
                            resolveMailModel.ResloveSecurityType = SecurityType.EncryptedAndSigned;
                            resolveMailModel.SecurityType = SecurityType.EncryptedAndSigned;
                            digitalSignatureCollection = pkcs7.Verify(temporarySecureMimeContext, out original);
                            break;

                        // A certs-only layer carries no content, so original stays null and the
                        // caller shows the warning summary.
                        case SecureMimeType.CertsOnly:
                            break;

                        case SecureMimeType.Unknown:
                            // An unlabelled inner PKCS#7 part is tried as enveloped data first. If
                            // that throws, it is relabelled signed-data and verified. An exception
                            // from verifying escapes to the caller.
                            try
                            {
                                AddContentTypeParametersSmimetype(pkcs7, "enveloped-data");
                                resolveMailModel.ResloveSecurityType = SecurityType.EncryptedData;
                                //// 解密方式
                                resolveMailModel.SecurityType = SecurityType.EncryptedData;
                                DecryptMessageBody(pkcs7, resolveMailModel, resolveStatus, ref original, ref digitalSignatureCollection, temporarySecureMimeContext);
                            }
                            catch (Exception e)
                            {
                                AddContentTypeParametersSmimetype(pkcs7, "signed-data");
                                resolveMailModel.ResloveSecurityType = SecurityType.EncryptedAndSigned;
                                resolveMailModel.SecurityType = SecurityType.EncryptedAndSigned;
                                digitalSignatureCollection = pkcs7.Verify(temporarySecureMimeContext, out original);
                            }

                            break;
                    }
                }
                else if (entity is MimeKit.MultipartAlternative)
                {
                    original = entity;
                }
                else if (entity is MimeKit.MultipartRelated)
                {
                    original = entity;
                }
                else if (entity is MimeKit.MimePart)
                {
                    original = entity;
                }
                else if (entity is MimeKit.Multipart)
                {
                    original = entity;
                }
                else if (entity is MimeKit.MultipartReport)
                {
                    original = entity;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the smime-type parameter, replacing the value if the parameter exists and adding
        /// it otherwise. MimeKit derives SecureMimeType from this parameter, so this changes how
        /// later Decrypt and Verify calls treat the part. Errors are ignored.
        /// </summary>
        private static void AddContentTypeParametersSmimetype(MimeKit.Cryptography.ApplicationPkcs7Mime pkcs7, string value)
        {
            if (pkcs7 == null || pkcs7.ContentType == null)
            {
                return;
            }

            try
            {
                if (pkcs7.ContentType.Parameters["smime-type"] != null)
                {
                    pkcs7.ContentType.Parameters["smime-type"] = value;
                    return;
                }

                pkcs7.ContentType.Parameters.Add(new MimeKit.Parameter("smime-type", value));
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns true only when there is at least one signature and, for incoming or summary
        /// resolves, the last signature checked passes Verify. Any other resolve status is accepted
        /// without checking. Along the way it fills the TSA fields, the sender's signing and
        /// encryption certificates and CertLevel. Any exception, including a cast failure on a
        /// non-S/MIME signature, returns false.
        /// </summary>
        private static bool VerifySignature(ResolveMailModel resolveMailModel, DigitalSignatureCollection digitalSignatureCollection, ResolveMailStatus resolveStatus)
        {
            //// 无证书验证未通过
            bool verified = true;

            if (digitalSignatureCollection == null || digitalSignatureCollection.Count == 0)
            {
                return false;
            }

            if (resolveStatus != ResolveMailStatus.ResolveInComing &&
                resolveStatus != ResolveMailStatus.ResolveSummary)
            {
                return true;
            }

            // For a summary resolve, a result already stored as signed or encrypted is reused
            // without any cryptographic work. Other stored results fall through to a full check.
            if (resolveStatus == ResolveMailStatus.ResolveSummary)
            {
                switch (resolveMailModel.ResolveResult)
                {
                    case ResolveMailResult.NormalNotSignedAndVerifyFailed:
                    case ResolveMailResult.EncryptedCannotVerify:
                        return false;
                    case ResolveMailResult.NormalSigned:
                    case ResolveMailResult.NormalEncrypted:
                        return true;
                }
            }

            try
            {
                // The certificates and the verified flag are overwritten for each signature. With
                // several signatures, the last one decides what the model holds.
                foreach (IDigitalSignature signature in digitalSignatureCollection)
                {
                    SecureMimeDigitalSignature secureMimeDigitalSignature = (SecureMimeDigitalSignature)signature;
                    TasVerify(secureMimeDigitalSignature, resolveMailModel);
                    resolveMailModel.SenderEncryptCertificate = secureMimeDigitalSignature.EncryptCertificate;
                    resolveMailModel.SenderSignCertificate = ((SecureMimeDigitalCertificate)secureMimeDigitalSignature.SignerCertificate).Certificate;

                    if (secureMimeDigitalSignature.V5Signatrue != null)
                    {
                        V5Verify(secureMimeDigitalSignature, resolveMailModel);
                    }

                    //// Verify(true) checks the content against the signature only: the signer's trust is the level's (ValidationSign)
                    if ((resolveMailModel.CertLevel == -3 || resolveMailModel.CertLevel == -2 || resolveMailModel.CertLevel == -1))
                    {
                        verified = secureMimeDigitalSignature.Verify(true);
                    }
                    else
                    {
                        switch (resolveStatus)
                        {
                            //// 摘要验证无需验证是否被吊销
                            case ResolveMailStatus.ResolveSummary:
                                VerifyFromSummary(secureMimeDigitalSignature, resolveMailModel, resolveStatus);
                                break;
                            //First fetch mail or every seven days
                            case ResolveMailStatus.ResolveInComing:
                                VerifyFromDetail(secureMimeDigitalSignature, resolveMailModel, resolveStatus);
                                break;
                        }

                        // For levels 1 and 5, when V5Verify marked the mail as VP, the certificate
                        // it set aside in SenderVpCertificate is restored as the sender's signing
                        // certificate after validation.
                        if (resolveMailModel.CertLevel == 1 || resolveMailModel.CertLevel == 5)
                        {
                            if (resolveMailModel.IsVP)
                            {
                                resolveMailModel.SenderSignCertificate = resolveMailModel.SenderVpCertificate;
                            }
                        }

                        verified = secureMimeDigitalSignature.Verify(true);
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return verified;
        }

        /// <summary>
        /// Reads the signature's timestamp into Tsa, TsaStatus and TsaCertificate when it can be
        /// parsed, and checks the hidden signature. Any exception is swallowed, so a bad timestamp
        /// leaves the TSA fields as they were.
        /// </summary>
        private static void TasVerify(SecureMimeDigitalSignature signature, ResolveMailModel resolveMailModel)
        {
            try
            {
                //// 解析时间戳
                if (signature.TimeStampData != null)
                {
                    DateTime? timestampToken;
                    X509Certificate TsaCertificate = null;
                    if (TimeStampHelper.GetTimeFromTimestampToken(signature.TimeStampData, out timestampToken, out TsaCertificate))
                    {
                        resolveMailModel.Tsa = new DateTime?(timestampToken.Value);
                        resolveMailModel.TsaStatus = TsaStatus.Ok;
                        resolveMailModel.TsaCertificate = TsaCertificate;
                    }
                }

                if (signature.HidedSignature != null)
                {
                    Signer.VerifyPKCS7Signature(signature.HidedSignature);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Summary resolves only grade a signer whose level is still 0. A level set by an earlier
        /// detail resolve is kept. ValidationSign then runs in cached mode and does not touch
        /// LastVerifytime.
        /// </summary>
        private static void VerifyFromSummary(SecureMimeDigitalSignature signature, ResolveMailModel resolveMailModel, ResolveMailStatus resolveStatus)
        {
            if (resolveMailModel.CertLevel == 0)
            {
                MailCertHelper.UpdateContactEncryptionAlgorithm(signature, resolveMailModel);
                ValidationSign(signature, resolveMailModel, resolveStatus);
            }
        }

        /// <summary>
        /// When the extra signature verifies and yields a certificate, the mail is marked VP. If
        /// that certificate passes CertificateBuider.IsBuider, it becomes SenderSignCertificate and
        /// the original signer certificate moves to SenderVpCertificate. ValidationSign may then
        /// validate that certificate, and VerifySignature later restores the original signer for
        /// levels 1 and 5.
        /// </summary>
        private static void V5Verify(SecureMimeDigitalSignature signature, ResolveMailModel resolveMailModel)
        {
            try
            {
                if (signature.V5Signatrue != null)
                {
                    X509Certificate v5Cert = null;
                    var 三证合一 = Signer.VerifyPKCS7Signature(signature.V5Signatrue, ref v5Cert);
                    ////证书不为空
                    if (v5Cert != null && 三证合一)
                    {
                        resolveMailModel.IsVP = true;

                        ////判断是否为授权签章证书
                        if (CertificateBuider.IsBuider(v5Cert, true))
                        {
                            resolveMailModel.SenderVpCertificate = resolveMailModel.SenderSignCertificate;
                            resolveMailModel.SenderSignCertificate = v5Cert;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this runs when the level is 0 or -5 and the
        /// mail was never verified, or when seven or more days have passed at any level. A
        /// LastVerifytime of DateTime.MinValue always satisfies the seven-day test, so, for
        /// example, level 1 with MinValue is also revalidated.
        /// </summary>
        private static void VerifyFromDetail(SecureMimeDigitalSignature signature, ResolveMailModel resolveMailModel, ResolveMailStatus resolveStatus)
        {
            if ((resolveMailModel.CertLevel == 0
                    || resolveMailModel.CertLevel == -5)
                && resolveMailModel.LastVerifytime == DateTime.MinValue
                || (DateTime.UtcNow - resolveMailModel.LastVerifytime).TotalDays >= 7)
            {
                // The contact's encryption algorithm is updated only on the first grading of an
                // ungraded signer, not on later seven-day rechecks.
                if (resolveMailModel.CertLevel == 0 && resolveMailModel.LastVerifytime == DateTime.MinValue)
                {
                    MailCertHelper.UpdateContactEncryptionAlgorithm(signature, resolveMailModel);
                }

                ValidationSign(signature, resolveMailModel, resolveStatus);
            }
        }

        /// <summary>
        /// Maps the validation result for the signer certificate to CertLevel and sets
        /// CertAfterDate. Any exception, including a null signer certificate cast, is swallowed and
        /// leaves the level unchanged.
        /// </summary>
        private static void ValidationSign(SecureMimeDigitalSignature signature, ResolveMailModel resolveMailModel, ResolveMailStatus resolveStatus)
        {
            try
            {
                X509Certificate certificate = ((SecureMimeDigitalCertificate)signature.SignerCertificate).Certificate;
                if (certificate == null)
                {
                    return;
                }

                var cacheSignCert = resolveMailModel.SenderSignCertificate;

                // For a certificate from one fixed issuer that validates under the V5 issuer, the
                // model's current signing certificate is validated instead. After V5Verify, that
                // can be the certificate taken from the extra signature.
                if (certificate.IssuerDN.ToString().Contains("BraneNor Secure Email CA"))
                {
                    if (PKIHelper.ValidateUsingParent(PKI.CommCasheHelper.V5Issuer, certificate))
                    {
                        certificate = cacheSignCert;
                    }
                }

                resolveMailModel.CertAfterDate = certificate.NotAfter;

                //// Update FromCache And LastVerifyTime
                var fromCache = resolveStatus == ResolveMailStatus.ResolveSummary;
                if (!fromCache)
                {
                    resolveMailModel.LastVerifytime = DateTime.UtcNow;
                }

                var verifyHelper = new ValidationHelper(certificate, "http://ccsp.branenor.example", fromCache);
                verifyHelper.chains = signature.Chains;
                bool isFromCache = false;
                var result = verifyHelper.ValidateClientCertificate(true);
                AddCCSPResult((VerifyCertCachResult)result, certificate.GetEncoded(), isFromCache);
                resolveMailModel.IsVerifyCcsp = true;
                switch (result)
                {
                    case ValidationResult.General:
                        resolveMailModel.CertLevel = -6;
                        break;
                    // Missing validation data gives -5 in cached mode and -8 otherwise.
                    // LastVerifytime goes back to MinValue in both cases, so the next incoming
                    // resolve validates again.
                    case ValidationResult.SignatureDataNotFound:
                        if (fromCache)
                        {
                            resolveMailModel.CertLevel = -5;
                        }
                        else
                        {
                            resolveMailModel.CertLevel = -8;
                        }
                        resolveMailModel.LastVerifytime = DateTime.MinValue;
                        break;
                    case ValidationResult.Valid:
                        resolveMailModel.CertLevel = 1;
                        break;
                    case ValidationResult.Revoke:
                        resolveMailModel.CertLevel = -3;
                        break;
                    case ValidationResult.TrustFailure:
                        resolveMailModel.CertLevel = -2;
                        break;
                    case ValidationResult.VerifyFailure:
                        resolveMailModel.CertLevel = -1;
                        break;
                    // A cached result grades the certificate from its own contents and copies the
                    // O, CN and OU subject fields into the model.
                    case ValidationResult.Cache:
                        Dictionary<string, string> dnS = CertificateUtil.AnalysisCertificateSubject(certificate);
                        string o;
                        string cn;
                        string ou;
                        CertAlgType certAlgType;
                        resolveMailModel.CertLevel = CertificateUtil.GetBraneNorLevel(certificate, out certAlgType);
                        MailCertHelper.ResolveCertFields(dnS, resolveMailModel.CertLevel, out o, out cn, out ou);
                        resolveMailModel.CertO = o;
                        resolveMailModel.CertCn = cn;
                        resolveMailModel.CertOu = ou;
                        break;
                }
            }
            catch (Exception e)
            {
            }
        }
        
        public static void AddCCSPResult(VerifyCertCachResult verifyCertCach, byte[] raw, bool isFromCache)
        {
        }

        /// <summary>
        /// A recovered body that is still application/pkcs7-mime goes through ResolveMail again.
        /// The new pass is given no context, so the account's context is looked up again.
        /// </summary>
        private static void ResolveMessageBody(ResolveMailModel resolveMailModel, MimeMessage message, List<MimeEntity> attachmentList, ResolveMailStatus resolveStatus)
        {
            if (message.Body.ContentType.MimeType == "application/pkcs7-mime")
            {
                ResolveMail(message, resolveMailModel, attachmentList, resolveStatus);
                return;
            }

            ResolveContent(message, resolveMailModel, attachmentList, resolveStatus);

            // When decryption was reported as failed but some body was still recovered, the
            // content is parsed and the warning summary and detail then replace the parsed text.
            if (resolveMailModel.ResolveResult == ResolveMailResult.EncryptedCannotDecrypt)
            {
                resolveMailModel.MailSummary = AppResource.此邮件已加密_请安装相应的证书解密此邮件;
                resolveMailModel.SummaryType = MailSummaryType.HasWaring;
                resolveMailModel.MailHtmlDetail = AppResource.此邮件已加密_请安装相应的证书解密此邮件;
            }
        }

        /// <summary>
        /// Chooses the display text, collects attachments and fills the summary. The detail and
        /// attachments are written only for non-summary resolves. Any exception sets the
        /// parse-failure text and returns false. Opening an EML file only stores the message in the
        /// model.
        /// </summary>
        private static bool ResolveContent(MimeMessage message
            , ResolveMailModel resolveMailModel
            , List<MimeEntity> attachmentList
            , ResolveMailStatus resolveStatus)
        {
            try
            {
                if (resolveStatus == ResolveMailStatus.ResolveOpenEml)
                {
                    //// 如果是通过EMl打开直接设置message为变量
                    resolveMailModel.Message = message;

                    return true;
                }

                bool isHtml = true;
                string mailContentText = message.HtmlBody;

                //// 如果Html为空 办法搜索
                if (string.IsNullOrEmpty(mailContentText) && message.Body is MimeKit.MultipartRelated)
                {
                    var htmlPart = message.BodyParts.OfType<MimeKit.TextPart>().FirstOrDefault(t => t.IsHtml);
                    if (htmlPart != null)
                    {
                        mailContentText = htmlPart.Text;
                    }
                }

                if (string.IsNullOrEmpty(mailContentText))
                {
                    isHtml = false;
                    mailContentText = message.TextBody ?? string.Empty;
                }


                // As a last resort the multipart preamble becomes the plain text. It may be null,
                // and the IsNullOrEmpty checks further on handle that.
                if (string.IsNullOrEmpty(mailContentText) && message.Body is Multipart)
                {
                    isHtml = false;
                    mailContentText = (message.Body as Multipart).Preamble;
                }

                List<MimeEntity> mimePartList;
                if (isHtml)
                {
                    // HTML mode treats as attachments any explicit attachment, any image with an
                    // "attachment" disposition, any non-image whose disposition value is not
                    // "inline" (a missing value counts), and any non-image octet-stream. Inline
                    // images are left to be embedded in the HTML.
                    mimePartList = message.BodyParts.OfType<MimePart>().Where(x =>
                        x.IsAttachment
                        || (!x.IsAttachment && x.ContentType.IsMimeType("image", "*") && x.ContentDisposition != null && x.ContentDisposition.Disposition?.ToLowerInvariant() == "attachment")
                        || (!x.IsAttachment && !x.ContentType.IsMimeType("image", "*") && x.ContentDisposition != null && x.ContentDisposition.Disposition?.ToLowerInvariant() != "inline")
                        || (!x.IsAttachment && !x.ContentType.IsMimeType("image", "*") && x.ContentType?.MimeType == "application/octet-stream"))
                        .ToList<MimeEntity>();
                }
                else
                {
                    // Plain-text mode cannot show inline images, so every image counts as an
                    // attachment, as do non-images with any disposition header and octet-stream
                    // parts.
                    mimePartList = message.BodyParts.OfType<MimePart>().Where(x =>
                                                       x.IsAttachment
                                                       || (!x.IsAttachment && x.ContentType.IsMimeType("image", "*"))
                                                       || (!x.IsAttachment && !x.ContentType.IsMimeType("image", "*") && x.ContentDisposition != null)
                                                       || (!x.IsAttachment && !x.ContentType.IsMimeType("image", "*") && x.ContentType?.MimeType == "application/octet-stream"))
                                                   .ToList<MimeEntity>();
                }

                // Octet-stream parts referenced by cid in the content are removed from the list
                // here. Their data is written into the content unless this is a summary resolve.
                HandleInLineAttach(mimePartList, resolveStatus != ResolveMailStatus.ResolveSummary, ref mailContentText);

                //// 发件人邮件中 嵌入文件
                var mimeRlreatedList = message.BodyParts.OfType<MimeKit.MessagePart>().ToList<MimeEntity>();

                CheckAttach(mimePartList, resolveMailModel);
                CheckAttach(mimeRlreatedList, resolveMailModel);

                if (!string.IsNullOrEmpty(mailContentText))
                {
                    if (isHtml)
                    {
                        mailContentText = DecodeContent(mailContentText);
                    }

                    var summary = resolveMailModel.MailSummary;
                    // An existing summary is replaced only when it is empty or one of the two
                    // placeholder texts, so a summary set earlier in the flow survives a second
                    // pass.
                    if (string.IsNullOrEmpty(summary) || summary == AppResource.此邮件已加密_请安装相应的证书解密此邮件
                                                               || summary == AppResource.此邮件大于1MB_点击下载)
                    {
                        resolveMailModel.MailSummary = GetContentSummary(mailContentText, isHtml);
                        if (resolveMailModel.MailSummary == AppResource.此邮件没有文字内容)
                        {
                            resolveMailModel.SummaryType = MailSummaryType.NoChar;
                        }
                    }
                }
                else
                {
                    resolveMailModel.MailSummary = AppResource.此邮件没有文字内容;
                    resolveMailModel.SummaryType = MailSummaryType.NoChar;
                }

                if (resolveStatus != ResolveMailStatus.ResolveSummary)
                {
                    // When the caller passes null, a local list is created, and the collected
                    // parts are used only by the calls below.
                    if (attachmentList == null)
                    {
                        attachmentList = new List<MimeEntity>();
                    }

                    if (mimePartList.Count > 0)
                    {
                        attachmentList.AddRange(mimePartList);
                    }

                    if (mimeRlreatedList.Count > 0)
                    {
                        attachmentList.AddRange(mimeRlreatedList);
                    }

                    EmptyExtensionHandle(attachmentList);

                    if (isHtml)
                    {
                        // Each non-attachment image is written into the HTML as a data URI in
                        // place of its cid reference.
                        foreach (MimeKit.MimePart mimeImagePart in message.BodyParts.OfType<MimePart>().Where(x => x.ContentType.IsMimeType("image", "*") && !x.IsAttachment))
                        {
                            ReplaceEmbedImage(mimeImagePart, ref mailContentText);
                        }
                    }

                    resolveMailModel.IsHtml = isHtml;
                    resolveMailModel.MailHtmlDetail = mailContentText;
                }
            }
            catch (Exception e)
            {
                resolveMailModel.MailHtmlDetail = resolveMailModel.MailSummary = AppResource.邮件格式解析失败;
                resolveMailModel.SummaryType = MailSummaryType.ResolveFailed;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a MimeKit Header from the text and reads its value back with the charset from
        /// CustomEncoding.GetDefault(). On any exception the text is returned as it came in.
        /// </summary>
        private static string DecodeContent(string content)
        {
            try
            {
                var header = new Header(HeaderId.Body, content);
                content = header.GetValue(Encoding.GetEncoding(CustomEncoding.GetDefault()));
            }
            catch
            {
            }

            return content;
        }

        /// <summary>
        /// Reduces HTML or plain text to a single summary of at most 150 characters. The HTML path
        /// prefers the body's inner text. When that is empty, it strips the title element and
        /// HTML-decodes the whole text instead. Image tags and remaining markup are removed before
        /// GetSummary.
        /// </summary>
        public static string GetContentSummary(string content, bool isHtml)
        {
            if (isHtml)
            {
                string formatContent = HtmlAgilityDependency.GetBodyInnerText(content);
                if (formatContent != String.Empty)
                {
                    content = formatContent;
                }
                else
                {
                    //移除title头部信息
                    content = Regex.Replace(content, @"<title[^>]*?>[\s\S]*?</title>", string.Empty, RegexOptions.IgnoreCase);
                    content = HtmlAgilityDependency.HtmlDecode(content);
                }

                //移除内部的img元素
                content = Regex.Replace(content, @"<img\b[^>]*>", "", RegexOptions.IgnoreCase);

                content = FormateMailContentHelper.ClearHtml(content, false);

                content = GetSummary(content.TrimStart());
            }
            else
            {
                content = FormateMailContentHelper.ClearLineFeed(content);
                content = GetSummary(content.TrimStart());
            }

            return content;
        }

        /// <summary>
        /// Turns runs of two or more spaces into one space and keeps the first 150 characters. For
        /// example, "a   b" becomes "a b", and a 200-character text becomes its first 150
        /// characters. Empty text becomes the no-text resource string.
        /// </summary>
        private static string GetSummary(string content)
        {
            Regex objReg = new Regex("[ ]{2,}", RegexOptions.None);
            content = objReg.Replace(content, " ");

            if (content.Length > 0)
            {
                content = content.Length > 150 ? content.Substring(0, 150) : content;
            }
            else
            {
                content = AppResource.此邮件没有文字内容;
            }

            return content;
        }

        /// <summary>
        /// Parts without content or a Content-ID are skipped. The Content-ID is regex-escaped so
        /// that characters such as '.' or '$' in it match literally.
        /// </summary>
        private static void ReplaceEmbedImage(MimePart mimePart, ref string mailContent)
        {
            if (mimePart.Content == null || mimePart.ContentId == null)
            {
                return;
            }

            string mailContentId = Regex.Escape(mimePart.ContentId);

            IMimeContent ctn = mimePart.Content;
            // The buffer is sized to the content stream's length, and its bytes are turned into
            // text with Encoding.Default to form the data URI payload.
            byte[] buffer = new byte[ctn.Stream.Length];

            int count = ctn.Stream.Read(buffer, 0, buffer.Count()); 
            string contentBase64Str = Encoding.Default.GetString(buffer);

            // The disposition check is case-sensitive: only a missing disposition or exactly
            // "inline" is embedded.
            if (mimePart.ContentDisposition == null || (mimePart.ContentDisposition != null
                && mimePart.ContentDisposition.Disposition == "inline"))
            {
                string base64Str = "data:image/jpg;base64," + contentBase64Str;
                // The lookbehind needs a space before src=" and background=". The pattern replaces
                // everything from "cid:<id>" up to the closing quote. For example,
                // src="cid:img1@x" becomes src="data:image/jpg;base64,...".
                mailContent = new Regex("(?<= src=\")cid:" + mailContentId + ".*?(?=\")").Replace(mailContent, base64Str);
                mailContent = new Regex("(?<= background=\")cid:" + mailContentId + ".*?(?=\")").Replace(mailContent, base64Str);
            }
        }

        public static void HandleInLineAttach(List<MimeEntity> attachmentList, bool isReplaceImage, ref string content)
        {
            // Matches are collected first and removed after the loop, because removing from the
            // list inside the foreach would throw.
            List<MimeEntity> removeAttchList = new List<MimeEntity>();

            foreach (var attachObj in attachmentList)
            {
                MimePart mimePartAttach = attachObj as MimePart;

                if (mimePartAttach != null && CheckAndReplaceInlineAttachment(mimePartAttach, isReplaceImage, ref content))
                {
                    removeAttchList.Add(mimePartAttach);
                }
            }

            foreach (var removeAttach in removeAttchList)
            {
                attachmentList.Remove(removeAttach);
            }
        }

        /// <summary>
        /// Returns true when an octet-stream part with content, a Content-ID, a disposition and a
        /// file name not ruled out as an image is marked "attachment" yet referenced by cid in a
        /// src or background attribute. Only then is the data written into the content, and only
        /// when isReplaceImage is set.
        /// </summary>
        private static bool CheckAndReplaceInlineAttachment(MimePart mimePart, bool isReplaceImage, ref string mailContent)
        {
            bool isMatch = false;

            try
            {
                if (mimePart.ContentType.MimeType != "application/octet-stream" || mimePart.Content == null
                    || string.IsNullOrWhiteSpace(mimePart.ContentId) || mimePart.ContentDisposition == null
                    || ImageFormatHelper.CheckAbsoluteNotImage(mimePart.FileName))
                {
                    return false;
                }

                var mailContentId = Regex.Escape(mimePart.ContentId);
                if (mimePart.ContentDisposition != null && mimePart.ContentDisposition.Disposition == "attachment")
                {
                    //// 检查内容是否包含内嵌文件
                    isMatch = CheckInlineMacth(new Regex("(?<= src=\")cid:" + mailContentId + ".*?(?=\")"), mailContent);
                    if (!isMatch)
                    {
                        isMatch = CheckInlineMacth(new Regex("(?<= background=\")cid:" + mailContentId + ".*?(?=\")"), mailContent);
                    }
                }

                //// 替换html内容中的buffer
                if (isMatch)
                {
                    // In summary mode the reference is still detected and the part is still
                    // removed from the attachments, but the content is left unchanged.
                    if (isReplaceImage)
                    {
                        IMimeContent ctn = mimePart.Content;
                        byte[] buffer = new byte[ctn.Stream.Length];

                        int count = ctn.Stream.Read(buffer, 0, buffer.Count());

                        string contentBase64Str = Encoding.Default.GetString(buffer);

                        string base64Str = "data:image/jpg;base64," + contentBase64Str;
                        mailContent = new Regex("(?<= src=\")cid:" + mailContentId + ".*?(?=\")").Replace(mailContent, base64Str);
                        mailContent = new Regex("(?<= background=\")cid:" + mailContentId + ".*?(?=\")").Replace(mailContent, base64Str);
                    }
                }
            }
            catch (Exception e)
            {
            }

            return isMatch;
        }

        /// <summary>
        /// Returns true as soon as one match is not blank. No match, or only blank matches, gives
        /// false.
        /// </summary>
        private static bool CheckInlineMacth(Regex regex, string mailContent)
        {
            bool hasStr = false;
            foreach (var testStr in regex.Matches(mailContent))
            {
                if (!string.IsNullOrWhiteSpace(testStr.ToString()))
                {
                    hasStr = true;
                    break;
                }
            }

            return hasStr;
        }

        /// <summary>
        /// Decodes the PKCS#7 content and reads the first element of its outer ASN.1 sequence as
        /// the CMS content-type OID. Enveloped data maps to EncryptedData and signed data to
        /// SignedData. Any other OID, or any parse or cast failure, gives Unlimit. A
        /// multipart/signed body is SignedData, and every other body is None.
        /// </summary>
        private static SecurityType ReCheckPKCS7Type(MimeEntity msg, ResolveMailModel resolveMailModel)
        {
            try
            {
                if (msg is MimeKit.Cryptography.ApplicationPkcs7Mime)
                {
                    MimeKit.Cryptography.ApplicationPkcs7Mime pkcs7 = msg as MimeKit.Cryptography.ApplicationPkcs7Mime;
                    using (MemoryBlockStream memoryBlockStream = new MemoryBlockStream())
                    {
                        pkcs7.Content.DecodeTo(memoryBlockStream);
                        memoryBlockStream.Position = 0;
                        DerObjectIdentifier type = (DerObjectIdentifier)Asn1Sequence.GetInstance(memoryBlockStream.ToArray())[0];
                        if (type.Id == CmsObjectIdentifiers.EnvelopedData.Id)
                        {
                            return SecurityType.EncryptedData;
                        }
                        else if (type.Id == CmsObjectIdentifiers.SignedData.Id)
                        {
                            return SecurityType.SignedData;
                        }

                        return SecurityType.Unlimit;
                    }
                }

                if (msg is MimeKit.Cryptography.MultipartSigned)
                {
                    return SecurityType.SignedData;
                }

                return SecurityType.None;
            }
            catch
            {
                return SecurityType.Unlimit;
            }
        }

        /// <summary>
        /// Sets HasAttachment to true on the first entry that is not a MimePart, or is a MimePart
        /// whose file extension is not p7s. It never sets the flag to false, so an earlier true is
        /// kept.
        /// </summary>
        public static void CheckAttach(List<MimeEntity> attachmentList, ResolveMailModel resolveMailModel)
        {
            foreach (var attach in attachmentList)
            {
                var mimePart = attach as MimePart;
                if (mimePart != null)
                {
                    if (ImageFormatHelper.GetFileExtension(mimePart.FileName) != "p7s")
                    {
                        resolveMailModel.HasAttachment = true;
                        break;
                    }
                }
                else
                {
                    resolveMailModel.HasAttachment = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds an extension only to plain-text parts whose file name has none, so "readme" becomes
        /// "readme.txt". Other parts without an extension keep their name, because fileExtension
        /// stays empty for them.
        /// </summary>
        private static void EmptyExtensionHandle(List<MimeEntity> attchList)
        {
            if (attchList == null || attchList.Count == 0)
            {
                return;
            }

            foreach (var attach in attchList)
            {
                var mimePart = attach as MimePart;
                if (mimePart != null && !string.IsNullOrEmpty(mimePart.FileName))
                {
                    var fileExtension = ImageFormatHelper.GetFileExtension(mimePart.FileName);
                    if (string.IsNullOrEmpty(fileExtension))
                    {
                        if (mimePart is TextPart)
                        {
                            var textPart = mimePart as TextPart;
                            if (textPart != null && textPart.IsPlain)
                            {
                                fileExtension = "txt";
                            }
                        }

                        if (string.IsNullOrEmpty(Path.GetExtension(mimePart.FileName)) && !string.IsNullOrEmpty(fileExtension))
                        {
                            mimePart.FileName = string.Concat(mimePart.FileName, ".", fileExtension);
                        }
                    }
                }
            }
        }
    }
}
