/*
 * Builds outgoing MimeMessage objects, optionally signs or encrypts them with S/MIME, sends them
 * over SMTP with MailKit, and turns the send outcome into text for the user. CreateMimeMessage
 * assembles the sender, recipients, body, attachments and headers. For HTML bodies it uses
 * GetBodyBuilder, which turns inline data:image URIs into linked resources referenced by cid.
 * HandleMail then replaces message.Body with a signed and/or encrypted entity, so the body must be
 * complete before it runs. SendMail reports its outcome through a ref SmtpSendStatus, which
 * PromptSendError maps to a resource string and a MailSendStatus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MimeKit;
using MimeKit.Cryptography;
using MimeKit.Utils;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.OAuth;
using Branenor.Portable.PKI;
using MailKit.Net.Smtp;
using Branenor.Portable.Common.Enum;
using System.Text.RegularExpressions;


namespace Branenor.Portable.Helper
{
    /// <summary>
    /// 类名：SmtpHelper.cs
    /// 说明： 邮件发送的辅助类
    /// </summary>
    public class SmtpHelper
    {
        /// <summary>
        /// 生成系统使用的消息对象
        /// </summary>
        /// <param name="subject">邮件标题</param>
        /// <param name="bodyHtml">邮件HTML内容</param>
        /// <param name="accountModel">发件人账户信息</param>
        /// <param name="toDic">收件人信息</param>
        /// <param name="ccDic">抄送人信息</param>
        /// <param name="bccDic">密送人信息</param>
        /// <param name="attachmentDic">附件集合</param>
        /// <param name="groupInfo">当前邮件所属的群组信息</param>
        /// <param name="isHtml">是否为Html邮件</param>
        /// <returns></returns>
        public static MimeMessage CreateMimeMessage(string subject, string bodyHtml, MailAccountModel accountModel, List<ContactInfo> toDic, List<ContactInfo> ccDic = null, List<ContactInfo> bccDic = null, Dictionary<string, AttachmentViewModel> attachmentDic = null, string groupInfo = null, bool isHtml = false, bool hasReadReceipt = false)
        {
            //正文内容
            BodyBuilder body = GetBodyBuilder(bodyHtml, isHtml);

            //动态构建消息内容
            MimeMessage message = new MimeMessage()
            {
                Subject = subject
            };

            //发件人
            if (string.IsNullOrEmpty(accountModel.NickName))
            {
                // The fallback is written back into the caller's MailAccountModel, so an empty
                // NickName stays replaced by the address after this call.
                accountModel.NickName = accountModel.MailAccount;
            }
            // message is new here, so From holds exactly this one mailbox. AddReadReceipt later
            // reads it through GetSenderMailAddress.
            message.From.Add(new MailboxAddress(accountModel.NickName, accountModel.MailAccount));

            //添加邮件接收人
            GetMailboxAddress(message.To, toDic);

            //添加抄送人
            GetMailboxAddress(message.Cc, ccDic);

            //添加密送人
            GetMailboxAddress(message.Bcc, bccDic);

            //添加附件
            if (attachmentDic != null)
            {
                // Only the dictionary values are used; the keys play no part in building the
                // message.
                foreach (var item in attachmentDic)
                {
                    // Encoding.UTF8 makes the attachment's name parameter a utf-8 B encoded-word
                    // and its charset utf-8.
                    ContentType contentType = SmtpHelper.GetContentType(item.Value.AttachmentName, Encoding.UTF8);
                    // Attachments are added to the BodyBuilder before ToMessageBody, so they end
                    // up in the same multipart tree as the text and the linked images.
                    body.Attachments.Add(item.Value.AttachmentName, item.Value.Bytes, contentType);
                }
            }
            message.Body = body.ToMessageBody();
            // The top-level Content-Type charset is forced to utf-8 after building, whatever kind
            // of part ToMessageBody produced.
            message.Body.ContentType.Charset = "utf-8";
            //群组信息
            if (!string.IsNullOrEmpty(groupInfo))
            {
                // Custom header carrying the group identifier; it is added only when a non-empty
                // group is given.
                message.Headers.Add("groupid", groupInfo);
            }
            //添加邮件头
            message.Headers.Add(HeaderId.Organization, "mail-service.example");

            //配置ContentDisposition属性为参数值进行RFC2047编码
            foreach (var part in message.BodyParts)
            {
                // Parts without a Content-Disposition are skipped. For the rest, every parameter,
                // such as the filename, is written as an RFC 2047 encoded-word instead of using
                // RFC 2231 encoding.
                if (part.ContentDisposition != null)
                {
                    foreach (var p in part.ContentDisposition.Parameters)
                    {
                        p.EncodingMethod = ParameterEncodingMethod.Rfc2047;
                    }
                }
            }

            if (message.Attachments != null)
            {
                foreach (MimeEntity attachment in message.Attachments)
                {
                    // Plain-text attachments that MimeKit left as 7bit are switched to base64, so
                    // their bytes travel encoded rather than as raw text lines.
                    if (attachment.IsAttachment && attachment is TextPart)
                    {
                        var textPart = attachment as TextPart;
                        if (textPart != null && (textPart.IsPlain && textPart.ContentTransferEncoding == ContentEncoding.SevenBit))
                        {
                            textPart.ContentTransferEncoding = ContentEncoding.Base64;
                        }
                    }
                }
            }
            //回执
            if (hasReadReceipt)
            {
                // Adds only a Disposition-Notification-To header; it relies on From, which was
                // filled above.
                AddReadReceipt(message);
            }


            return message;

        }

        /// <summary>
        /// 获取收件人信息
        /// </summary>
        /// <param name="maillist">联系人实体</param>
        /// <returns>收件人信息</returns>
        private static void GetMailboxAddress(InternetAddressList internetAddressList, List<ContactInfo> mailList)
        {
            // Null or empty lists add nothing, which is how the optional cc and bcc arguments are
            // skipped.
            if (mailList == null || mailList.Count <= 0)
            {
                return;
            }

            foreach (ContactInfo recInfo in mailList)
            {
                string nickName = recInfo.NickName;
                // A null, empty or whitespace display name falls back to the address itself, so
                // the address then appears both as the name and as the mailbox.
                if (string.IsNullOrWhiteSpace(nickName))
                {
                    nickName = recInfo.MailAddress;
                }
                internetAddressList.Add(new MailboxAddress(nickName, recInfo.MailAddress));
            }
        }

        /// <summary>
        /// 获取内容类型
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="encoding">编码</param>
        /// <param name="encodeType">编码格式</param>
        /// <returns>内容类型</returns>
        public static ContentType GetContentType(string fileName, Encoding encoding, string encodeType = "Q")
        {
            // The MIME type is taken from the file extension by MimeTypes; an unknown extension
            // gives application/octet-stream.
            var contentType = ContentType.Parse(MimeTypes.GetMimeType(fileName));
            // The name parameter gets the Base64 encoded-word from GetFileNameB64, and Charset is
            // the encoding's WebName, for example utf-8 for Encoding.UTF8.
            contentType.Name = GetFileNameB64(fileName, encoding);
            contentType.Charset = encoding.WebName;

            return contentType;
        }

        /// <summary>
        /// base64编码方式
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="encoding">编码</param>
        /// <returns></returns>
        private static string GetFileNameB64(string fileName, Encoding encoding)
        {
            string enCodeStr = StringFormatHelper.Base64Encode(fileName, encoding);

            // Builds an RFC 2047 encoded-word of the form =?charset?B?data?= with a lower-cased
            // charset; for Encoding.UTF8 the prefix is =?utf-8?B?.
            string result = "=?" + encoding.WebName.ToLowerInvariant() + "?B?" + enCodeStr +
                            "?=";

            return result;
        }

        /// <summary>
        /// QP编码方式
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="encoding">编码</param>
        /// <returns></returns>
        private static string GetFileNameQP(string fileName, Encoding encoding)
        {
            string enCodeStr = StringFormatHelper.QuotedPrintableEncode(fileName, encoding);

            // Same encoded-word layout as GetFileNameB64, but with the Q marker and
            // quoted-printable data from StringFormatHelper.
            string result = "=?" + encoding.WebName.ToLowerInvariant() + "?Q?" + enCodeStr +
                            "?=";

            return result;
        }

        /// <summary>
        /// 创建邮件正文
        /// </summary>
        /// <param name="body">正文内容</param>
        /// <param name="isHtml">是否为网页类型</param>
        /// <returns>正文</returns>
        public static BodyBuilder GetBodyBuilder(string body, bool isHtml)
        {
            BodyBuilder builder = new BodyBuilder();

            // A null or empty body returns an empty builder, so neither TextBody nor HtmlBody is
            // set.
            if (string.IsNullOrEmpty(body))
            {
                return builder;
            }

            if (isHtml)
            {
                //处理正文html
                body = FormateMailContentHelper.DisabledContenteditable(body);

                // A null or whitespace-only result of DisabledContenteditable is normalized to an
                // empty string, so the Regex.Matches calls below never get null.
                body = string.IsNullOrWhiteSpace(body) ? string.Empty : body;

                //处理背景图
                bool hasBack = false;
                // Captures the text after background="data:image up to the next double quote,
                // lazily and across newlines. For background="data:image/png;base64,AAAA" the
                // match is /png;base64,AAAA.
                Regex regex = new Regex(@"(?<=background=""data:image)[\s\S]*?(?=\"")", RegexOptions.IgnoreCase);
                var matchCollection = regex.Matches(body);
                // The matches were collected from the body before this loop, so the replacements
                // made inside it do not change which images are visited.
                for (int i = 0; i < matchCollection.Count; i++)
                {
                    var img = matchCollection[i].Value;
                    string imgBase64String = img;

                    //判断是否是第一个背景图
                    if (!hasBack)
                    {
                        //清除src内联的背景图
                        body = body.Replace("src=\"data:image" + img + "\"", "");
                        // Only for the first background image, src and v:src attributes carrying
                        // the same data URI are removed, so that image is kept only as a
                        // background.
                        body = body.Replace("v:src=\"data:image" + img + "\"", "");
                        hasBack = true;
                    }

                    // Strips encoded line breaks from the captured data and writes the cleaned
                    // text back over every occurrence in the body. This way the later passes
                    // decode one continuous base64 string.
                    imgBase64String = FilterEscapeCharacter(imgBase64String);
                    body = body.Replace(img, imgBase64String);
                }

                //处理内联图片
                List<string> imageList = new List<string>();
                // Same capture pattern for src attributes. These are converted first, with
                // resource names starting images100.
                regex = new Regex(@"(?<=src=""data:image)[\s\S]*?(?=\"")", RegexOptions.IgnoreCase);
                // imageList is shared by both passes, so an identical data URI becomes a linked
                // resource at most once.
                body = HandleInlineImage(builder, regex, body, imageList, "images100");

                //背景和内联可能出现的关键字不一样
                regex = new Regex(@"(?<=background=""data:image)[\s\S]*?(?=\"")", RegexOptions.IgnoreCase);
                // Second pass over background attributes; any data URIs still left become
                // resources named from images200.
                body = HandleInlineImage(builder, regex, body, imageList, "images200");
                imageList = null;

                // Only the HTML path goes through the image handling; plain text is stored
                // unchanged as TextBody.
                builder.HtmlBody = body;
            }
            else
            {
                builder.TextBody = body;
            }

            return builder;
        }


        /// <summary>
        /// Turns each data:image URI matched by reg into a linked resource and replaces the URI in
        /// the body with a cid: reference. The match index i goes into the resource name, so the
        /// first match of the src pass is named images1000.jpg whatever the real image type is.
        /// </summary>
        private static string HandleInlineImage(BodyBuilder builder, Regex reg, string body, List<string> imageList, string fileName)
        {
            // The matches come from the body passed in, so text replaced inside the loop does not
            // shift which images are visited.
            var matchCollection = reg.Matches(body);
            for (int i = 0; i < matchCollection.Count; i++)
            {
                var img = matchCollection[i].Value;
                // Adds back the data:image prefix that the lookbehind left out, giving the full
                // URI exactly as it appears in the body.
                string imgBase64String = @"data:image";
                imgBase64String += img;

                //处理img标签,不处理同样的img
                if (!imageList.Contains(imgBase64String))
                {
                    imageList.Add(imgBase64String);
                    // Takes the text after the first comma, which is the base64 payload of a URI
                    // like data:image/png;base64,AAAA. Anything after a second comma is dropped.
                    string file_str = imgBase64String.Split(',')[1];

                    //过滤字符串里的换行等特殊字符
                    file_str = FilterEscapeCharacter(file_str);

                    byte[] fileStream = null;

                    // Invalid base64 leaves fileStream null. That image is then skipped and its
                    // data URI stays inline in the body.
                    try
                    {
                        fileStream = Convert.FromBase64String(file_str);
                    }
                    catch
                    {

                    }

                    if (fileStream != null)
                    {
                        var linkedResource = builder.LinkedResources.Add(fileName + i + ".jpg", fileStream);
                        // Each decoded image gets a fresh Content-Id from MimeUtils. Every
                        // occurrence of the full URI in the body is then replaced with cid: plus
                        // that id, which is why duplicates are filtered through imageList first.
                        linkedResource.ContentId = MimeUtils.GenerateMessageId();

                        //替换内容
                        body = body.Replace(imgBase64String, "cid:" + linkedResource.ContentId);
                    }
                }
            }

            return body;
        }


        private static string FilterEscapeCharacter(string imgBase64String)
        {
            // Null, empty or whitespace input returns an empty string. Otherwise the character
            // references for line feed and carriage return are removed, so AAAA&#10;BBBB becomes
            // AAAABBBB.
            if (!string.IsNullOrWhiteSpace(imgBase64String))
            {
                if (imgBase64String.Contains("&#10;"))
                {
                    imgBase64String = imgBase64String.Replace("&#10;", "");
                }
                if (imgBase64String.Contains("&#13;"))
                {
                    imgBase64String = imgBase64String.Replace("&#13;", "");
                }

                return imgBase64String;
            }

            return string.Empty;
        }

        /// <summary>
        /// 邮件已读回执
        /// </summary>
        private static void AddReadReceipt(MimeMessage message)
        {
            // Any failure while reading the sender or adding the header is swallowed, so a missing
            // receipt header never stops message creation.
            try
            {
                //发送已读回执
                string mailAddress = GetSenderMailAddress(message.From);
                if (string.IsNullOrEmpty(mailAddress))
                {
                    return;
                }
                // The receipt request is addressed to the first From mailbox.
                message.Headers.Add(HeaderId.DispositionNotificationTo, mailAddress);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 获取发送人地址
        /// <param name="internetAddressList"></param>
        /// </summary>
        /// <returns></returns>
        public static string GetSenderMailAddress(InternetAddressList internetAddressList)
        {
            // Returns null for a null or empty list, and also when the first entry is a group
            // rather than a mailbox; later entries are never examined.
            if (internetAddressList == null || internetAddressList.Count == 0)
            {
                return null;
            }

            MailboxAddress senderAddress = internetAddressList[0] as MailboxAddress;
            if (senderAddress == null)
            {
                return null;
            }

            return senderAddress.Address;
        }

        /// <summary>
        /// 处理邮件对象（签名、加密、签名并加密等）
        /// </summary>
        /// <param name="userModel">发件人账户信息</param>
        /// <param name="message">邮件信息</param>
        /// <param name="allRecievers">所有的收件人</param>
        /// <param name="securityType">安全类型</param>
        /// <param name="signCerInfo">签名证书</param>
        /// <param name="encryptCertInfo">加密证书</param>
        /// <param name="signCerInfoRSA">RSA签名证书</param>
        /// <param name="encryptCertInfoRSA">RSA加密证书</param>
        /// <param name="cerList">接收人证书列表</param>
        /// <param name="isAddTimeStamp">是否添加时间戳</param>
        /// <param name="algType">算法类型</param>
        /// <returns></returns>
        public static bool HandleMail(MailAccountModel userModel, MimeMessage message, Dictionary<string, string> allRecievers, SM2EmailAdapter.GetSignerWithV5 getSignerWithV5,
            SecurityType securityType = SecurityType.None, CertificateInfo signCerInfo = null, CertPublicKeyInfo encryptCertInfo = null, CertificateInfo signCerInfoRSA = null, CertPublicKeyInfo encryptCertInfoRSA = null,
            List<CertPublicKeyInfo> cerList = null, bool isAddTimeStamp = true, CertAlgType algType = CertAlgType.SM2V5)

        {
            try
            {
                // Dispatches on securityType. None and any unlisted value leave the message
                // untouched and still return true.
                switch (securityType)
                {
                    case SecurityType.PSign:
                        MailSign(signCerInfo, encryptCertInfo, signCerInfoRSA, encryptCertInfoRSA, message, userModel.DigestAlgorithm, isAddTimeStamp, getSignerWithV5);
                        break;

                    case SecurityType.Encrypt:
                        // The sender's own certificate is left out only when choosing an algorithm
                        // the other recipients support. The full cerList, sender included, is
                        // still used as the recipient set.
                        var rsarecCertlist = cerList.Where(cert => cert.CerEmail != userModel.MailAccount)?.ToList();
                        var algRSAType = MailCertHelper.GetRecipientsSupportEncryptionAlgorithm(rsarecCertlist);
                        // MailEncrypt encrypts for every certificate in cerList with the algorithm
                        // chosen here.
                        MailEncrypt(cerList, message, allRecievers, MailCertHelper.TryParseEncryptionAlgorithm(algRSAType));
                        break;

                    case SecurityType.PSignEncrypt:
                        var rsarecCertlistSE = cerList.Where(cert => cert.CerEmail != userModel.MailAccount)?.ToList();
                        var algRSATypeSE = MailCertHelper.GetRecipientsSupportEncryptionAlgorithm(rsarecCertlistSE);
                        // Same algorithm choice as the Encrypt case, followed by a single combined
                        // sign-and-encrypt step.
                        MailSignAndEncrypt(signCerInfo, encryptCertInfo, allRecievers, signCerInfoRSA, encryptCertInfoRSA, cerList, message, userModel.DigestAlgorithm, MailCertHelper.TryParseEncryptionAlgorithm(algRSATypeSE), isAddTimeStamp, getSignerWithV5);
                        break;
                    case SecurityType.None:
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from certificate handling, signing or encryption is swallowed and
                // reported only as false, with no detail passed back.
                return false;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="userModel">账户信息</param>
        /// <param name="mailServer">邮件服务器</param>
        /// <param name="message">邮件内容</param>
        /// <param name="smtpSendStatus">发送状态</param>
        public static void SendMail(MailAccountModel userModel, IMailServer mailServer, MimeMessage message, ref SmtpSendStatus smtpSendStatus, OAuthConstants.DecryptMsg _decryptHander, OAuthConstants.EncryptMsg _encryptHander)
        {
            // The client is disposed when the method leaves, whether on success, after an early
            // return, or after a rethrow.
            using (MailKit.Net.Smtp.SmtpClient client = new SmtpClient())
            {
                try
                {
                    ////获取accessToken，刷新过期accessToken
                    var baseOAuth = new OAuth.BaseOAuthHelper(userModel.MailAccount, _decryptHander, _encryptHander);
                    // Asks BaseOAuthHelper for a new token for the account, using the given
                    // decrypt and encrypt handlers, before the connection is made.
                    baseOAuth.GetNewToken(userModel);

                    ////连接至smtp服务器
                    mailServer.ConnectServer(client, userModel.SmtpMailServer, userModel.OAServerType);

                    // If the connection did not come up, the status becomes BeyondSendLimit, which
                    // PromptSendError shows as a failure to connect to the mail server.
                    if (!client.IsConnected)
                    {
                        smtpSendStatus = SmtpSendStatus.BeyondSendLimit;
                        return;
                    }

                    ////smtp服务器验证
                    NetworkCredential credential = new NetworkCredential(userModel.UserName, userModel.Priority);
                    // Credentials are built from UserName and Priority. If IsAuthenticated is
                    // false after this call, the status becomes IsNotAuthenticated.
                    client.Authenticate(credential);
                    if (!client.IsAuthenticated)
                    {
                        smtpSendStatus = SmtpSendStatus.IsNotAuthenticated;
                        return;
                    }

                    ////发送邮件
                    client.Send(message, CancellationToken.None, new TransferProgress());
                    // OK is set as soon as Send returns, before Disconnect. An exception from
                    // Disconnect therefore overwrites it in the matching catch and is rethrown.
                    smtpSendStatus = SmtpSendStatus.OK;

                    //断开连接
                    client.Disconnect(true);
                }
                catch (NullReferenceException ex)
                {
                    // Each catch records a status in the ref argument and then rethrows. Callers
                    // must handle the exception but can still read the recorded reason.
                    smtpSendStatus = SmtpSendStatus.ThirdParty;
                    throw (ex);
                }
                catch (SmtpCommandException ex)
                {
                    smtpSendStatus = SmtpSendStatus.SmtpCommandException;
                    throw (ex);
                }
                catch (Exception ex)
                {
                    smtpSendStatus = SmtpSendStatus.Unknown;
                    throw (ex);
                }
            }
        }

        /// <summary>
        /// 邮件签名
        /// </summary>
        /// <param name="signCerInfo">签名证书</param>
        /// <param name="encryptCertInfo">加密证书</param>
        /// <param name="signCerInfoRSA">RSA的签名证书</param>
        /// <param name="encryptCertInfoRSA">RSA的加密证书</param>
        /// <param name="message">邮件内容</param>
        public static void MailSign(CertificateInfo signCerInfo, CertPublicKeyInfo encryptCertInfo, CertificateInfo signCerInfoRSA, CertPublicKeyInfo encryptCertInfoRSA, MimeMessage message, DigestAlgorithmType digestAlgorithmType, bool isAddTimeStamp, SM2EmailAdapter.GetSignerWithV5 getSignerWithV5)
        {
            // Registers TemporarySecureMimeContext as the S/MIME context before any CMS work; all
            // three crypto methods repeat this on every call.
            CryptographyContext.Register(typeof(TemporarySecureMimeContext));

            CmsSigner signer = null;
            SM2EmailAdapter adapter = new SM2EmailAdapter()
            {
                currentType = SecurityType.PSign,
                EncryptCertInfo = encryptCertInfo,
                IsAddTimeStamp = isAddTimeStamp,
                Message = message,
                SignCerInfo = signCerInfo,
                DefaultRSASignCertificateInfo = signCerInfoRSA,
                DefaultRSAEncryptCertificateInfo = encryptCertInfoRSA,
                getSigner = getSignerWithV5
            };
            // The adapter fills signer through the ref argument, using the certificates and signer
            // callback set above. The current body is then wrapped as application/pkcs7-mime
            // signed data.
            adapter.AdaptSign(ref signer);

            // body已经加工处理过，进行重新赋值
            message.Body = ApplicationPkcs7Mime.Sign(signer, message.Body);
        }

        /// <summary>
        /// 邮件加密
        /// </summary>
        /// <param name="cerList">接收人证书列表</param>
        /// <param name="message">邮件内容</param>
        /// <param name="encryptionAlgorithmType">加密算法</param>
        public static void MailEncrypt(List<CertPublicKeyInfo> cerList, MimeKit.MimeMessage message, Dictionary<string, string> allRecievers, EncryptionAlgorithmType encryptionAlgorithmType)
        {
            CryptographyContext.Register(typeof(TemporarySecureMimeContext));

            //加密的证书列表
            CmsRecipientCollection recipients = new CmsRecipientCollection();
            foreach (CertPublicKeyInfo cerInfo in cerList)
            {
                // Each recipient is built from the certificate bytes in Raw and identified by
                // issuer and serial number.
                MemoryStream ms = new MemoryStream(cerInfo.Raw);
                // Rc2128Cbc is mapped to RC2128 by hand, because a name lookup of Rc2128Cbc finds
                // no MimeKit member and would fall back to Aes256. Every other value goes through
                // TryParseEncryptionAlgorithmType.
                recipients.Add(new CmsRecipient(ms, MimeKit.Cryptography.SubjectIdentifierType.IssuerAndSerialNumber)
                {
                    EncryptionAlgorithms = new EncryptionAlgorithm[] { encryptionAlgorithmType == EncryptionAlgorithmType.Rc2128Cbc ? EncryptionAlgorithm.RC2128 : TryParseEncryptionAlgorithmType(encryptionAlgorithmType) },
                });
            }

            //加密进行
            message.Body = ApplicationPkcs7Mime.Encrypt(recipients, message.Body);
        }

        /// <summary>
        /// 邮件签名并加密
        /// </summary>
        /// <param name="signCerInfo">签名证书</param>
        /// <param name="cerList">接收人证书列表</param>
        /// <param name="message">邮件内容</param>
        /// <param name="digestAlgorithmType">机密算法</param>
        /// <param name="encryptionAlgorithmType">加密算法</param>
        /// <param name="isAddTimeStamp">是否添加时间戳</param>
        public static void MailSignAndEncrypt(CertificateInfo signCerInfo, CertPublicKeyInfo encryptCertInfo, Dictionary<string, string> allRecievers, CertificateInfo signCerInfoRSA, CertPublicKeyInfo encryptCertInfoRSA, List<CertPublicKeyInfo> cerList,
            MimeKit.MimeMessage message, DigestAlgorithmType digestAlgorithmType, EncryptionAlgorithmType encryptionAlgorithmType, bool isAddTimeStamp, SM2EmailAdapter.GetSignerWithV5 getSignerWithV5)
        {
            CryptographyContext.Register(typeof(TemporarySecureMimeContext));

            CmsSigner signer = null;

            //加密的证书列表
            CmsRecipientCollection recipients = null;

            SM2EmailAdapter adapter = new SM2EmailAdapter()
            {
                CerList = cerList,
                currentType = SecurityType.PSignEncrypt,
                EncryptCertInfo = encryptCertInfo,
                EncryptionAlgorithmType = encryptionAlgorithmType,
                IsAddTimeStamp = isAddTimeStamp,
                Message = message,
                SignCerInfo = signCerInfo,
                DefaultRSASignCertificateInfo = signCerInfoRSA,
                DefaultRSAEncryptCertificateInfo = encryptCertInfoRSA,
                allRecievers = allRecievers,
                getSigner = getSignerWithV5
            };

            // The adapter fills both signer and recipients through ref arguments. The body is then
            // signed and encrypted with them in one step.
            adapter.AdaptSignAndEncrypt(ref signer, ref recipients);

            ////加密并签名进行
            message.Body = MimeKit.Cryptography.ApplicationPkcs7Mime.SignAndEncrypt(signer, recipients, message.Body);
        }

        /// <summary>
        /// 把DigestAlgorithm枚举类型字符尝试转化为DigestAlgorithm类型，不成功则设为Sha256
        /// </summary>
        /// <param name="digestAlgorithmType"></param>
        /// <returns></returns>
        private static DigestAlgorithm TryParseDigestAlgorithmType(DigestAlgorithmType digestAlgorithmType)
        {
            // Maps by member name: a DigestAlgorithmType member with the same name as a
            // DigestAlgorithm member maps to it, and any name without a match gives Sha256.
            if (Enum.TryParse(digestAlgorithmType.ToString(), out DigestAlgorithm temp))
            {
                return temp;
            }
            return DigestAlgorithm.Sha256;
        }

        /// <summary>
        /// 把EncryptionAlgorithm枚举类型字符尝试转化为EncryptionAlgorithm类型，不成功则设为Aes256
        /// </summary>
        /// <param name="encryptionAlgorithmType"></param>
        /// <returns></returns>
        private static EncryptionAlgorithm TryParseEncryptionAlgorithmType(EncryptionAlgorithmType encryptionAlgorithmType)
        {
            // Same name-based mapping; a value with no same-named EncryptionAlgorithm member gives
            // Aes256.
            if (Enum.TryParse(encryptionAlgorithmType.ToString(), out EncryptionAlgorithm temp))
            {
                return temp;
            }
            return EncryptionAlgorithm.Aes256;
        }

        /// <summary>
        /// 提示发送失败的原因
        /// </summary>
        /// <param name="smtpSendStatus">发送的状态</param>
        /// <param name="mailSendStatus">邮件发送状态</param>
        /// <returns>发送失败的原因</returns>
        public static string PromptSendError(SmtpSendStatus smtpSendStatus, ref MailSendStatus mailSendStatus)
        {
            // Statuses not listed return an empty string and leave mailSendStatus as the caller
            // passed it.
            string promptValue = string.Empty;
            switch (smtpSendStatus)
            {
                case SmtpSendStatus.OK:
                    mailSendStatus = MailSendStatus.SendSucced;
                    promptValue = Res.AppResource.邮件发送成功;
                    break;
                // ConnectServerFail and BeyondSendLimit both end as OtherFailed, though each has
                // its own message.
                case SmtpSendStatus.ConnectServerFail:
                    promptValue = Res.AppResource.网络连接失败_邮件发送失败;
                    mailSendStatus = MailSendStatus.OtherFailed;
                    break;
                case SmtpSendStatus.IsNotAuthenticated:
                    promptValue = Res.AppResource.账号或者密码错误_邮件发送失败;
                    mailSendStatus = MailSendStatus.AuthenticationFailed;
                    break;

                case SmtpSendStatus.BeyondSendLimit:
                    promptValue = Res.AppResource.连接邮件服务器失败_邮件发送失败;
                    mailSendStatus = MailSendStatus.OtherFailed;
                    break;
                case SmtpSendStatus.SmtpCommandException:
                    promptValue = Res.AppResource.邮件服务器出错_邮件发送失败;
                    // SmtpCommandException, Unknown and GetCertificateFail are all reported as
                    // AuthenticationFailed, while each shows a different message.
                    mailSendStatus = MailSendStatus.AuthenticationFailed;
                    break;
                case SmtpSendStatus.Unknown:
                    promptValue = Res.AppResource.邮件发送失败;  
                    mailSendStatus = MailSendStatus.AuthenticationFailed;
                    break;
                case SmtpSendStatus.GetCertificateFail:
                    promptValue = "获取证书失败_邮件发送失败";  
                    mailSendStatus = MailSendStatus.AuthenticationFailed;
                    break;
                case SmtpSendStatus.AttachmentDNE:
                    promptValue = Res.AppResource.附件可能是恶意代码_建议删除此邮件_;
                    // AttachmentDNE is the only status mapped to MailDeleteSuggestion.
                    mailSendStatus = MailSendStatus.MailDeleteSuggestion;
                    break;
                default:
                    break;
            }
            return promptValue;
        }
    }
}
