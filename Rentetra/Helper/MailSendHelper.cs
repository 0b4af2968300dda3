/*
 * Builds and sends outgoing mail for an account and reports progress back to the stored mail
 * record and to pages. The main path is Send. It parses a stored draft body and unwraps it when it
 * was saved signed or encrypted. It then collects every address from From, To, Cc and Bcc into one
 * dictionary and expands group contacts for GOOGLEEM accounts. The inner Send gathers recipient
 * certificates, passes everything to SmtpHelper.HandleMail, scans attachments and hands the
 * message to SendEmail. SendExportPfxMail is a separate path that mails an exported certificate to
 * the account itself and records a sent copy, while status changes go through MailBLL and
 * MessagingCenter broadcasts.
 */
namespace Rentetra.Helper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MimeKit;
    using Branenor.Portable.Business;
    using Branenor.Portable.Common.Enum;
    using Branenor.Portable.Common.Enum.Mail;
    using Branenor.Portable.Dependencies;
    using Branenor.Portable.Helper;
    using Branenor.Portable.Model;
    using Branenor.Portable.OAuth;
    using Branenor.Portable.PKI;
    using Branenor.Portable.Res;
    using Branenor.Portable.ViewModel;
    using Rentetra.Comm;
    using Rentetra.Dependencies;
    using Rentetra.SDK.Enum;
    using Xamarin.Forms;

    /// <summary>
    /// Every member is static, so callers never create an instance; the only shared state is the
    /// two BLL fields below.
    /// </summary>
    public class MailSendHelper
    {
        #region 参数
        /// <summary>
        /// Created once when the class is first used and shared by every caller; SendEmail writes
        /// its error log through it.
        /// </summary>
        public static LogBLL BllLog = BusinessFactory.GetInstance<LogBLL>();

        /// <summary>
        /// Shared mail record store; the status notification methods persist through it before
        /// broadcasting.
        /// </summary>
        public static MailBLL BllMail = BusinessFactory.GetInstance<MailBLL>();
        #endregion
        /// <summary>
        /// Routes on the account's receive server type. GOOGLEEM accounts send through their entry
        /// in CurrentApp.MailHelperDic, and every other type goes through SmtpHelper.SendMail with
        /// the AES decrypt and encrypt delegates passed in. The outcome is reported only through
        /// smtpSendStatus; nothing is returned or thrown.
        /// </summary>
        public static void SendEmail(MailAccountModel userModel, IMailServer mailServer, MimeMessage message, ref SmtpSendStatus smtpSendStatus)
        {
            try
            {
                if (userModel.ReceiveMailServer.ServerType == MailProtocolType.GOOGLEEM)
                {
                    // The dictionary indexer throws when the account has no helper registered; the
                    // catch below logs that.
                    var result = CurrentApp.MailHelperDic[userModel.MailAccount].SendEmail(message);
                    // The helper reports only a bool, so it is mapped onto SuccessfulExecution or
                    // SendExcepiont, overwriting any value the caller passed in.
                    smtpSendStatus = result ? SmtpSendStatus.SuccessfulExecution : SmtpSendStatus.SendExcepiont;
                }
                else
                {
                    // On this path smtpSendStatus is handed on by reference, so SmtpHelper sets
                    // its final value.
                    SmtpHelper.SendMail(userModel, mailServer, message, ref smtpSendStatus, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt);
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. smtpSendStatus, where it still says
                // success, is then set to SendExcepiont.
                if (smtpSendStatus == SmtpSendStatus.Success)
                    smtpSendStatus = SmtpSendStatus.SendExcepiont;
                // Message and stack trace are written together as one error log entry.
                BllLog.AddErrorLog("MailSendHelper.SendEmail错误信息:" + ex.Message + "，堆栈信息：" + ex.StackTrace);
            }
        }
        #region 发送导出图书证书邮件
        /// <summary>
        /// 发送导出证书邮件
        /// </summary>
        /// <param name="certByte">证书byte</param>
        /// <param name="certUseType">证书使用类型</param>
        /// <returns></returns>
        public static SmtpSendStatus SendExportPfxMail(MailAccountModel accountModel, IMailServer mailServer, String fileName, Byte[] certByte, CertUsableType certUseType, CertSourceType sourceType)
        {
            // Any exception while building or sending ends in SendExcepiont, so the caller never
            // sees an exception from this method.
            try
            {
                //收件人地址
                List<ContactInfo> mailFrom = new List<ContactInfo>();
                // The account's own address is the only entry: the exported certificate is mailed
                // back to the account, and the same list later labels the sent-folder copy.
                mailFrom.Add(new ContactInfo()
                {
                    NickName = accountModel.NickName,
                    MailAddress = accountModel.MailAccount
                });

                // Three texts are derived from the source and use type: a short label for the
                // body, a longer label, and the English subject line. fileName also gets a type
                // prefix and the current date.
                string strCerUseType = string.Empty;
                string strCerUseType2 = string.Empty;
                string strCerUseTypeEng = string.Empty;
                if (sourceType == CertSourceType.PFX)
                {
                    strCerUseType = string.Format("{0}/{1}", AppResource.加密, AppResource.签名);
                    strCerUseType2 = string.Format("{0}/{1}", AppResource.邮件加密解密, AppResource.邮件签名);
                    // For example, fileName cert.pfx becomes Vp_, then today's date in yyyy-MM-dd
                    // form, an underscore and cert.pfx; only the date part of DateTime.Now is
                    // used, so no time of day appears.
                    fileName = "Vp_" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "_" + fileName;
                    strCerUseTypeEng = "Your Vp Email Certificate is exported";
                }
                else
                {
                    // A use type outside the three cases leaves all three texts empty and fileName
                    // unchanged, so the mail goes out with an empty subject.
                    switch (certUseType)
                    {
                        case CertUsableType.ENCRYPT_CERTIFICATE:
                            strCerUseType = AppResource.加密;
                            strCerUseType2 = AppResource.邮件加密解密;
                            fileName = "encrypt_" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "_" + fileName;
                            strCerUseTypeEng = "Your TelneLia Encrytion Certificate is exported";
                            break;
                        case CertUsableType.SIGNATURE_CERTIFICATE:
                            strCerUseType = AppResource.签名;
                            strCerUseType2 = AppResource.邮件签名;
                            fileName = "sign_" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "_" + fileName;
                            strCerUseTypeEng = "Your TelneLia Signing Certificate is exported";
                            break;
                        // Combined certificates join both localized labels with a slash, the same
                        // texts the PFX source uses above.
                        case CertUsableType.SIGNATURE_AND_ENCRYPT_CERTIFICATE:
                            strCerUseType = string.Format("{0}/{1}", AppResource.加密, AppResource.签名);
                            strCerUseType2 = string.Format("{0}/{1}", AppResource.邮件加密解密, AppResource.邮件签名);
                            fileName = "encrypt_sign_" + DateTime.Now.Date.ToString("yyyy-MM-dd") + "_" + fileName;
                            strCerUseTypeEng = "Your TelneLia Signing And Encrytion Certificate is exported";
                            break;
                    }
                }
                string mailContent = "";
                // The body is HTML with an explicit UTF-8 meta tag so the localized resource texts
                // keep their characters.
                if (sourceType == CertSourceType.PFX)
                {
                    mailContent = "<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\"></head><body>";
                    mailContent += AppResource.尊敬的密信用户 + "(" + accountModel.MailAccount + "):<br/><br/>";
                    mailContent += AppResource.您已经成功导出全球信任的密信Vp邮件证书_请下载此附件并保存在安全地方_ + "<br/><br/>";
                    mailContent += AppResource.建议您马上彻底删除此邮件__以保护Vp邮件证书安全_ + "<br/><br/>";
                    mailContent += AppResource.您可以安装此全球信任的邮件证书到其他邮件客户端中使用_ + "<br/><br/>";
                    mailContent += @"
                                Best Regards,<br/><br/>" + AppResource.密信服务团队 + @"<br/><br/><br/><br/>
                                </body></html>";
                }
                else
                {
                    mailContent = "<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\"></head><body>";
                    mailContent += AppResource.尊敬的密信用户 + "(" + accountModel.MailAccount + "):<br/><br/>";
                    // Both format strings take strCerUseType as their first argument; the last one
                    // also takes strCerUseType2.
                    mailContent += @"
                                 &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + string.Format(AppResource.您操作了导出密信证书_见附件_请下载后妥善保管证书, strCerUseType) + "<br/><br/>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + AppResource.我们建议您下载到电脑或其他安全设备后马上彻底删除本邮件_以免加密证书外泄_ + "<br/><br/>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + string.Format(AppResource.您在电脑或手机上安装此证书后就可以使用其他支持S_MIME的邮件客户端软件密信邮件, strCerUseType, strCerUseType2);
                    // Only the exact culture code zh-CN gets the indented signature block; any
                    // other culture, other Chinese codes included, gets the unindented one.
                    if ("zh-CN" == CurrentApp.CultureCode)
                    {
                        //中文
                        mailContent += @"<br/><br/>
                                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Best Regards,<br/>
                                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + AppResource.密信服务团队 + @"<br/>
                                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                                <br/><br/><br/></body></html>";
                    }
                    else
                    {
                        mailContent += @"<br/><br/>
                                Best Regards,<br/><br/>
                                " + AppResource.密信服务团队 + @"<br/><br/>
                                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                                <br/><br/><br/></body></html>";
                    }
                }
                //附件
                var attachment = new AttachmentViewModel();
                // The attachment dictionary is keyed by file name, so its single entry carries the
                // dated name built above.
                attachment.Bytes = certByte;
                attachment.AttachmentName = fileName;
                Dictionary<string, AttachmentViewModel> attachmentDic = new Dictionary<string, AttachmentViewModel>() {
                     { attachment.AttachmentName,attachment}
                };

                // The English subject and HTML body go into the message with mailFrom as its
                // address list and the certificate bytes as the one attachment.
                var message = SmtpHelper.CreateMimeMessage(strCerUseTypeEng, mailContent, accountModel, mailFrom, null, null, attachmentDic, null, true, false);

                // Starts at SuccessfulExecution. The GOOGLEEM path of SendEmail always overwrites
                // it, and on the SMTP path SmtpHelper receives it by reference.
                SmtpSendStatus sendStatus = SmtpSendStatus.SuccessfulExecution;

                MailSendHelper.SendEmail(accountModel, mailServer, message, ref sendStatus);

                // A sent copy is recorded only after a successful send; failures there are
                // swallowed inside AppendToSentFolder and never change the returned status.
                if (sendStatus == SmtpSendStatus.SuccessfulExecution)
                {
                    MailSendHelper.AppendToSentFolder(accountModel, message, mailFrom, SecurityType.SEND_RECIEVE_SIGN_SELF);
                }

                return sendStatus;
            }
            catch (Exception)
            {
                return SmtpSendStatus.SendExcepiont;
            }
        }

        /// <summary>
        /// Saves a sent-folder record for the message locally. When the account has a helper in
        /// CurrentApp.MailHelperDic, it then asks that helper to append the same message to the
        /// server's sent folder. Every exception is swallowed, so a failure after the local save
        /// leaves the local record without a server copy.
        /// </summary>
        private static void AppendToSentFolder(MailAccountModel accountModel, MimeMessage message, List<ContactInfo> mailTo, SecurityType securityType)
        {
            try
            {
                // IMAP records get a fresh GUID as Uid, and all other protocols use "0".
                var mailInfo = new MailInfo()
                {
                    Uid = accountModel.ReceiveMailServer.ServerType == MailProtocolType.IMAP ? Guid.NewGuid().ToString() : "0",
                    OMThumbPrint = string.Empty,
                    Id = 0,
                };

                // Only the subject is taken from the message; the record is marked as sent
                // successfully and filed under SENT with the given security type.
                mailInfo = MailHelper.CreateMailDrafModel(mailInfo, accountModel, message.Subject, MailSendStatus.SEND_SUCCESS, mailTo, null, null, securityType, FolderAttributeType.SENT, string.Empty);

                BusinessFactory.GetInstance<MailBLL>().Add(mailInfo);

                // The local record is kept even when no helper is registered, so the mail still
                // shows in the local sent folder.
                if (CurrentApp.MailHelperDic.ContainsKey(accountModel.MailAccount))
                {
                    CurrentApp.MailHelperDic[accountModel.MailAccount].AppendMessageToSentFolder(accountModel, mailInfo, message);
                }
            }
            catch
            {
            }
        }
        #endregion
        #region Send Mail
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <param name="mail"></param>
        /// <param name="sendStatus"></param>
        /// <param name="temporarySecureMimeContext"></param>
        /// <param name="bodyInfo"></param>
        /// <returns></returns>
        public static bool Send(MailAccountModel mailAccountModel, MailInfo mail, MailBodyInfo bodyInfo, CustomTemporarySecureMimeContext temporarySecureMimeContext, ref SmtpSendStatus sendStatus, ref MimeMessage newMessage)
        {
            // Returns false on every failure path. sendStatus is set here only when there is no
            // network; after that only the inner Send sets it. A true result means the inner Send
            // got as far as attempting delivery, and the delivery outcome is in sendStatus.
            try
            {
                // Without a network the draft's stored status is left untouched and nothing is
                // parsed.
                if (!NetworkStatus.GetInstance().HasNetwork())
                {
                    sendStatus = SmtpSendStatus.NO_NETWORK;

                    return false;
                }
                // The record is marked as waiting before the parsing and certificate work.
                // NotificationSendStatusForPage stores SEND_FAILED_NATIVE instead if the network
                // is gone by then.
                NotificationSendStatusForPage(mail, MailSendStatus.TO_BE_SEND_WAIT);

                // The stored draft body is raw MIME bytes; the true argument is MimeKit's
                // persistent flag for parsing from the memory stream.
                var oldMessage = new MimeParser(new MemoryStream(bodyInfo.BodyContent), true).ParseMessage();

                var mergeAddresses = false;

                // Drafts stored signed or encrypted are first unwrapped so they can be signed or
                // encrypted again for the current recipients.
                if (mail.SecurityType != SecurityType.SEND_RECIEVE_PLAIN)
                {
                    //解签名解密
                    newMessage = PraseEncryptMail(mailAccountModel, oldMessage, temporarySecureMimeContext, mail.SecurityType);

                    // An unwrap failure puts the draft back into the plain to-be-sent state
                    // instead of leaving it marked as waiting.
                    if (newMessage == null)
                    {
                        NotificationSendStatusForPage(mail, MailSendStatus.TO_BE_SEND);

                        return false;
                    }
                    // Subject and the groupid header are copied over from the stored draft;
                    // groupid is added only when it is not blank.
                    newMessage.Subject = oldMessage.Subject;
                    var groupId = oldMessage.Headers["groupid"] ?? "";
                    if (!string.IsNullOrWhiteSpace(groupId))
                    {
                        newMessage.Headers.Add("groupid", groupId);
                    }

                    // An X-Mailer header is added only when the unwrapped message lacks one.
                    if (newMessage.Headers[HeaderId.XMailer] == null)
                    {
                        newMessage.Headers.Add(HeaderId.XMailer, "mailclient.example");
                    }
                    // mergeAddresses tells GetAllRecievers to copy the draft's address lists into
                    // newMessage, which has none of its own after unwrapping.
                    mergeAddresses = true;
                }
                else
                {
                    newMessage = oldMessage;
                }
                // Certificates are looked up per security type. Sign-self and sign-plain need the
                // account's signing certificate, and those two plus encrypt-self need the
                // account's own encryption certificate.
                CertificateInfo signerInfo = null;
                CertPublicKeyInfo encryptCertInfo = null;
                if (mail.SecurityType == SecurityType.SEND_RECIEVE_SIGN_SELF || mail.SecurityType == SecurityType.SEND_SIGN_PLAIN)//签名
                {
                    signerInfo = CertHelper.GetSignCert(mailAccountModel.MailAccount, mail.AlgType);
                }
                if (mail.SecurityType == SecurityType.SEND_RECIEVE_SIGN_SELF || mail.SecurityType == SecurityType.SEND_SIGN_PLAIN || mail.SecurityType == SecurityType.SEND_RECIEVE_ENYRYPT_SELF)//自己的加密证书
                {
                    encryptCertInfo = MailHelper.GetSelfEncryptCertInfo(mailAccountModel.MailAccount, mail.AlgType);
                }

                CertificateInfo signatureCertInfoRSA = null;
                CertPublicKeyInfo encryptCertInfoRSA = null;

                // A second, RSA pair is collected for the two signing modes. For an SM2 mail the
                // RSA signing and encryption certificates are loaded separately, and for any other
                // algorithm the pair above is reused. Other security types leave both null.
                if (mail.SecurityType == SecurityType.SEND_RECIEVE_SIGN_SELF || mail.SecurityType == SecurityType.SEND_SIGN_PLAIN)
                {
                    if (mail.AlgType == CertAlgType.SM2)
                    {
                        //RSA 签名证书
                        signatureCertInfoRSA = CertHelper.GetSignCert(mailAccountModel.MailAccount, CertAlgType.RSA);
                        //RSA 加密证书
                        encryptCertInfoRSA = MailHelper.GetSelfEncryptCertInfo(mailAccountModel.MailAccount, CertAlgType.RSA);
                    }
                    else
                    {
                        signatureCertInfoRSA = signerInfo;
                        encryptCertInfoRSA = encryptCertInfo;
                    }
                }

                // Keyed by address with the display name as value; an address repeated across
                // From, To, Cc and Bcc keeps the first name seen.
                var allRecievers = new Dictionary<string, string>();
                                
                //获取所有的收件人
                GetAllRecievers(allRecievers, oldMessage, newMessage, mergeAddresses);

                // Needs the account's entry in CurrentApp.MailHelperDic; a missing entry throws,
                // and the catch below turns that into false. A false from group expansion returns
                // without changing sendStatus.
                if (!HandleRecieverGroup(mailAccountModel.MailAccount, allRecievers, mail.SecurityType, CurrentApp.MailHelperDic[mailAccountModel.MailAccount].MailProtocolType))
                {
                    return false;
                }

                // The overload below does certificate gathering, message handling, attachment
                // scanning and the actual send.
                return Send(mailAccountModel, mail, allRecievers, newMessage, signerInfo, encryptCertInfo, signatureCertInfoRSA, encryptCertInfoRSA, ref sendStatus);
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is logged; the draft's stored
                // status is not changed here.
                LogHelper.AddErrorLog($"MailSendHelper.Send throw a exception:{ex}");

                return false;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <param name="mailInfo"></param>
        /// <param name="allRecievers"></param>
        /// <param name="orgMessage"></param>
        /// <param name="signerInfo"></param>
        /// <param name="encryptCertInfo"></param>
        /// <param name="signatureCertInfoRSA"></param>
        /// <param name="encryptCertInfoRSA"></param>
        /// <param name="sendStatus"></param>
        /// <returns></returns>
        public static bool Send(MailAccountModel mailAccountModel, MailInfo mailInfo, Dictionary<string, string> allRecievers, MimeMessage orgMessage, CertificateInfo signerInfo, CertPublicKeyInfo encryptCertInfo, CertificateInfo signatureCertInfoRSA, CertPublicKeyInfo encryptCertInfoRSA,ref SmtpSendStatus sendStatus)
        {
            // Filled only for the encrypt-self and sign-self modes. Otherwise both lists stay
            // empty, HandleMail gets no recipient certificates and no notice is sent.
            var certificates = new List<CertPublicKeyInfo>();
            var preIssuedRecievers = new List<CertPublicKeyInfo>();

            if (mailInfo.SecurityType != SecurityType.SEND_RECIEVE_PLAIN)
            {
                // 获取所有的公钥证书
                if (mailInfo.SecurityType == SecurityType.SEND_RECIEVE_ENYRYPT_SELF || mailInfo.SecurityType == SecurityType.SEND_RECIEVE_SIGN_SELF)
                {
                    // Any recipient left without a local, server or pre-issued certificate stops
                    // the send with NO_SMIME_CER.
                    if (!GetAllCertificatesAndPreIssuedReciever(allRecievers, mailInfo, ref certificates, ref preIssuedRecievers))
                    {
                        sendStatus = SmtpSendStatus.NO_SMIME_CER;

                        return false;
                    }
                }

                // SHA-1 is requested for both signing modes; encrypt-self passes false.
                var useSha1 = mailInfo.SecurityType == SecurityType.SEND_SIGN_PLAIN || mailInfo.SecurityType == SecurityType.SEND_RECIEVE_SIGN_SELF;

                // HandleMail receives the message, recipients, signer callback, all certificates
                // and the security type; a false result stops the send with SendExcepiont. Plain
                // mail skips this whole block.
                if (!SmtpHelper.HandleMail(mailAccountModel, orgMessage, allRecievers, Sectigo.SectigoAdapter.GetSignerWithV5, mailInfo.SecurityType, signerInfo, encryptCertInfo, signatureCertInfoRSA, encryptCertInfoRSA, certificates, useSha1, CertAlgType.RSA))
                {
                    sendStatus = SmtpSendStatus.SendExcepiont;

                    return false;
                }
            }

            //扫描附件
            var listAttachmentsScanInfo = SecurityScanHelper.GetAttachmentsScanInfo(mailInfo.MailAccount, mailInfo.Id);
            // Attachments are scanned only when scan records exist for this mail's account and Id.
            if (listAttachmentsScanInfo != null && listAttachmentsScanInfo.Count > 0)
            {
                List<string> list;
                var bResult = SecurityScanHelper.ScanAttachments(mailInfo.MailAccount, listAttachmentsScanInfo, out list);

                // Any name in the returned list blocks the send with FILEVIRUS; SEND_FAILED is set
                // on mailInfo here but not saved in this method.
                if (list != null && list.Count > 0)
                {
                    mailInfo.SendStatus = MailSendStatus.SEND_FAILED;

                    sendStatus = SmtpSendStatus.FILEVIRUS;

                    return false;
                }
                else
                {
                    // When the scan reports success and nothing was listed, each scan record gets
                    // IsSafety set to true and is saved individually.
                    if (bResult)
                    {
                        var attachmentsScanInfoBLL = BusinessFactory.GetInstance<AttachmentsScanInfoBLL>();

                        foreach (var infoTemp in listAttachmentsScanInfo)
                        {
                            infoTemp.IsSafety = true;
                            attachmentsScanInfoBLL.Update(infoTemp);
                        }
                    }
                }
            }
            #region Send
            //发送邮件
            SendEmail(mailAccountModel, MSMailServer.GetInstance(), orgMessage, ref sendStatus);
            // Notices go to pre-issued-certificate recipients only after a successful send.
            if (SmtpSendStatus.SuccessfulExecution == sendStatus)
            {
                //发送告知邮件
                NoticeMailHelper.SendNotice(mailAccountModel, preIssuedRecievers);
            }
            #endregion

            // Reached whenever delivery was attempted, whatever its result; callers must read
            // sendStatus to learn whether it worked.
            return true;
        }
        #endregion

        #region Parse Method
        /// <summary>
        /// 解密mail
        /// </summary>
        /// <param name="mailAccountModel">账户信息</param>
        /// <param name="oldMessage">原邮件</param>
        /// <param name="temporarySecureMimeContext"></param>
        /// <returns>处理结果</returns>
        private static MimeMessage PraseEncryptMail(MailAccountModel mailAccountModel, MimeMessage oldMessage, CustomTemporarySecureMimeContext temporarySecureMimeContext, SecurityType securityType)
        {
            // Hands the message to ResolveMailHelper with the UPDATE status and reads the
            // unwrapped result back from the model's Message property; Send treats a null Message
            // as failure.
            var resolveMailModel = new ResolveMailModel(mailAccountModel.MailAccount, securityType);

            ResolveMailHelper.ResolveMail(oldMessage, resolveMailModel, null, ResolveMailStatus.UPDATE, temporarySecureMimeContext);

            return resolveMailModel.Message;
        }
        #endregion

        #region GetAllReceiverInfo
        /// <summary>
        /// 获取所有的收件人
        /// </summary>
        /// <param name="allRecievers">收件人列表</param>
        /// <param name="oldMessage">原邮件</param>
        /// <param name="newMessage">新邮件</param>
        /// <param name="mergeAddresses">解密加签后的邮件</param>
        /// <returns>收件人列表</returns>
        private static void GetAllRecievers(Dictionary<string, string> allRecievers, MimeMessage oldMessage, MimeMessage newMessage, bool mergeAddresses)
        {
            // From is collected along with To, Cc and Bcc, so the sender's own address also gets a
            // certificate lookup like any recipient.
            GetAllRecievers(oldMessage.From, newMessage.From, allRecievers, mergeAddresses);

            GetAllRecievers(oldMessage.To, newMessage.To, allRecievers, mergeAddresses);

            GetAllRecievers(oldMessage.Cc, newMessage.Cc, allRecievers, mergeAddresses);

            GetAllRecievers(oldMessage.Bcc, newMessage.Bcc, allRecievers, mergeAddresses);
        }

        /// <summary>
        /// 获取所有的收件人
        /// </summary>
        /// <param name="oldAddressList">原邮件收件人</param>
        /// <param name="newAddressList">新邮件收件人</param>
        /// <param name="allRecievers">所有收件人</param>
        /// <param name="mergeAddresses">是否要合并</param>
        private static void GetAllRecievers(InternetAddressList oldAddressList, InternetAddressList newAddressList,
            Dictionary<string, string> allRecievers, bool mergeAddresses)
        {
            // A null list adds nothing and is not merged.
            if (oldAddressList == null)
            {
                return;
            }

            foreach (var address in oldAddressList)
            {
                // Every entry is cast to MailboxAddress, so the lists must hold single mailboxes;
                // any other address kind throws and ends the outer Send with false.
                var mailbox = (MailboxAddress)address;

                // The dictionary uses the default case-sensitive comparer, so addresses that
                // differ only in case become separate entries.
                if (!allRecievers.Keys.Contains(mailbox.Address))
                {
                    allRecievers.Add(mailbox.Address, mailbox.Name);
                }
            }
            // As Send calls it, the flag is false only when newMessage is the same object as
            // oldMessage, where appending would duplicate every address.
            if (mergeAddresses)
            {
                newAddressList.AddRange(oldAddressList);
            }
        }
        #endregion

        #region GetAllCertificatesAndPreIssuedReciever
        /// <summary>
        /// 获取所有的证书和预颁发证书
        /// </summary>
        /// <param name="allRecievers">所有收件人列表</param>
        /// <param name="certificates">所有证书</param>
        /// <param name="preIssuedRecievers">所有待颁发证书</param>
        /// <returns>是否成功</returns>
        private static bool GetAllCertificatesAndPreIssuedReciever(Dictionary<string, string> allRecievers, MailInfo mailInfo, ref List<CertPublicKeyInfo> certificates, ref List<CertPublicKeyInfo> preIssuedRecievers)
        {
            // Falls back to RSA when no mail record is given.
            var cerAlg = CertAlgType.RSA;

            if (mailInfo != null)
            {
                cerAlg = mailInfo.AlgType;
            }

            Dictionary<string, string> hasZFCer_RecieversDic;
            // Local certificates are looked up first; the out dictionary lists the recipients the
            // server lookup below is then run for.
            var localCertificates = CertHelper.GetLocalRecipientsCers(allRecievers, mailInfo?.OMThumbPrint, cerAlg, out hasZFCer_RecieversDic);
            certificates.AddRange(localCertificates);

            
            if (hasZFCer_RecieversDic.Count > 0)
            {
                var unhasZFCer_RecieversDic = new Dictionary<string, string>();
                //从服务器获取
                var serverCertList = CertHelper.GetServerRecipientsCers(hasZFCer_RecieversDic, out unhasZFCer_RecieversDic);

                if (unhasZFCer_RecieversDic != null && unhasZFCer_RecieversDic.Count > 0)
                {
                    //获取服务器所有预颁发证书
                    foreach (var recievers in unhasZFCer_RecieversDic)
                    {
                        // Each uncovered recipient falls back to pre-issued certificates. One
                        // recipient with none makes the whole lookup return false, leaving
                        // anything already added in the list.
                        var resultListPre = BusinessFactory.GetInstance<CertPublicKeyBLL>().GetALLPreIssuedCertByEmail(recievers.Key);

                        if (resultListPre == null || resultListPre.Count <= 0)
                        {

                            return false;
                        }
                        // The record is marked as waiting again for each recipient covered by a
                        // pre-issued certificate.
                        NotificationSendStatusForPage(mailInfo, MailSendStatus.TO_BE_SEND_WAIT);
                        certificates.AddRange(resultListPre);
                    }
                }

                certificates.AddRange(serverCertList);

            }
            // Example: if bob has both a VPCER entry and a regular certificate, the loop below
            // removes bob's VPCER entries, so bob is encrypted only to the regular certificate and
            // gets no notice; carol, with only a VPCER entry, stays in preIssuedRecievers.
            // Addresses match ignoring case under the current culture.
            preIssuedRecievers = certificates.Where(t => t.CertSourceType == CertSourceType.VPCER).ToList();

            //单方预颁发证书
            var pres = preIssuedRecievers.Select(t => t.CerEmail).Distinct().ToList();
            foreach (var mailAddress in pres)
            {
                var result = certificates.FirstOrDefault(t => string.Equals(t.CerEmail, mailAddress, StringComparison.CurrentCultureIgnoreCase) && t.CertSourceType != CertSourceType.VPCER);
                if (result != null)
                {
                    var preList = preIssuedRecievers.Where(t =>
                        string.Equals(t.CerEmail, mailAddress, StringComparison.CurrentCultureIgnoreCase) &&
                        t.CertSourceType == CertSourceType.VPCER).ToList();
                    foreach (var item in preList)
                    {
                        certificates.Remove(item);
                    }
                }
            }
            // Recomputed after the removals so the notice list matches the certificates actually
            // used.
            preIssuedRecievers = certificates.Where(t => t.CertSourceType == CertSourceType.VPCER).ToList();
            return true;
        }

        /// <summary>
        /// Expands group contacts only when the mail is neither plain nor sign-plain and the
        /// account uses GOOGLEEM; every other combination returns true at once and leaves the
        /// recipients unchanged.
        /// </summary>
        private static bool HandleRecieverGroup(string mailAccount, Dictionary<string, string> allRecievers, SecurityType securityType, MailProtocolType mailProtocolType)
        {
            if (securityType == SecurityType.SEND_RECIEVE_PLAIN || securityType == SecurityType.SEND_SIGN_PLAIN || mailProtocolType != MailProtocolType.GOOGLEEM)
            {
                return true;
            }

            var groupDic = new Dictionary<string, string>();

            var contactBLL = BusinessFactory.CreateInstance<ContactBLL>();

            foreach (var item in allRecievers)
            {
                var contactInto = contactBLL.GetByMailAddress(mailAccount, item.Key);

                // A known contact becomes a group candidate only when its Type is 5 or 3; an
                // address with no stored contact is always sent for lookup.
                if (contactInto != null)
                {
                    if (!groupDic.Keys.Contains(item.Key) && (contactInto.Type == 5 || contactInto.Type == 3))
                    {
                        groupDic.Add(item.Key, item.Value);
                    }
                }
                else if (!groupDic.Keys.Contains(item.Key))
                {
                    groupDic.Add(item.Key, item.Value);
                }

            }

            return GetExchangeGroupMember(mailAccount, allRecievers, groupDic);
        }

        /// <summary>
        /// Asks the account's helper to resolve the candidate addresses. Keys reported in keyList
        /// are removed from allRecievers, and the returned members are added unless already
        /// present. Example: candidate team@x comes back in keyList with members a@x and b@x, so
        /// team@x is dropped and a@x and b@x are added. A null result fails the send, while an
        /// empty candidate set returns true without a call.
        /// </summary>
        public static bool GetExchangeGroupMember(string mailAccount, Dictionary<string, string> allRecievers, Dictionary<string, string> groupDic)
        {
            if (groupDic.Count <= 0)
            {
                return true;
            }

            var keyList = new List<string>();
            //在尝试exchange服务器获取联系人
            var exchangeContanctDic = CurrentApp.MailHelperDic[mailAccount].GetContacts(mailAccount, groupDic, ref keyList);

            if (exchangeContanctDic == null)
            {
                return false;
            }

            foreach (var key in keyList)
            {
                allRecievers.Remove(key);
            }

            foreach (var item in exchangeContanctDic)
            {
                if (!allRecievers.ContainsKey(item.Key))
                {
                    allRecievers.Add(item.Key, item.Value);
                }
            }

            return true;
        }
        #endregion

        #region 修改发送状态
        /// <summary>
        /// The requested status is stored only while a network is available; otherwise the record
        /// gets SEND_FAILED_NATIVE. Pages hear UpdateMailSendStatus only when the database update
        /// succeeds, and subscribers must use sender type object and payload MailInfo.
        /// </summary>
        public static void NotificationSendStatusForPage(MailInfo mailInfo, MailSendStatus mailSendStatus)
        {
            mailInfo.SendStatus = NetworkStatus.GetInstance().HasNetwork() ? mailSendStatus : MailSendStatus.SEND_FAILED_NATIVE;

            if (BllMail.Update(mailInfo))
            {
                MessagingCenter.Send<object, MailInfo>(new object(), "UpdateMailSendStatus", mailInfo);
            }
        }

        /// <summary>
        /// Updates the mails of the whole folder and broadcasts UpdateAllMailSendStatus whatever
        /// the update reports.
        /// </summary>
        public static void NotificationSendStatusForPage(int folderId, MailSendStatus sendStatus)
        {
            BllMail.UpdateMailSendStatus(folderId, sendStatus);
            MessagingCenter.Send<object, SendStutusModel>(new object(), "UpdateAllMailSendStatus", new SendStutusModel() { FolderId = folderId, SendStatus = sendStatus });
        }

        /// <summary>
        /// Same broadcast as above, but persisted through UpdateMailSendStatusNew.
        /// </summary>
        public static void NotificationSendStatusToNetWork(int folderId, MailSendStatus sendStatus)
        {
            BllMail.UpdateMailSendStatusNew(folderId, sendStatus);
            MessagingCenter.Send<object, SendStutusModel>(new object(), "UpdateAllMailSendStatus", new SendStutusModel() { FolderId = folderId, SendStatus = sendStatus });
        }

        /// <summary>
        /// Persists like NotificationSendStatusToNetWork but broadcasts its own message name, so
        /// only UpdateMailSendStatusForWait subscribers hear it.
        /// </summary>
        public static void NotificationSendStatusToWaitSend(int folderId, MailSendStatus sendStatus)
        {
            BllMail.UpdateMailSendStatusNew(folderId, sendStatus);
            MessagingCenter.Send<object, SendStutusModel>(new object(), "UpdateMailSendStatusForWait", new SendStutusModel() { FolderId = folderId, SendStatus = sendStatus });
        }

        /// <summary>
        /// Maps the SMTP outcome to user text and a mail status: the status starts as TO_BE_SEND,
        /// and PromptSendError may replace it through the ref argument.
        /// </summary>
        public static void MailSendFail(MailInfo mailInfo, SmtpSendStatus smtpSendStatus, string subject)
        {
            var mailSendStatus = MailSendStatus.TO_BE_SEND;
            var content = SmtpHelper.PromptSendError(smtpSendStatus, ref mailSendStatus);
            mailInfo.SendStatus = mailSendStatus;
            //消息发送
            Notifications.GetInstance().SendNotify(subject, content);

            // Subscribers are notified only if the record was saved.
            if (BllMail.Update(mailInfo))
            {
                MessagingCenter.Send<object, MailInfo>(new object(), "UpdateMailSendStatus", mailInfo);
            }

            // The outbox timer is restarted whether or not the save succeeded.
            OutboxSendMailHelper.StartTimer();
        }
        #endregion
    }
}
