using System;
using System.Collections.Generic;
using MailKit;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.MSModel;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using MimeKit;

namespace Rentetra.Helper
{
    #region Bind Helper Class Dependencie

    public enum PhoneModelType
    {
        Unknown = 0,
        XiaoMi = 1,
        HuaWei = 2,
        Oppo = 3,
        Vivo = 4,
        SamSung = 5,
        Meizu = 6
    }
    #endregion

    public interface IMailHelper
    {
        MailProtocolType MailProtocolType { get; }

        /// <summary>
        /// Gates mail pulling; implementations are expected to check it before fetching so a pull
        /// can be switched off without disconnecting.
        /// </summary>
        bool PullMailSwitch { get; set; }

        /// <summary>
        /// Folder id that the pull methods are currently fetching; it is settable so callers can
        /// switch folders without reconnecting.
        /// </summary>
        int CurrentPullFolderId { get; set; }

        /// <summary>
        /// Get auto-matching verification code
        /// </summary>
        string MatchVerificationCode(string mailAccount, CertificateAppRequest Request,out string messageId,out  string penCode);

        /// <summary>
        /// Login;
        /// </summary>
        /// <returns>Login status.</returns>
        bool ValidateAccount(MailAccountModel accoutInfo, System.Threading.CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false);

        /// <summary>
        /// Login;
        /// </summary>
        /// <returns>Login status.</returns>
        bool ValidateSmtp(MailAccountModel accoutInfo, System.Threading.CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false);

        /// <summary>
        /// Init server configuration.
        /// </summary>
        void InitServerConfiguration(MailAccountModel accouttInfo);

        /// <summary>
        /// Disconnect.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Refreshes the folder list from the server for the current account.
        /// </summary>
        void GetMailFolder();

        /// <summary>
        /// Create mail folder.
        /// </summary>
        /// <returns> Mail folder info </returns>
        MailFolderInfo CreateMailFolder(MailFolderModel parentFolderModel, string mailAccount, string folderName, FolderAttributeType folderAttributeType);

        /// <summary>
        /// Switches the active folder; call it after a folder change so later pulls read the new
        /// folder.
        /// </summary>
        void ChangeFolder();

        /// <summary>
        /// Get mail from mail server.
        /// </summary>
        void GetMail(MailFolderModel folder, bool isFirstLogin = false);

        /// <summary>
        /// 获取更早邮件
        /// </summary>
        void GetEarlyMail(MailFolderModel mailFolderModel);

        /// <summary>
        /// Get new mail for new mail timer.
        /// </summary>
        void GetNewMailForTimer();

        /// <summary>
        /// Download message.
        /// </summary>
        void DownloadMessage(MailDetailModel mailDetailModel, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed);


        /// <summary>
        /// Add message to sent.
        /// </summary>
        /// <param name="CurrentSender">Current sender.</param>
        /// <param name="mailInfo">Mail info.</param>
        /// <param name="mimeMessage">Mime message.</param>
        void AppendMessageToSentFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage mimeMessage);


        /// <summary>
        /// Add message to drafts.
        /// </summary>
        /// <param name="CurrentSender">Current sender.</param>
        /// <param name="mailInfo">Mail info.</param>
        /// <param name="message">Mime message.</param>
        bool AppendMessageToDraftOrOutBoxFolder(MailAccountModel CurrentSender, MimeMessage message, MailInfo mailInfo, FolderAttributeType folderAttributeType);


        /// <summary>
        /// 更新定时器的时间间隔.
        /// </summary>
        void UpdateNewMailTimerInterval();

        /// <summary>
        /// Move mail list. 
        /// </summary>
        void MoveMailList(string folderFullName, string moveToFoderFullName, int folderId, int moveToFolderId, List<MailListModel> mails);

        /// <summary>
        /// Flagged mail list.
        /// </summary>
        /// <param name="MessageFlags">Flag.</param>
        /// <param name="account">Mail account.</param>
        /// <param name="isRemoveFlag">Is remove flag.</param>
        void FlaggedMailList(int folderId, MessageFlags MessageFlags, string account, bool isRemoveFlag, bool silent, List<string> uidList = null, List<MailListModel> mails = null);

        /// <summary>
        /// Get contacts. 
        /// </summary>
        Dictionary<string, string> GetContacts(string mailAccount, Dictionary<string, string> allReceiverDict, ref List<string> groupList);

        /// <summary>
        /// Expand exchange distribution list.
        /// </summary>
        Dictionary<string, string> ExpandExchangeDL(string mailAccount, string email);

        /// <summary>
        /// Send SMTP.
        /// </summary>
        /// <returns><c>true</c>, if email was sent, <c>false</c> otherwise.</returns>
        bool SendEmail(MimeMessage message);

        /// <summary>
        /// The ref parameters let the implementation hand back the user name the server accepted
        /// and the server certificate bytes seen during the login.
        /// </summary>
        bool VerifyLoginByGetFolder(ref string userName, MailAccountModel accoutModel, ref byte[] serverCertBytes);

        /// <summary>
        /// Simulated login.
        /// </summary>
        bool SimulatedLogin(string simulatedIp, MailAccountModel accoutModel, ref string logMsg);

        /// <summary>
        /// Verify mail account is normal.
        /// </summary>
        /// <returns><c>true</c>, if email is existed, <c>false</c> otherwise.</returns>
        bool IsExistEmail(MailAccountModel mailServerInfo, out string errMsg);
    }
}
