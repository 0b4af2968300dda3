/*
 * Answers every IMailHelper call for the EXCHANGE protocol without any network traffic. Validation
 * methods set LoginStatus.ConnectError and return false. Lookups return false, null or empty
 * values. Mail, folder and timer operations return at once. A download request calls the failure
 * callback before returning. No state is shared between calls, so they may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using MailKit;
using MimeKit;
using Rentetra.Helper;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.ExchangeMailHelperPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IMailHelper of Exchange (EWS) on this machine: a stand-in. The phone registered its EWS client here;
    /// no registry serves one and no Exchange server runs here, so this is the EWS helper that can't reach
    /// an Exchange server. Each login and verify call answers the code's own "connection failed" result
    /// (false, LoginStatus.ConnectError), so its caller ends in its own message; every other call finds
    /// nothing on the server: it does nothing, or answers empty, false or the download failure.
    /// </summary>
    public class ExchangeMailHelperPlatform : IMailHelper
    {
        /// <summary>
        /// Lets callers that pick a helper by protocol recognise this one as the Exchange helper.
        /// </summary>
        public MailProtocolType MailProtocolType => MailProtocolType.EXCHANGE;

        /// <summary>
        /// Stored for callers that set it; nothing in this class reads it.
        /// </summary>
        public bool PullMailSwitch { get; set; }

        /// <summary>
        /// Likewise only stored; no folder is ever pulled.
        /// </summary>
        public int CurrentPullFolderId { get; set; }

        public string MatchVerificationCode(string mailAccount, CertificateAppRequest Request, out string messageId, out string penCode)
        {
            // Both out values are empty strings, so a caller finds no match and no message to act
            // on.
            messageId = string.Empty;
            penCode = string.Empty;
            return string.Empty;
        }

        public bool ValidateAccount(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            // The status is set before returning false, so callers that read statusLogin report a
            // connection failure rather than wrong credentials.
            statusLogin = LoginStatus.ConnectError;
            return false;
        }

        public bool ValidateSmtp(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            // The same result for SMTP, so sending fails at validation just as receiving does.
            statusLogin = LoginStatus.ConnectError;
            return false;
        }

        public bool VerifyLoginByGetFolder(ref string userName, MailAccountModel accoutModel, ref byte[] serverCertBytes)
        {
            // userName and serverCertBytes are left exactly as the caller passed them.
            return false;
        }

        public bool SimulatedLogin(string simulatedIp, MailAccountModel accoutModel, ref string logMsg)
        {
            return false;
        }

        public bool IsExistEmail(MailAccountModel mailServerInfo, out string errMsg)
        {
            // errMsg is empty, so a caller that checks the message sees no error text, only the
            // false result.
            errMsg = string.Empty;
            return false;
        }

        public void InitServerConfiguration(MailAccountModel accouttInfo)
        {
        }

        public void Disconnect()
        {
        }

        public void GetMailFolder()
        {
        }

        public MailFolderInfo CreateMailFolder(MailFolderModel parentFolderModel, string mailAccount, string folderName, FolderAttributeType folderAttributeType)
        {
            // Null tells the caller that no folder was created.
            return null;
        }

        public void ChangeFolder()
        {
        }

        public void GetMail(MailFolderModel folder, bool isFirstLogin = false)
        {
        }

        public void GetEarlyMail(MailFolderModel mailFolderModel)
        {
        }

        public void GetNewMailForTimer()
        {
        }

        public void DownloadMessage(MailDetailModel mailDetailModel, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed)
        {
            // The failure callback runs synchronously on the caller's thread, before this method
            // returns. The success callback is never called. A null callback is skipped.
            downloadFailed?.Invoke();
        }

        public void AppendMessageToSentFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage mimeMessage)
        {
        }

        public bool AppendMessageToDraftOrOutBoxFolder(MailAccountModel CurrentSender, MimeMessage message, MailInfo mailInfo, FolderAttributeType folderAttributeType)
        {
            // False signals that the message was not stored in the draft or outbox folder.
            return false;
        }

        public void UpdateNewMailTimerInterval()
        {
        }

        public void MoveMailList(string folderFullName, string moveToFoderFullName, int folderId, int moveToFolderId, List<MailListModel> mails)
        {
        }

        public void FlaggedMailList(int folderId, MessageFlags MessageFlags, string account, bool isRemoveFlag, bool silent, List<string> uidList = null, List<MailListModel> mails = null)
        {
        }

        public Dictionary<string, string> GetContacts(string mailAccount, Dictionary<string, string> allReceiverDict, ref List<string> groupList)
        {
            // The caller's dictionary is returned as it came, with no contacts added and groupList
            // untouched.
            return allReceiverDict;
        }

        public Dictionary<string, string> ExpandExchangeDL(string mailAccount, string email)
        {
            // A new empty dictionary on each call, so callers may change it freely.
            return new Dictionary<string, string>();
        }

        public bool SendEmail(MimeMessage message)
        {
            // False reports that the message was not sent.
            return false;
        }
    }
}
