/*
 * Deletes, saves and login-checks mail accounts in local storage. DeleteMailAccount shows progress
 * and runs DeleteAccount on a background thread. DeleteAccount removes the account's rows inside
 * one MailAccountBLL transaction. It then starts an unawaited task that clears certificates,
 * attachment records and folders. The two SaveAccountAndMailServerInfo overloads add or update the
 * account, its servers and a contact row for the account in a transaction: one takes an incoming
 * server plus SMTP, the other a single Exchange server. CheckAccountLogin picks a POP3, IMAP or
 * Exchange validator from the receive server's protocol.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Xamarin.Forms;
using Rentetra.Dependencies;
using Branenor.Portable.Common.Enum.Mail;
using System.Threading;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;

namespace Rentetra.Helper
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state here beyond what the BLL
    /// instances from BusinessFactory keep.
    /// </summary>
    public class AccountHelper
    {
        /// <summary>
        /// Deletes the mail account.
        /// </summary>
        /// <returns>The mail account.</returns>
        /// <param name="mailAccountModel">Mail account model.</param>
        public static async Task<string> DeleteMailAccount(MailAccountModel mailAccountModel)
        {
            // The model is marked before any work starts; only the failure branch clears the flag,
            // so a successfully deleted model stays marked as deleting.
            mailAccountModel.IsDeleting = true;

            HUD.Instance.ShowProgress(AppResource.正在删除数据___);

            // DeleteAccount is synchronous and does all the storage work, so it runs on a
            // thread-pool thread; the await resumes on the caller's context before the HUD calls
            // that follow.
            var deleteResult = await Task.Run(() => DeleteAccount(mailAccountModel));

            HUD.Instance.Dismiss(true);

            if (!deleteResult.Equals(string.Empty))
            {
                // Subscribers to "AccountDelete" receive the deleted account name as the message
                // argument; the sender is a new plain object.
                MessagingCenter.Send(new object(), "AccountDelete", deleteResult);

                HUD.Instance.ShowSuccess(AppResource.删除成功);
            }
            else
            {
                mailAccountModel.IsDeleting = false;

                HUD.Instance.ShowSuccess(AppResource.删除数据失败_请重试);
            }

            // Callers get the same value as the message: the account name on success, or an empty
            // string on failure.
            return deleteResult;
        }

        /// <summary>
        /// Returns the account name once the transaction succeeds, even though certificate and file
        /// cleanup may still be running. Any exception thrown before that point is swallowed and
        /// mapped to an empty string.
        /// </summary>
        private static string DeleteAccount(MailAccountModel mailAccountModel)
        {
            try
            {
                if (mailAccountModel == null || string.IsNullOrEmpty(mailAccountModel.MailAccount))
                    return string.Empty;

                // The attachment-list folder path is built from a fixed name, not from the
                // account, and the background task deletes that whole folder.
                var attachListFolder = FileOperate.GetDocumentsPath("MSAttachFile");

                var bllMailServer = BusinessFactory.GetInstance<MailServerBLL>();

                var bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
                var bllMailFolder = BusinessFactory.GetInstance<MailFolderBLL>();
                var bllMail = BusinessFactory.GetInstance<MailBLL>();
                var bllContact = BusinessFactory.GetInstance<ContactBLL>();
                var bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
                var bllMailBody = BusinessFactory.GetInstance<MailBodyBLL>();
                var bllBranenorGroup = BusinessFactory.GetInstance<BranenorGroupBLL>();
                var bllBranenorGroupMember = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
                var bllContactUpload = BusinessFactory.GetInstance<ContactUploadBLL>();

                var bllBlackEmaillist = BusinessFactory.GetInstance<BlackEmaillistBLL>();
                var bllWhiteList = BusinessFactory.GetInstance<WhiteListBLL>();
                var bllBlackIpList = BusinessFactory.GetInstance<BlackIPListBLL>();
                var bllAttachmentList = BusinessFactory.GetInstance<AttachmentListBLL>();

                var bllIdentityCert = BusinessFactory.GetInstance<IdentityCertBLL>();
                var noticeBLL = BusinessFactory.GetInstance<NoticeBLL>();
                var syncTimeBLL = BusinessFactory.GetInstance<SyncTimeBLL>();
                var mailRuleBLL = BusinessFactory.GetInstance<MailRuleBLL>();
                var mailSearchHistoryBLL = BusinessFactory.GetInstance<MailSearchHistoryBLL>();
                var requestServerParamBll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                var bllGetCertFailed = BusinessFactory.GetInstance<GetCertFailedBLL>();
                var bllValidationMail = BusinessFactory.GetInstance<ValidationMailBLL>();
                var bllServerCertStatus = BusinessFactory.GetInstance<ServerCertStatusBLL>();
                var bllOAuth = BusinessFactory.GetInstance<OAuthBLL>();

                // The account's certificate list is read before anything is deleted; the
                // background task iterates this snapshot.
                var certListOne = bllCertificate.GetAllByMailAccount(mailAccountModel.MailAccount);
                // The count is taken before the account row is removed, so a value of 1 means the
                // account being deleted is the last one. In that case the group and group-member
                // tables are cleared completely inside the transaction.
                var deleteGroup = bllMailAccount.GetCount() == 1;
                
                // All row deletions for the account run inside this lambda. If Transaction returns
                // false, failure is returned and none of the certificate or file cleanup below is
                // started.
                if (!bllMailAccount.Transaction(() =>
                {
                    BusinessFactory.GetInstance<VerificationMessageBLL>().DeleteByMailAccount(mailAccountModel.MailAccount);
                    bllMailAccount.DelelteByAccount(mailAccountModel.MailAccount);
                    bllMailServer.DeleteByMailAccount(mailAccountModel.MailAccount);
                    bllMail.DeleteAllByMailAccount(mailAccountModel.MailAccount);
                    bllMailBody.DeleteAllByMailAccount(mailAccountModel.MailAccount);
                    bllMailFolder.DeleteAllByMailAccount(mailAccountModel.MailAccount);
                    bllGetCertFailed.DeleteByMailAccount(mailAccountModel.MailAccount);
                    bllValidationMail.DeleteByMailAccount(mailAccountModel.MailAccount);
                    bllBlackEmaillist.DeleteBlackByAccount(mailAccountModel.MailAccount, false);
                    bllBlackIpList.DeleteByAccount(mailAccountModel.MailAccount);
                    bllWhiteList.DeleteByAccount(mailAccountModel.MailAccount);
                    bllIdentityCert.DeleteByMailAccount(mailAccountModel.MailAccount);
                    noticeBLL.DeleteAll(mailAccountModel.MailAccount);
                    mailRuleBLL.DeleteByAccount(mailAccountModel.MailAccount);
                    syncTimeBLL.DeleteByMailAccount(mailAccountModel.MailAccount);
                    mailSearchHistoryBLL.DeleteByAccount(mailAccountModel.MailAccount);
                    requestServerParamBll.DeleteRequestRecordToken(mailAccountModel.MailAccount);
                    bllServerCertStatus.DeleteByMailAccount(mailAccountModel.MailAccount);
                    bllOAuth.DeleteByMailAccount(mailAccountModel.MailAccount);

                    if (deleteGroup)
                    {
                        bllBranenorGroup.DeleteAll(false);
                        bllBranenorGroupMember.DeleteAll(false);
                    }

                    bllContact.DeleteAllByMailAccount(mailAccountModel.MailAccount);
                    bllContactUpload.DeleteByMailAccount(mailAccountModel.MailAccount, false);

                    // The account row is already deleted at this point, so GetAll returns only the
                    // remaining accounts. For example, deleting default account A while B and C
                    // remain makes whichever comes first in GetAll the new default. When no
                    // accounts remain, nothing is updated.
                    if (mailAccountModel.IsDefault)
                    {
                        var accountModels = bllMailAccount.GetAll();

                        if (accountModels.Count > 0)
                            bllMailAccount.UpdateDefaultAccount(accountModels[0].MailAccount, true);
                    }
                }))
                {
                    return string.Empty;
                }

                // The task is not awaited, so the method returns before this cleanup finishes.
                // Exceptions thrown inside the task are not caught by the surrounding try.
                Task.Run(() =>
                {
                    var desc = string.Empty;
                    foreach (var certificateInfo in certListOne)
                    {
                        // Each snapshot entry is re-read by account and serial number; entries no
                        // longer stored are skipped.
                        var certModel = bllCertificate.GetBySerialNum(mailAccountModel.MailAccount, certificateInfo.SerialNumber);

                        if (certModel == null)
                            continue;

                        // Removal order for each certificate: cached copy first, then the platform
                        // certificate store, then the database row.
                        CacheHelper.RemoveCertCache(certModel);
                        CertificatePCL.DeleteCertificate(certificateInfo.Id, certificateInfo.SerialNumber, ref desc);
                        bllCertificate.Delete(certModel.Id);
                    }

                    bllAttachmentList.DeleteByAccount(mailAccountModel.MailAccount);
                    // Removes the documents folder named after the account itself.
                    FileOperate.DeleteFolder(FileOperate.GetDocumentsPath(mailAccountModel.MailAccount));
                    //删除附件列表和下载的附件
                    FileOperate.DeleteFolder(attachListFolder);
                });

                // Success value that DeleteMailAccount broadcasts.
                return mailAccountModel.MailAccount;
            }
            catch (Exception)
            {
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Saves the account and mail server info.
        /// </summary>
        /// <returns><c>true</c>, if account and mail server info was saved, <c>false</c> otherwise.</returns>
        /// <param name="accountModel">Account model.</param>
        /// <param name="pop3OrImapServer">Pop3 or image server.</param>
        /// <param name="smtpServer">Smtp server.</param>
        public static bool SaveAccountAndMailServerInfo(MailAccountModel accountModel, MailServerInfo pop3OrImapServer, MailServerInfo smtpServer, string oldAccount)
        {
            // Priority is stored AES-encrypted; both overloads encrypt it the same way before any
            // add or update.
            var accountInfo = accountModel.ToMailAccountInfo();
            accountInfo.Priority = Crypto.GetInstance().AesEncrypt(accountInfo.Priority);

            // Contact row representing the account's own address. Its pinyin name fields are
            // upper-cased. It is only inserted on the add paths, never on updates.
            var contactInfo = new ContactInfo
            {
                MailAccount = accountInfo.MailAccount,
                MailAddress = accountInfo.MailAccount,
                NickName = accountInfo.NickName,
                Type = 1,
                IsDisplay = true,
                NamePinYin = HanziToPinyinHelper.GetPinyin(accountInfo.NickName).ToUpperInvariant(),
                NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(accountInfo.NickName).ToUpperInvariant(),
                NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(accountInfo.NickName).ToUpperInvariant()
            };

            var bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
            var bllMailServer = BusinessFactory.GetInstance<MailServerBLL>();
            var bllContact = BusinessFactory.GetInstance<ContactBLL>();

            // An existing row under the new account name selects the update path; otherwise
            // everything is added as new.
            if (bllMailAccount.GetByAccount(accountInfo.MailAccount) != null)
            {
                // When the account name is unchanged, the stored server ids are copied onto the
                // incoming objects so the later Update calls hit the existing rows. A server type
                // with no stored row is added here, outside the transaction, and then updated
                // again inside it.
                if (accountInfo.MailAccount == oldAccount)
                {
                    var servers = bllMailServer.GetListByMailAccount(accountInfo.MailAccount);

                    var existSmtpServer = servers.FirstOrDefault(a => a.ServerType == MailProtocolType.SMTP);
                    var existPop3ImapServer = servers.FirstOrDefault(a => a.ServerType == MailProtocolType.IMAP || a.ServerType == MailProtocolType.POP3);

                    if (existSmtpServer != null)
                        smtpServer.Id = existSmtpServer.Id;
                    else
                        bllMailServer.Add(smtpServer);
                    if (existPop3ImapServer != null)
                        pop3OrImapServer.Id = existPop3ImapServer.Id;
                    else
                        bllMailServer.Add(pop3OrImapServer);
                }
                // When the name differs from oldAccount, the server objects keep whatever Id the
                // caller gave them. After the update, the old account's default flag is cleared.
                return bllMailServer.Transaction(() =>
                {
                    bllMailServer.Update(pop3OrImapServer);
                    bllMailServer.Update(smtpServer);
                    bllMailAccount.Update(accountInfo);

                    if (oldAccount != accountInfo.MailAccount)
                        bllMailAccount.UpdateDefaultAccount(oldAccount, false);
                });
            }

            // New-account path: both servers, the contact and the account are added together. A
            // non-empty oldAccount loses its default flag.
            return bllMailServer.Transaction(() =>
            {
                bllMailServer.Add(pop3OrImapServer);
                bllMailServer.Add(smtpServer);
                bllContact.Add(contactInfo);
                bllMailAccount.Add(accountInfo);

                if (!string.IsNullOrEmpty(oldAccount))
                    bllMailAccount.UpdateDefaultAccount(oldAccount, false);
            });
        }

        /// <summary>
        /// Exchange variant: a single server row serves as the incoming server. This overload does
        /// not reuse stored ids, unlike the POP3/IMAP overload.
        /// </summary>
        public static bool SaveAccountAndMailServerInfo(MailAccountModel accountModel, MailServerInfo exchangeServer, string oldAccount)
        {
            var accountInfo = accountModel.ToMailAccountInfo();
            accountInfo.Priority = Crypto.GetInstance().AesEncrypt(accountInfo.Priority);

            var contactInfo = new ContactInfo
            {
                MailAccount = accountInfo.MailAccount,
                MailAddress = accountInfo.MailAccount,
                NickName = accountInfo.NickName,
                Type = 1,
                IsDisplay = true,
                NamePinYin = HanziToPinyinHelper.GetPinyin(accountInfo.NickName).ToUpperInvariant(),
                NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(accountInfo.NickName).ToUpperInvariant(),
                NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(accountInfo.NickName).ToUpperInvariant()
            };

            var bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
            var bllMailServer = BusinessFactory.GetInstance<MailServerBLL>();
            var bllContact = BusinessFactory.GetInstance<ContactBLL>();

            if (bllMailAccount.GetByAccount(accountInfo.MailAccount) != null)
            {
                // Read outside the transaction; this decides whether the existing account gets an
                // update or a full add.
                var mailServer = bllMailServer.GetIncomingMailServer(accountInfo.MailAccount);

                return bllMailServer.Transaction(() =>
                {
                    // Updates only when an incoming server already exists. Otherwise it takes the
                    // same add sequence as a brand-new account, including the contact row.
                    if (mailServer != null)
                    {
                        bllMailServer.Update(exchangeServer);
                        bllMailAccount.Update(accountInfo);
                    }
                    else 
                    {
                        bllMailServer.Add(exchangeServer); 
                        bllContact.Add(contactInfo);
                        bllMailAccount.Add(accountInfo);

                        if (!string.IsNullOrEmpty(oldAccount))
                            bllMailAccount.UpdateDefaultAccount(oldAccount, false);
                    }
                });
            }

            return bllMailServer.Transaction(() =>
            {
                bllMailServer.Add(exchangeServer);
                bllContact.Add(contactInfo);
                bllMailAccount.Add(accountInfo);

                if (!string.IsNullOrEmpty(oldAccount))
                    bllMailAccount.UpdateDefaultAccount(oldAccount, false);
            });
        }

        /// <summary>
        /// Checks the account login.
        /// </summary>
        /// <returns><c>true</c>, if account login was checked, <c>false</c> otherwise.</returns>
        /// <param name="accountModel">Account model.</param>
        public static bool CheckAccountLogin(MailAccountModel accountModel)
        {
            // Starts as true, so a null model, a missing receive server, or an exception thrown
            // before any validator assigns a result all report a successful login.
            var isSucc = true;

            try 
            {
                if (accountModel == null)
                    return isSucc;

                var mailServer = accountModel.ReceiveMailServer;

                if (mailServer == null)
                    return isSucc;

                var loginStatus = LoginStatus.Normal;
                // A fresh token source that is never cancelled here; it only satisfies the
                // validator signatures.
                var cancellationTokenSource = new CancellationTokenSource();

                // Any protocol other than POP3 or IMAP falls through to the Exchange check.
                if (mailServer.ServerType == MailProtocolType.POP3)
                {
                    isSucc = new MailPop3Helper().ValidateAccount(accountModel, cancellationTokenSource, ref loginStatus, true);
                }
                else if (mailServer.ServerType == MailProtocolType.IMAP)
                {
                    isSucc = new MailImapHelper().ValidateAccount(accountModel, cancellationTokenSource, ref loginStatus, true);
                }else{
                    byte[] ret = null;
                    var account = (!string.IsNullOrWhiteSpace(accountModel.LoginName)) ? accountModel.LoginName : accountModel.MailAccount;
                    // Both account and ret are passed by reference; only the boolean result is
                    // used afterwards.
                    isSucc = ExchangeServer.GetInstance().VerifyLoginByGetFolder(ref account, accountModel, ref ret);
                }
            }
            catch (Exception e)
            {
                // The exception is only logged; isSucc keeps whatever value it had when the
                // exception was thrown.
                LogHelper.AddErrorLog(String.Format("CheckAccountLogin throw a exception:{0}", e));
            }
          

            // True means the login validated or the check was skipped; false comes only from a
            // validator's result.
            return isSucc;
        }
    }
}
