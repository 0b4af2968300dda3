/*
 * Turns MimeKit messages and header lists into MailInfo records and keeps the local contact store
 * in step with the addresses they carry. CreateMailInfo decodes the headers, classifies the S/MIME
 * shape from the Content-Type, derives a display nickname through HandleNickName and then saves
 * senders and recipients. The saving runs through SaveMailAnswerStatusContacts, PreSaveConstact,
 * SaveAndGetNickName and SaveConstact, and AddNewContact guards inserts with a static lock.
 * Address lists travel as ';'-separated strings of 'name <address>' items, and group recipients as
 * a separate 'type||id|id' string that GetContactList and ToGroupModels parse. Draft helpers fill
 * the stored draft and sign or encrypt it to the account's own certificate, and GetHtmlBody
 * unwraps signed bodies to find their HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MimeKit;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using MimeKit.Cryptography;
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using System.Text;
using Branenor.Portable.PKI;
using HtmlAgilityPack;
using static Branenor.Portable.PKI.SM2EmailAdapter;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Business;
using System.Text.RegularExpressions;



namespace Branenor.Portable.Helper
{
    /// <summary>
    /// The class holds no instance state; its only field is the static LockObj. Every member except
    /// SaveAccountNickName and GetAccountName is static, so only those two need an instance.
    /// </summary>
    public class MailHelper
    {
        #region 邮件处理

        /// <summary>
        /// 处理邮件证书格式
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static SecurityType GetSecurityType(string contentType)
        {
            // A null Content-Type or an unrecognised media type falls through to Tradition.
            SecurityType securityType = SecurityType.Tradition;

            if (contentType != null)
            {
                // The first ';'-separated token is the media type; the remaining tokens are
                // parameters, which the multipart/signed branch scans again.
                string[] types = contentType.Split(';');
                string mediaType = types[0];
                if (mediaType.Trim().ToLowerInvariant() == "application/pkcs7-mime")
                {
                    // An application/pkcs7-mime part whose smime-type is missing or unrecognised
                    // is classed as both signed and encrypted.
                    securityType = SecurityType.SignEncrypt;
                    // The lookbehind takes the text after 'smime-type='. The greedy \S+ then backs
                    // off to the last word boundary, so for 'application/pkcs7-mime;
                    // smime-type=enveloped-data; name=smime.p7m' the match is 'enveloped-data'
                    // without the semicolon.
                    foreach (Match match in Regex.Matches(contentType, "(?<=\\bsmime-type=)\\S+\\b"))
                    {
                        if (match.ToString() != null)
                        {
                            if (match.ToString().Trim().ToLowerInvariant() == "signed-data")
                            {
                                securityType = SecurityType.Signed;
                                break;
                            }
                            else if (match.ToString().Trim().ToLowerInvariant() == "enveloped-data")
                            {
                                securityType = SecurityType.Encrypted;
                                break;
                            }
                        }
                    }
                }
                else if (mediaType.Trim().ToLowerInvariant() == "multipart/signed")
                {
                    // A multipart/signed body counts as Signed unless its protocol parameter names
                    // the PGP signature type, which is treated as Tradition.
                    securityType = SecurityType.Signed;

                    // multipartsigned smime
                    if (contentType.Contains("protocol"))
                    {
                        foreach (string content in types)
                        {
                            // Split('=')[1] is the raw parameter value, quotes included, and it is
                            // compared with the quoted PGP signature type after lowercasing and
                            // trimming.
                            if (content.Contains("protocol")
                                && content.Contains("=")
                                && (content.Split('=')[1]).ToLowerInvariant().Trim() == "\"application/pgp-signature\"")
                            {
                                securityType = SecurityType.Tradition;
                                break;
                            }
                        }
                    }
                }
            }
            return securityType;
        }

        /// <summary>
        /// 收件箱头中处理邮件证书格式
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static SecurityType GetSecurityType(MimeMessage message)
        {
            // This overload classifies by the parsed body object instead of a header string. A
            // pkcs7-mime body with any smime-type other than signed-data or enveloped-data becomes
            // SignEncrypt, every MultipartSigned is Signed whatever its protocol, and a null or
            // plain body is Tradition.
            SecurityType securityType = SecurityType.Tradition;
            if (message.Body is ApplicationPkcs7Mime)
            {
                if ((message.Body as ApplicationPkcs7Mime).SecureMimeType == SecureMimeType.SignedData)
                {
                    securityType = SecurityType.Signed;
                }
                else if ((message.Body as ApplicationPkcs7Mime).SecureMimeType == SecureMimeType.EnvelopedData)
                {
                    securityType = SecurityType.Encrypted;
                }
                else
                {
                    securityType = SecurityType.SignEncrypt;
                }
            }
            else if (message.Body is MultipartSigned)
            {
                securityType = SecurityType.Signed;
            }
            else
            {
                securityType = SecurityType.Tradition;
            }
            return securityType;
        }

        /// <summary>
        /// Parses a raw Date header and returns DateTime.MinValue when neither pattern in
        /// DateString2Local fits, including for null input.
        /// </summary>
        public static DateTime HandleMailDate(string headerDate)
        {
            bool status = false;
            DateTime dateTime = DateTime.Now;

            // Everything from the first '(' onward is cut and the rest trimmed, so a header ending
            // in '+0800 (CST)' is parsed up to '+0800'.
            if (headerDate != null && headerDate.IndexOf('(') != -1
                                    && headerDate.IndexOf(')') != -1)
            {
                status = DateString2Local(headerDate.Substring(0, headerDate.IndexOf('(')).Trim(),
                                  out dateTime);
            }
            else
            {
                // A null header reaches DateString2Local as null. There Regex.IsMatch and
                // ParseExact both throw, the catches absorb it, and the result is MinValue.
                status = DateString2Local(headerDate?.Trim(), out dateTime);
            }
            if (!status)
            {
                dateTime = DateTime.MinValue;
            }
            return dateTime;
        }

        /// <summary>
        /// Tries two exact patterns in turn: first with the one-letter day specifier 'd', then with
        /// 'dd'. Each pattern either has or lacks a trailing numeric offset, as chosen by the
        /// regex. With an offset, AdjustToUniversal converts the parsed time to UTC; without one,
        /// the clock time is kept as written. A string without a leading three-letter weekday and
        /// comma fails both patterns and returns false.
        /// </summary>
        private static bool DateString2Local(string dateString, out DateTime localTime)
        {
            localTime = DateTime.MinValue;
            var parsed = false;
            var formateStr = "";
            try
            {
                // A signed four-digit offset at the very end, such as '+0800' or '-0500', selects
                // the pattern with 'zzz'.
                if (Regex.IsMatch(dateString, @"[+-]\d{4}$"))
                {
                    formateStr = "ddd, d MMM yyyy HH:mm:ss zzz";
                }
                else
                {
                    formateStr = "ddd, d MMM yyyy HH:mm:ss";
                }

                localTime = DateTime.ParseExact(dateString, formateStr,
                                                System.Globalization.CultureInfo.InvariantCulture,
                                                System.Globalization.DateTimeStyles.AdjustToUniversal);

                // A successful first pass returns immediately, so the 'dd' retry below runs only
                // after a failure.
                parsed = true;
            }
            catch
            {
                parsed = false;
            }
            if (parsed)
            {
                return parsed;
            }
            //dd格式字母
            try
            {
                // The retry keeps the first pass's choice of offset and swaps only the day field.
                // If the first pass threw before choosing, formateStr is still empty and the retry
                // uses the pattern without an offset.
                if (formateStr == "ddd, d MMM yyyy HH:mm:ss zzz")
                {
                    formateStr = "ddd, dd MMM yyyy HH:mm:ss zzz";
                }
                else
                {
                    formateStr = "ddd, dd MMM yyyy HH:mm:ss";
                }

                localTime = DateTime.ParseExact(dateString, formateStr,
                                                System.Globalization.CultureInfo.InvariantCulture,
                                                System.Globalization.DateTimeStyles.AdjustToUniversal);

                parsed = true;
            }
            catch
            {
                parsed = false;
            }
            return parsed;
        }

        /// <summary>
        /// 根据 mimeMessage 封装 Mailinf
        /// </summary>
        /// <param name="mimeMessage"></param>
        /// <param name="mailInfo"></param>
        public static MailInfo CreateMailInfo(MimeMessage mimeMessage, string mailAccount, int folderId, int size, string uid, DateTime date,
            FolderAttributeType folderAttributeType, MailAnswerStatus answerStatus)
        {

            // The steps run in a fixed order: the security type is set before ResolveResult, and
            // all address fields are filled before HandleNickName and SaveMailAnswerStatusContacts
            // read them. Any exception, including one thrown while writing contacts, returns null
            // rather than a partial record.
            try
            {
                MailInfo mailInfo = CreateMailInfo(mailAccount, folderId, size, uid, date);
                mailInfo.AnswerStatus = answerStatus;
                mailInfo.MailFrom = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.From));
                // Commas become ';' so the address lists match the ';'-separated form that
                // HandleNickName and PreSaveConstact split on.
                mailInfo.ReplyTo = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.ReplyTo)).Replace(",", ";");
                mailInfo.MailTo = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.To)).Replace(",", ";");
                mailInfo.MailCc = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.Cc)).Replace(",", ";");
                mailInfo.MailBcc = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.Bcc)).Replace(",", ";");
                mailInfo.Subject = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.Subject));
                mailInfo.Sender = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.Sender));
                // 列表邮箱
                mailInfo.ListSubscribe = GetEncodingText(mimeMessage.Headers.GetHeader(HeaderId.ListSubscribe));
                // Classification reads the body's Content-Type header string rather than the body
                // object, so the string overload's PGP protocol check applies here.
                mailInfo.SecurityType = GetSecurityType(mimeMessage.Body.Headers[HeaderId.ContentType]);
                mailInfo.ResolveResult = GetResolveMailResult(mailInfo.SecurityType);
                // The custom 'groupid' header carries the group string that HandleNickName later
                // hands to GetContactList; a missing header becomes an empty string.
                mailInfo.Group = mimeMessage.Headers["groupid"] ?? "";
                mailInfo.MailNickName = HandleNickName(mailAccount, mailInfo.MailTo, mailInfo.MailCc, mailInfo.MailFrom,
                    mailInfo.ListSubscribe, mailInfo.Sender, folderAttributeType, mailInfo.Group);
                SaveMailAnswerStatusContacts(mailInfo, folderAttributeType);
                return mailInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 根据 HaderList 封装 Mailinfo
        /// </summary>
        /// <param name="headerList"></param>
        /// <param name="mailInfo"></param>
        public static MailInfo CreateMailInfo(HeaderList headerList, string mailAccount, int folderId, int size, string uid, DateTime mailDate,
            FolderAttributeType folderAttributeType, MailAnswerStatus answerStatus)
        {

            try
            {
                // Follows the same steps as the MimeMessage overload but needs only headers. The
                // security type therefore comes from the top-level Content-Type header value, and
                // a null value gives Tradition.
                MailInfo mailInfo = CreateMailInfo(mailAccount, folderId, size, uid, mailDate);
                mailInfo.MailFrom = GetEncodingText(headerList.GetHeader(HeaderId.From));
                mailInfo.ReplyTo = GetEncodingText(headerList.GetHeader(HeaderId.ReplyTo)).Replace(",", ";");
                mailInfo.MailTo = GetEncodingText(headerList.GetHeader(HeaderId.To)).Replace(",", ";");
                mailInfo.MailCc = GetEncodingText(headerList.GetHeader(HeaderId.Cc)).Replace(",", ";");
                mailInfo.MailBcc = GetEncodingText(headerList.GetHeader(HeaderId.Bcc)).Replace(",", ";");
                mailInfo.Subject = GetEncodingText(headerList.GetHeader(HeaderId.Subject));
                mailInfo.Sender = GetEncodingText(headerList.GetHeader(HeaderId.Sender));
                // 列表邮箱
                mailInfo.ListSubscribe = GetEncodingText(headerList.GetHeader(HeaderId.ListSubscribe));
                mailInfo.Group = headerList["groupid"] ?? "";
                string contentType = headerList[HeaderId.ContentType];
                mailInfo.SecurityType = GetSecurityType(contentType);
                mailInfo.ResolveResult = GetResolveMailResult(mailInfo.SecurityType);
                mailInfo.MailNickName = HandleNickName(mailAccount, mailInfo.MailTo, mailInfo.MailCc, mailInfo.MailFrom,
                    mailInfo.ListSubscribe, mailInfo.Sender, folderAttributeType, mailInfo.Group);
                SaveMailAnswerStatusContacts(mailInfo, folderAttributeType);
                return mailInfo;
            }
            catch (Exception)
            {
                return null;
            }

        }
        /// <summary>
        /// 获取HeaderList中编码后的值 
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public static string GetEncodingText(Header header)
        {
            // Decodes undeclared raw bytes with the encoding named by CustomEncoding.GetDefault(),
            // and a null header gives an empty string. If looking up the encoding or decoding
            // throws, the header's own Value is returned instead, or an empty string when that is
            // null.
            try
            {
                if (header == null)
                {
                    return string.Empty;
                }
                return header.GetValue(System.Text.Encoding.GetEncoding(CustomEncoding.GetDefault())) ?? string.Empty;
            }
            catch
            {
                return header.Value ?? string.Empty;
            }
        }

        /// <summary>
        /// 解析结果声明
        /// </summary>
        /// <param name="securityType"></param>
        /// <returns></returns>
        private static ResolveMailResult GetResolveMailResult(SecurityType securityType)
        {
            // Maps the classification to the starting parse state. Encrypted, HalfSignHalfEncrpt
            // and SignEncrypt all start as IsEncrypted, Signed starts as IsSigned, and Tradition
            // or any other value starts as UnResult.
            switch (securityType)
            {
                case SecurityType.Tradition:
                    {
                        return ResolveMailResult.UnResult;
                    }
                case SecurityType.Signed:
                    {
                        return ResolveMailResult.IsSigned;
                    }
                case SecurityType.Encrypted:
                case SecurityType.HalfSignHalfEncrpt:
                case SecurityType.SignEncrypt:
                    {
                        return ResolveMailResult.IsEncrypted;
                    }
                default:
                    {
                        return ResolveMailResult.UnResult;
                    }
            }
        }

        /// <summary>
        ///  创建邮件的实体
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="folderId"></param>
        /// <param name="size"></param>
        /// <param name="uid"></param>
        /// <param name="mailDate"></param>
        /// <returns></returns>
        private static MailInfo CreateMailInfo(string mailAccount, int folderId, int size, string uid, DateTime mailDate)
        {
            // CreateDateTime is stamped in UTC when the record is built. It is separate from
            // MailDate, which the caller supplies.
            return new MailInfo
            {
                MailAccount = mailAccount,
                MailFolderId = folderId,
                MailDate = mailDate,
                Size = size,
                Uid = uid,
                CreateDateTime = DateTime.UtcNow
            };
        }

        /// <summary>
        /// 同步邮件时间
        /// </summary>
        /// <param name="syncMailDays"></param>
        /// <returns></returns>
        public static DateTime SyncMailDatetime(PullMailDays syncMailDays)
        {
            // Unlisted values keep the one-month default. Every case is truncated to midnight by
            // .Date at the end, so the cutoff is a whole local calendar day.
            DateTime mailDate = DateTime.Now.AddMonths(-1);
            switch (syncMailDays)
            {
                case PullMailDays.Week:
                    {
                        mailDate = DateTime.Now.AddDays(-7);
                        break;
                    }
                case PullMailDays.Month:
                    {
                        mailDate = DateTime.Now.AddMonths(-1);
                        break;
                    }
                case PullMailDays.ThreeMonth:
                    {
                        mailDate = DateTime.Now.AddMonths(-6);
                        break;
                    }
                case PullMailDays.OneYear:
                    {
                        mailDate = DateTime.Now.AddYears(-1);
                        break;
                    }
                case PullMailDays.Always:
                    {
                        // Always uses a fixed literal in year-month-day form, far earlier than any
                        // of the relative cutoffs.
                        mailDate = DateTime.Parse("1971-01-01");
                        break;
                    }
            }
            return mailDate.Date;
        }


        /// <summary>
        /// 邮件刷新频率
        /// </summary>
        /// <param name="mailRefreshFrequency"></param>
        /// <returns></returns>
        public static double RefreshFrequency(MailRefreshFrequency mailRefreshFrequency)
        {
            // The result is in milliseconds. 600000 is ten minutes, returned for any value without
            // its own case.
            double value = 600000;
            switch (mailRefreshFrequency)
            {
                case MailRefreshFrequency.Immediate:
                    {
                        value = 2000;
                        break;
                    }
                case MailRefreshFrequency.Minute:
                    {
                        value = 1000 * 60;
                        break;
                    }
                case MailRefreshFrequency.Five:
                    {
                        value = 5 * 60 * 1000;
                        break;
                    }
                case MailRefreshFrequency.Ten:
                    {
                        value = 10 * 60 * 1000;
                        break;
                    }
                case MailRefreshFrequency.Hour:
                    {
                        value = 1000 * 60 * 60;
                        break;
                    }
                case MailRefreshFrequency.Day:
                    {
                        // One day is 86,400,000 ms, which still fits in int arithmetic before the
                        // conversion to double.
                        value = 1000 * 60 * 60 * 24;
                        break;
                    }
                case MailRefreshFrequency.Manual:
                    {
                        // Manual uses int.MaxValue, which is 2,147,483,647 ms or about 24.8 days,
                        // the largest value in this set.
                        value = int.MaxValue;
                        break;
                    }
            }
            return value;
        }

        /// <summary>
        /// 邮件昵称处理
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="nickName"></param>
        public static string HandleNickName(string mailAccount,
                                            string mailTo,
                                            string mailCc,
                                            string mailFrom,
                                            string listSubscribe,
                                            string sender,
                                            FolderAttributeType folderAttributeType,
                                            string groupString)
        {
            // Default, Draf and Sended folders are treated as outgoing, so the nickname comes from
            // the To list; every other folder uses From.
            var isSend = folderAttributeType == FolderAttributeType.Default
                         || folderAttributeType == FolderAttributeType.Draf
                         || folderAttributeType == FolderAttributeType.Sended
                    ? true
                    : false;
            string nickName = string.Empty;

            var temp = isSend ? mailTo : mailFrom;
            // With no address text the nickname is empty, and the contact store is not touched.
            if (temp == null)
            {
                return nickName;
            }
            //自动发件会导致先保存联系人，然后再保存 实际发件人邮箱
            if (!string.IsNullOrEmpty(sender) && !string.IsNullOrEmpty(listSubscribe))
            {
                string sender_name = "",
                       sender_address = "";
                SplitMailAddress_NotSplitEmail(sender, ref sender_address, ref sender_name);

                string mailfrom_name = "",
                    mailfrom_address = "";
                SplitMailAddress_NotSplitEmail(temp, ref mailfrom_address, ref mailfrom_name);
                if (sender_address != mailfrom_address)
                {
                    nickName = mailfrom_name;
                }
            }
            else if (!string.IsNullOrWhiteSpace(groupString) && isSend)
            {
                // Outgoing mail with a group string shows the nicknames of the resolved contacts
                // joined by ';'. A resolved group counts as one contact and carries its own
                // nickname.
                var contactList = GetContactList(mailAccount, temp, groupString, "to");
                if (contactList != null)
                {
                    nickName = string.Join(";", contactList.Select(a => a.NickName).ToArray());
                }
            }
            else
            {
                var nickNames = "";
                if (temp.Contains(";"))
                {
                    foreach (var item in temp.Split(';'))
                    {
                        nickNames += SaveAndGetNickName(item, mailAccount, false) + ";";
                    }
                    if (nickNames.Contains(";"))
                    {
                        nickName = nickNames.Substring(0, nickNames.Length - 1);
                    }
                }
                else
                {
                    nickName = SaveAndGetNickName(temp, mailAccount, false);
                }
            }
            return nickName;
        }

        /// <summary>
        /// 保存邮件发送方 接收方
        /// </summary>
        /// <param name="mailInfo"></param>
        /// <param name="folderDesPath"></param>
        private static void SaveMailAnswerStatusContacts(MailInfo mailInfo, FolderAttributeType folderAttributeType)
        {
            // To and Cc are stored only for outgoing folders or for mail whose AnswerStatus is not
            // Unanswered. From and Sender are passed on with the same flag, so for unanswered mail
            // in other folders nothing is stored.
            var isSend = folderAttributeType == FolderAttributeType.Default
                    || folderAttributeType == FolderAttributeType.Draf
                    || folderAttributeType == FolderAttributeType.Sended
                ? true
                : false;
            var isDisplay = false;
            //保存已接受 + 已发送 中的邮件数据
            if (mailInfo.AnswerStatus != MailAnswerStatus.Unanswered || isSend)
            {
                isDisplay = true;
                PreSaveConstact(mailInfo.MailTo, mailInfo.MailAccount, true);
                PreSaveConstact(mailInfo.MailCc, mailInfo.MailAccount, true);
            }
            if (mailInfo.MailFrom != null)
            {
                PreSaveConstact(mailInfo.MailFrom, mailInfo.MailAccount, isDisplay);
            }
            if (mailInfo.Sender != null)
            {
                PreSaveConstact(mailInfo.Sender, mailInfo.MailAccount, isDisplay);
            }
        }

        /// <summary>
        /// Splits a ';' list and hands each entry to SaveAndGetNickName. The flag lands in that
        /// method's isSave parameter: true stores the address, and a new contact then gets the
        /// default isDisplay of true, while false only parses the entry.
        /// </summary>
        private static void PreSaveConstact(string text, string mailAccount, bool isDisplay)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            var textArray = text.Split(';');
            foreach (var item in textArray)
            {
                SaveAndGetNickName(item, mailAccount, isDisplay);
            }
        }

        /// <summary>
        /// Returns the parsed nickname in every case. It writes to the contact store only when
        /// isSave is true and ContactFieldCheckHelper accepts the name and address pair.
        /// </summary>
        private static string SaveAndGetNickName(string text, string currentAccount, bool isSave, bool isDisplay = true)
        {
            var nickName = "";
            var email = "";
            SplitMailAddress_NotSplitEmail(text, ref email, ref nickName);
            if (!ContactFieldCheckHelper.BaseCheckNameAndAddress(nickName, email) || !isSave)
            {
                return nickName;
            }
            SaveConstact(currentAccount, email, nickName, isDisplay);
            return nickName;
        }

        /// <summary>
        /// 保存联系人
        /// </summary>
        /// <param name="currentAccount"></param>
        /// <param name="mailAddress"></param>
        /// <param name="name"></param>
        private static void SaveConstact(string currentAccount, string mailAddress, string name, bool isDisplay)
        {
            // Addresses are stored lowercased. The own-account skip compares this lowercased
            // address with currentAccount exactly as passed.
            mailAddress = mailAddress.ToLowerInvariant();
            if (currentAccount == mailAddress)
            {
                return;
            }

            var contactBLL = BusinessFactory.GetInstance<ContactBLL>();
            var contact = contactBLL.GetByMailAddress(currentAccount, mailAddress);
            // An unknown address becomes a new contact with uppercased pinyin fields and a
            // ServerData value from PKIHelper.ComputeHash of the address with the 'sha_256'
            // option. AddNewContact with type 0 inserts it only if no contact with that address
            // exists by the time the lock is held.
            if (contact == null)
            {
                //没有已存在的联系人
                var mod = new ContactInfo()
                {
                    MailAccount = currentAccount,
                    NickName = name,
                    MailAddress = mailAddress,
                    NamePinYin = HanziToPinyinHelper.GetPinyin(name).ToUpperInvariant(),
                    NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(name).ToUpperInvariant(),
                    NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(name).ToUpperInvariant(),
                    Type = (int)ContactType.NotCompletePublicKeyContact,

                    IsDisplay = isDisplay, //该联系人主动联系我
                    IsModify = true,//for 判断是否上传
                    ServerData = PKIHelper.ComputeHash(mailAddress, "sha_256")
                };

                AddNewContact(mod, 0);
            }
            else
            {
                //显示到联系人
                if (!contact.IsDisplay && isDisplay && contact.Status != (int)ContactStatus.Deleted)
                {
                    // A hidden contact that is not deleted is made visible. A placeholder nickname
                    // is replaced at the same time, and a single update saves both changes.
                    IsNeedUpdateContactNickName(contact, name);
                    contact.IsDisplay = true;
                    contactBLL.Update(contact, false); // 保存联系人
                    return;
                }
                // Otherwise only a nickname change triggers a save. IsNeedUpdateContactNickName
                // runs first and edits the in-memory contact even when the status check then skips
                // the save.
                if (IsNeedUpdateContactNickName(contact, name) && contact.Status != (int)ContactStatus.Deleted) //拿不到昵称就不要更新了
                {
                    contactBLL.Update(contact, false); // 保存联系人
                    return;
                }
            }
        }

        /// <summary>
        /// 是否名称需要更新
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="newNickName"></param>
        /// <returns></returns>
        public static bool IsNeedUpdateContactNickName(ContactInfo contact, string newNickName)
        {
            if (!string.Equals(contact.MailAddress, contact.NickName, StringComparison.CurrentCultureIgnoreCase) &&
                !string.Equals(contact.MailAddress.Split('@')[0], contact.NickName, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            // A new name equal to the current one, ignoring case, is not treated as a change.
            if (string.Equals(newNickName, contact.NickName, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            // Mutates the passed contact and returns true. Callers persist the change with
            // ContactBLL.Update.
            contact.NickName = newNickName;
            contact.NamePinYin = HanziToPinyinHelper.GetPinyin(newNickName).ToUpperInvariant();
            contact.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(newNickName).ToUpperInvariant();
            contact.NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(newNickName).ToUpperInvariant();
            return true;
        }

        /// <summary>
        /// Static lock that makes the lookup and insert in AddNewContact a single step. Two callers
        /// in this process with the same address therefore cannot both find it missing and both add
        /// it.
        /// </summary>
        private static readonly object LockObj = new object();
        /// <summary>
        /// 添加一个新的联系人
        /// </summary>
        /// <param name="mod"></param>
        public static void AddNewContact(ContactInfo mod, int type)
        {
            // Group contacts are looked up by RelationId, all others by address. An existing match
            // is overwritten with mod only when type is 1; any other type leaves it unchanged, and
            // a missing contact is added.
            var contactBLL = BusinessFactory.GetInstance<ContactBLL>();
            lock (LockObj)
            {
                ContactInfo cur = null;
                if (mod.Type == (int)ContactType.Group)
                {
                    cur = contactBLL.GetByGroupId(mod.MailAccount, mod.RelationId);
                }
                else
                {
                    cur = contactBLL.GetByMailAddress(mod.MailAccount, mod.MailAddress);
                }
                if (cur != null)
                {
                    if (type == 1)
                    {
                        contactBLL.Update(mod, false);
                    }
                }
                else
                {
                    contactBLL.Add(mod, false);
                }
            }
        }

        #endregion


        /// <summary>
        /// 分割邮件地址
        /// </summary>
        /// <param name="text"></param>
        /// <param name="mailAddress"></param>
        /// <param name="name"></param>
        private static void SplitMailAddress_NotSplitEmail(string text, ref string mailAddress, ref string name)
        {
            if (StringFormatHelper.IsEmailAddress(text.Replace("\"", "").Trim()))
            {
                mailAddress = text.Replace("\"", "").Trim();
                name = mailAddress;
            }
            else
            {
                StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(text, ref name, ref mailAddress);
            }
        }

        public static bool IsNeedResove(ResolveMailResult resolveMailResult)
        {
            // True for these five states only; every other ResolveMailResult value gives false.
            if (resolveMailResult == ResolveMailResult.UnResult ||
                resolveMailResult == ResolveMailResult.IsEncrypted ||
                resolveMailResult == ResolveMailResult.IsSigned ||
                resolveMailResult == ResolveMailResult.Resolving ||
                resolveMailResult == ResolveMailResult.IsAllowDecrypt)
            {
                return true;
            }
            return false;
        }

        #region 发件人 草稿

        /// <summary>
        /// 创建草稿model
        /// </summary>
        /// <param name="mailInfo"></param>
        /// <param name="accountModel"></param>
        /// <param name="subject"></param>
        /// <param name="mailSendStatus"></param>
        /// <param name="recipientList"></param>
        /// <param name="ccList"></param>
        /// <param name="bccList"></param>
        /// <param name="securityType"></param>
        /// <param name="folderAttributeType"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static MailInfo CreateMailDrafModel(MailInfo mailInfo, MailAccountModel accountModel, string subject,
            MailSendStatus mailSendStatus, List<ContactInfo> recipientList, List<ContactInfo> ccList, List<ContactInfo> bccList,
            SecurityType securityType, FolderAttributeType folderAttributeType, string group)
        {
            // Fills the passed MailInfo in place and returns the same object. From is the bare
            // account address, the date is UtcNow and the draft is marked read. Group contacts in
            // each list are expanded into their members.
            var recipientStr = GetDrafRecipientStr(recipientList);
            mailInfo.MailFrom = accountModel.MailAccount;
            mailInfo.MailTo = recipientStr;
            mailInfo.MailCc = GetDrafRecipientStr(ccList);
            mailInfo.MailBcc = GetDrafRecipientStr(bccList);
            mailInfo.MailAccount = accountModel.MailAccount;
            mailInfo.SecurityType = securityType;
            mailInfo.SendStatus = mailSendStatus;
            mailInfo.Subject = subject ?? string.Empty;
            mailInfo.ReadStatus = MailReadStatus.Readed;
            mailInfo.MailDate = DateTime.UtcNow;
            // Sender and List-Subscribe are passed empty, so HandleNickName's list-mail branch is
            // skipped and the group string decides between the group and plain-address branches.
            mailInfo.MailNickName = HandleNickName(mailInfo.MailAccount, mailInfo.MailTo, mailInfo.MailCc, mailInfo.MailFrom, string.Empty, string.Empty, folderAttributeType, group);
            mailInfo.Group = group;
            return mailInfo;
        }

        /// <summary>
        /// 邮件草稿处理
        /// </summary>
        /// <param name="mailInfo"></param>
        /// <param name="mailAccountModel"></param>
        /// <param name="selfCertInfo"></param>
        /// <param name="encryptCertInfo"></param>
        /// <param name="message"></param>
        public static void MailHanderDraft(MailInfo mailInfo, MailAccountModel mailAccountModel, CertificateInfo signCertificateInfo /*SM2*/,
            CertPublicKeyInfo encryptCertInfo/*SM2*/, CertificateInfo signCertificateInfoRSA, CertPublicKeyInfo encryptCertInfoRSA, MimeMessage message, GetSignerWithV5 getSignerWithV5)
        {
            // Unless both the first signing certificate and the first encryption certificate are
            // present, the draft is stored as Tradition and message is left unchanged.
            if (signCertificateInfo == null || encryptCertInfo == null)
            {
                mailInfo.SecurityType = SecurityType.Tradition;
                return;
            }
            var securityType = mailInfo.SecurityType;
            List<CertPublicKeyInfo> encryptCertInfos = null;
            // The only encryption certificate used is the account's own, and GetAllRecievers lists
            // only the account, so an encrypted draft is encrypted to its owner's certificate and
            // address alone.
            if (securityType == SecurityType.Encrypted || securityType == SecurityType.SignEncrypt
                        || securityType == SecurityType.Signed)
            {
                encryptCertInfos = new List<CertPublicKeyInfo>();
                encryptCertInfos.Add(encryptCertInfo);
            }
            if (securityType == SecurityType.Encrypted || securityType == SecurityType.SignEncrypt)
            {
                if (encryptCertInfos != null)
                {
                    if (securityType == SecurityType.Encrypted)
                    {
                        SmtpHelper.MailEncrypt(encryptCertInfos, message, GetAllRecievers(mailAccountModel), mailAccountModel.EncryptionAlgorithm);
                    }
                    else
                    {
                        SmtpHelper.MailSignAndEncrypt(signCertificateInfo, encryptCertInfo, GetAllRecievers(mailAccountModel), signCertificateInfoRSA,
                            encryptCertInfoRSA, encryptCertInfos, message, mailAccountModel.DigestAlgorithm, mailAccountModel.EncryptionAlgorithm, true, getSignerWithV5);
                    }
                }
                else
                {
                    mailInfo.SecurityType = SecurityType.Signed;
                    SmtpHelper.MailSign(signCertificateInfo, encryptCertInfo, signCertificateInfoRSA, encryptCertInfoRSA, message, mailAccountModel.DigestAlgorithm, true, getSignerWithV5);
                }
            }
            else if (securityType == SecurityType.Signed)//半加密保留签名证书，不需要添加附件证书
            {
                mailInfo.SecurityType = SecurityType.Signed;
                // Signed drafts are only signed. The boolean argument is false here, whereas the
                // sign-and-encrypt call above passes true.
                SmtpHelper.MailSign(signCertificateInfo, encryptCertInfo, signCertificateInfoRSA, encryptCertInfoRSA, message, mailAccountModel.DigestAlgorithm, false, getSignerWithV5);
            }
            else
            {
                // Any other type, HalfSignHalfEncrpt included, leaves the message as it is and
                // records the draft as Tradition.
                mailInfo.SecurityType = SecurityType.Tradition;
            }
        }





        /// <summary>
        /// 获取所有收件人（to，cc，bcc）
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <returns></returns>
        private static Dictionary<string, string> GetAllRecievers(MailAccountModel mailAccountModel)
        {
            // Returns a single entry that maps the account address to its nickname, or to the
            // address itself when no nickname is set.
            Dictionary<string, string> reviceDictionar = new Dictionary<string, string>();
            var nickName = mailAccountModel.NickName ?? mailAccountModel.MailAccount;
            reviceDictionar.Add(mailAccountModel.MailAccount, nickName);
            return reviceDictionar;
        }

        /// <summary>
        /// 获取本人加密证书
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <returns></returns>
        public static CertPublicKeyInfo GetSelfEncryptCertInfo(string mailAccount, CertAlgType algType)
        {
            // Reads the account's local default encryption certificate for the algorithm. It
            // returns null when none exists or when the certificate has no raw bytes, and the
            // certificate account is lowercased into CerEmail.
            var db = BusinessFactory.GetInstance<MailAccountBLL>();
            var item = BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultEncryCert(mailAccount, algType);
            if (item == null || item.Raw == null)
            {
                return null;
            }
            return new CertPublicKeyInfo()
            {
                CerEmail = item.CertAccount.ToLowerInvariant(),
                Raw = item.Raw
            };
        }

        /// <summary>
        /// 获取服务器端证书列表
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <returns></returns>
        public static CertPublicKeyInfo GetServerEncryptCertInfo(string mailAccount, CertAlgType algType)
        {
            // Same result shape as GetSelfEncryptCertInfo, but the certificate comes from
            // GetDefaultEncryCert instead of the local default.
            var item = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultEncryCert(mailAccount, algType);
            if (item == null || item.Raw == null)
            {
                return null;
            }
            return new CertPublicKeyInfo()
            {
                CerEmail = item.CertAccount.ToLowerInvariant(),
                Raw = item.Raw
            };
        }

        /// <summary>
        /// 获取草稿中收件人发给对方的格式
        /// </summary>
        /// <param name="contactsList"></param>
        /// <returns></returns>
        private static string GetDrafRecipientStr(List<ContactInfo> contactsList)
        {
            if (contactsList != null && contactsList.Count > 0)
            {
                var builder = new StringBuilder();
                var count = contactsList.Count;
                var index = 0;
                foreach (var item in contactsList)
                {
                    index++;
                    if (item.Type != (int)ContactType.Group)//非群组
                    {
                        builder.Append(item.NickName + "<" + item.MailAddress + ">");
                        if (index < count)
                        {
                            builder.Append(";");
                        }
                    }
                    else
                    {
                        // GetGroupMembers with isProfession true keeps only members whose status
                        // is Normal or AdministratorNormal.
                        foreach (var gitem in GetGroupMembers(item.MailAccount, item.RelationId, true))
                        {
                            builder.Append(gitem.NickName + "<" + gitem.MailAddress + ">");
                            builder.Append(";");
                        }
                    }
                }
                return builder.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取收件人列表
        /// </summary>
        /// <param name="currentAccount"></param>
        /// <param name="recipientsInfo"></param>
        /// <returns></returns>
        public static List<ContactInfo> GetContactList(string currentAccount, string contactString, string groupString, string type)
        {
            // Never returns null. After any exception, the method returns the contacts gathered up
            // to that point.
            List<ContactInfo> contactList = new List<ContactInfo>();
            try
            {
                if (string.IsNullOrEmpty(contactString))
                {
                    return contactList;
                }
                List<string> contacts = contactString.Trim(';').Split(';').ToList();
                // 判断是否群组
                if (!string.IsNullOrEmpty(groupString))
                {
                    // groupString holds ';'-separated 'type||id|id' entries, and only the first
                    // entry whose type matches is used. For 'to||g1|g2;cc||g3' with type 'to', the
                    // ids are g1 and g2. A matching entry with no ids throws at index [1], and the
                    // catch then returns an empty list.
                    List<string> groupList = groupString.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList().Where(a => a.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries)[0] == type).ToList();
                    if (groupList.Count > 0)
                    {
                        contactList = GetContactInfo(groupList[0].Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries)[1].Trim().Trim('|').Split('|').ToList(), contacts, currentAccount);
                        // If group resolution returns anything, those contacts, meaning the groups
                        // plus leftover addresses, are the result. Otherwise every entry is
                        // resolved as a plain address below.
                        if (contactList.Count > 0)
                        {
                            return contactList;
                        }
                    }
                }
                foreach (var item in contacts)
                {
                    var nickName = string.Empty;
                    var email = string.Empty;
                    int contactType = 0;
                    ResolveContacts(currentAccount, item, ref nickName, ref email, ref contactType);
                    if (!string.IsNullOrEmpty(email))
                    {
                        contactList.Add(new ContactInfo() { NickName = nickName, MailAddress = email, Type = contactType });
                    }
                }
            }
            catch (Exception)
            {
            }
            return contactList;
        }

        /// <summary>
        /// A group id counts only if the group record exists, the account's group contact has
        /// Normal status and at least one member is not marked deleted. Such a group is added as a
        /// single contact, takes the group name when it has no nickname, and its members' addresses
        /// are removed from emails. Leftover addresses are then resolved one by one and added with
        /// nickname and address only.
        /// </summary>
        public static List<ContactInfo> GetContactInfo(List<string> groupList, List<string> emails, string currentAccount)
        {
            List<ContactInfo> contactList = new List<ContactInfo>();
            foreach (var groupId in groupList)
            {
                List<string> memberEmails;
                var imGroup = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(groupId);
                if (imGroup != null)
                {
                    var group = BusinessFactory.GetInstance<ContactBLL>().GetByGroupId(currentAccount, groupId);
                    if (group != null && group.Status == (int)ContactStatus.Normal)
                    {
                        var memebers = BusinessFactory.GetInstance<BranenorGroupMemberBLL>().GetByGroupId(groupId);
                        memebers = memebers.Where(a => a.Status != (int)ContactStatus.Deleted).ToList();
                        if (memebers.Count == 0)
                        {
                            continue;
                        }
                        else
                        {
                            memberEmails = memebers.Select(a => a.MailAddress).ToList();
                            // Member matching is an exact string comparison against the address
                            // that StringFormatHelper extracts from each entry.
                            emails = emails.Where(a => !memberEmails.Contains(StringFormatHelper.GetEmailAddress(a, true))).ToList();
                            if (string.IsNullOrEmpty(group.NickName))
                            {
                                group.NickName = imGroup.GroupName;
                            }
                            contactList.Add(group);
                        }
                    }
                }
            }
            if (emails.Count == 0)
            {
                return contactList;
            }

            foreach (var item in emails)
            {
                var nickName = string.Empty;
                var email = string.Empty;
                int contactType = 0;
                ResolveContacts(currentAccount, item, ref nickName, ref email, ref contactType);
                if (!string.IsNullOrEmpty(email))
                {
                    contactList.Add(new ContactInfo() { NickName = nickName, MailAddress = email });
                }
            }
            return contactList;
        }

        /// <summary>
        /// 解析联系人
        /// </summary>
        /// <param name="recipientStr"></param>
        /// <returns></returns>
        public static void ResolveContacts(string currentMailAccount, string recipientStr, ref string name, ref string email, ref int type)
        {
            // 用户输入的字符串
            if (StringFormatHelper.IsEmailAddress(recipientStr.Replace("\"", "").Trim()))
            {
                // A plain or quoted address is used as its own name; anything else is split into
                // name and address by StringFormatHelper.
                email = recipientStr.Replace("\"", "").Trim();
                name = email; // 昵称默认是带入邮箱
            }
            else
            {
                StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(recipientStr, ref name, ref email);
            }
            // For the account's own address, when a nickname is on record, the type is
            // PlatformMember and the method returns early, leaving name as parsed.
            if (currentMailAccount == email)
            {
                var item = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(currentMailAccount);
                if (item != null && !string.IsNullOrEmpty(item.NickName))
                {
                    type = (int)ContactType.PlatformMember;
                    return;
                }
            }
            // Otherwise the type comes from an existing contact with that address and stays as
            // passed in if there is none. An empty name falls back to the address.
            var contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(currentMailAccount, email);
            if (contact != null)
            {
                type = contact.Type;
            }
            if (string.IsNullOrEmpty(name))
            {
                name = email;
            }
        }

        #endregion


        #region 收件箱

        /// <summary>
        /// 获取正文
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string GetHtmlBody(MimeMessage message, string mailAccount)
        {
            //处理遗漏的ishtmlBody的类型，两者做判断
            if (string.IsNullOrEmpty(message.HtmlBody))
            {
                // Reached only when MimeKit finds no HTML body directly, for example when the HTML
                // sits inside a signed wrapper. The account's secure context is used, or a
                // temporary one when none is available.
                MimeEntity mimeEntity = null;
                var secureContext = ResolveCertificateHelper.Instance.GetSecureMimeContext(mailAccount);
                if (secureContext == null)
                {
                    secureContext = new CustomTemporarySecureMimeContext();
                }
                if (message.Body is ApplicationPkcs7Mime)
                {
                    var pkcs7 = message.Body as ApplicationPkcs7Mime;
                    // MimeKit's Verify on ApplicationPkcs7Mime works on signed-data, so any other
                    // smime-type, including a missing one, is overwritten first. Verify then
                    // returns the encapsulated entity through mimeEntity, and any exception it
                    // throws is not caught here.
                    if (pkcs7.SecureMimeType != SecureMimeType.SignedData)
                    { //避免解密以后的邮件取不到body体

                        AddContentTypeParametersSmimetype(pkcs7, "signed-data");
                    }
                    pkcs7.Verify(secureContext, out mimeEntity);
                }
                else if (message.Body is MultipartSigned)
                {
                    var signed = message.Body as MultipartSigned;
                    string protocol = signed.ContentType.Parameters["protocol"];
                    // Only a protocol that the context supports is unwrapped; with an unsupported
                    // protocol the whole body is searched as it stands.
                    if (secureContext.Supports(protocol))
                    {
                        // The signed content is chosen by the shape of its parts. A
                        // multipart/alternative or text first part is used directly, and any other
                        // multipart uses the whole signed entity. Other shapes leave mimeEntity
                        // null.
                        if (signed[0] is Multipart && signed[1] is ApplicationPkcs7Signature)
                        {
                            if (signed[0] is MultipartAlternative)
                            {
                                mimeEntity = signed[0];
                            }
                            else
                            {
                                mimeEntity = signed;
                            }
                        }
                        else if (signed[0] is TextPart && signed[1] is ApplicationPkcs7Signature)
                        {
                            mimeEntity = signed[0];
                        }
                        // The returned signature list is discarded, and an exception from Verify
                        // propagates to the caller.
                        signed.Verify(secureContext);
                    }
                    else
                    {
                        mimeEntity = message.Body;
                    }
                }
                else
                {
                    mimeEntity = message.Body;
                }
                // Wrapping the chosen entity in a temporary MimeMessage reuses MimeKit's HtmlBody
                // search. If that finds nothing, a multipart's preamble text is returned, and
                // otherwise an empty string.
                var messageBody = new MimeMessage
                {
                    Body = mimeEntity
                };

                if (!string.IsNullOrEmpty(messageBody.HtmlBody))
                {
                    return messageBody.HtmlBody;
                }
                else if (messageBody.Body is Multipart)
                {
                    return (messageBody.Body as Multipart).Preamble;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return message.HtmlBody;
            }
        }

        /// <summary>
        /// 添加  Parameters
        /// </summary>
        /// <param name="pkcs7"></param>
        /// <param name="value"></param>
        public static void AddContentTypeParametersSmimetype(ApplicationPkcs7Mime pkcs7, string value)
        {
            // Sets smime-type on the part's Content-Type, replacing an existing value or adding a
            // new one. Null input does nothing, and errors are swallowed, so the caller cannot
            // tell whether the change took effect.
            if (null == pkcs7 || null == pkcs7.ContentType)
            {
                return;
            }
            try
            {
                if (pkcs7.ContentType.Parameters["smime-type"] != null)
                {
                    pkcs7.ContentType.Parameters["smime-type"] = value;
                }
                else
                {
                    pkcs7.ContentType.Parameters.Add(new Parameter("smime-type", value));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取群组用户
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static List<BranenorGroupMemberInfo> GetGroupMembers(string mailAccount, string groupId, bool isProfession = false)
        {
            // An empty id or no member rows give a new empty list. Otherwise deleted members are
            // dropped, and with isProfession only Normal and AdministratorNormal members remain.
            if (string.IsNullOrEmpty(groupId))
            {
                return new List<BranenorGroupMemberInfo>();
            }
            var groupBLL = BusinessFactory.GetInstance<BranenorGroupBLL>();
            var memberBLL = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
            // The group record is read before the members and is used only when isProfession is
            // true.
            var group = groupBLL.GetById(groupId);
            var groups = memberBLL.GetByGroupId(groupId);

            if (groups == null || groups.Count <= 0)
            {
                return new List<BranenorGroupMemberInfo>();
            }
            else
            {
                groups = groups.Where(t => t.Status != (int)ContactStatus.Deleted).ToList();
            }
            if (isProfession)
            {
                if (group.GroupCreateMailAccount == mailAccount)
                {
                    groups = groups.Where(t => t.Status == (int)ContactStatus.Normal || t.Status == (int)ContactStatus.AdministratorNormal).ToList();
                }
                else
                {
                    groups = groups.Where(t => t.Status == (int)ContactStatus.Normal || t.Status == (int)ContactStatus.AdministratorNormal).ToList();
                }
            }
            return groups;
        }

        /// <summary>
        /// Produces one DownloadGroupModel per distinct, lowercased group id for the given email,
        /// so 'to||G1|g2;cc||g2' becomes g1 and g2. Empty input, or any exception, gives an empty
        /// list.
        /// </summary>
        public static List<DownloadGroupModel> ToGroupModels(string groupString, string email)
        {
            List<DownloadGroupModel> list = new List<DownloadGroupModel>();
            if (string.IsNullOrEmpty(groupString) || string.IsNullOrEmpty(email))
            {
                return list;
            }
            try
            {
                // The type prefixes are removed by plain text replacement before the string is
                // split on both ';' and '|', and Distinct then drops ids that repeat across
                // entries.
                var arr = groupString.ToLowerInvariant().Replace("to||", "").Replace("cc||", "").Replace("bcc||", "").Split(new char[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray();
                foreach (var item in arr)
                {
                    list.Add(new DownloadGroupModel() { Email = email, GroupID = item });
                }
                return list;
            }
            catch (Exception)
            {
                return new List<DownloadGroupModel>();
            }
        }

        #endregion

        /// <summary>
        /// 保存服务器端返回的昵称
        /// </summary>
        /// <param name="email"></param>
        /// <param name="okNickName"></param>
        public bool SaveAccountNickName(string mailAccount, string nickname, string mailFrom, string mailTo, out string okNickName)
        {
            // Looks for a better name for the account only while the server's nickname is still
            // the default. Any other nickname returns false at once. From is tried first, then
            // each To entry or the single To value. okNickName carries the name found and may be
            // empty or null when false is returned.
            okNickName = string.Empty;
            var defaultNickName = mailAccount.Split('@')[0];
            if (nickname != defaultNickName) //表示返回的昵称不是默认昵称
            {
                return false;
            }
            okNickName = GetAccountName(mailAccount, defaultNickName, mailFrom);
            if (!string.IsNullOrWhiteSpace(okNickName))
            {
                return true;
            }
            if (mailTo.Contains(";"))
            {
                foreach (var item in mailTo.Split(';'))
                {
                    okNickName = GetAccountName(mailAccount, defaultNickName, item);
                    // In a multi-address To list, a candidate must also pass IsEmailAddress before
                    // it is accepted.
                    if (!string.IsNullOrWhiteSpace(okNickName) && StringFormatHelper.IsEmailAddress(okNickName))
                    {
                        return true;
                    }

                }
                return false;
            }
            else
            {
                okNickName = GetAccountName(mailAccount, defaultNickName, mailTo);
                if (string.IsNullOrWhiteSpace(okNickName))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns an entry's display name only when its address equals the account exactly and the
        /// name is not the default; otherwise it returns null. A bare address yields the address
        /// itself as the name.
        /// </summary>
        private string GetAccountName(string mailAccount, string defaultNickName, string text)
        {
            var address = string.Empty;
            var name = string.Empty;
            SplitMailAddress_NotSplitEmail(text, ref address, ref name);
            if (address != mailAccount || name == defaultNickName) //默认昵称和返回的昵称相同则不保存
            {
                return null;
            }
            return name;
        }

    }
};
