/*
 * Implements the mail helper contract for POP3 accounts and hands most protocol and storage work
 * to a wrapped Pop3Helper, which the constructor builds over the MSMailServer instance. A pull
 * goes through GetMail. It cancels any pull in flight with the shared client's TokenSource and
 * waits on its ResetEvent. It then stores the target folder in _pullFolder and starts
 * _manualTimer, whose handler does the pull or the junk deletion. When the handler finishes it
 * signals the event, clears IsTimerRun and tells the UI to hide the refresh header. StartTimer
 * uses a lock and the IsTimerRun flag so that only one pull is scheduled at a time. The periodic
 * _newMailTimer, wired by GetNewMailForTimer, calls StartTimer only while PullMailSwitch is on.
 * Several contract members here are empty, return their input or null, or throw
 * NotSupportedException.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Rentetra.Dependencies;
using MailKit.Security;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using System.Linq;
using MailKit;
using MimeKit;
using System.Threading;
using System.Collections.Generic;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using MailKit.Net.Pop3;
using Rentetra.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.OAuth;

namespace Rentetra.Helper
{
    public class MailPop3Helper : IMailHelper
    {
        #region Private Fields
        /// <summary>
        /// Lock used by StartTimer so that checking and setting IsTimerRun is one step; without it,
        /// GetMail and the new-mail handler could both see the flag clear and start the timer
        /// twice.
        /// </summary>
        private object _objLock = new Object();
        /// <summary>
        /// Wrapped helper that every property here forwards to; its Pop3Client carries the
        /// TokenSource, ResetEvent and IsTimerRun state that GetMail, the timer handlers and
        /// StartTimer share.
        /// </summary>
        private Pop3Helper _pop3Helper;
        #endregion

        #region Public Properties

        public int CurrentPullFolderId
        {
            get
            {
                return _pop3Helper.CurrentPullFolderId;
            }
            set
            {
                _pop3Helper.CurrentPullFolderId = value;
            }
        }
        /// <summary>
        /// Read from the configured receive server each time rather than fixed, so it reflects
        /// whatever account AccountModel currently holds.
        /// </summary>
        public MailProtocolType MailProtocolType
        {
            get
            {
                return _pop3Helper.AccountModel.ReceiveMailServer.ServerType;
            }
        }
        public bool PullMailSwitch
        {
            get
            {
                return _pop3Helper.PullMailSwitch;
            }
            set
            {
                _pop3Helper.PullMailSwitch = value;
            }
        }
        #endregion

        public MailPop3Helper()
        {
            _pop3Helper = new Rentetra.Mail.Pop3Helper(MSMailServer.GetInstance());

            // Created here so that UpdateNewMailTimerInterval can set an interval before
            // GetNewMailForTimer ever runs.
            _newMailTimer = UserDefinedTimer.GetTimer();

        }

        /// <summary>
        /// Uses its own Pop3Client, apart from the shared one, and scans messages from newest to
        /// oldest for a signed "welcome" mail whose code's first field is contained in
        /// Request.MessageId. On a match it returns the second field and puts the first and third
        /// into messageId and penCode. If nothing matches, or if anything throws, all three stay
        /// empty.
        /// </summary>
        public string MatchVerificationCode(string mailAccount, Branenor.Portable.MSModel.CertificateAppRequest Request, out string messageId, out string penCode)
        {
            string enRentetraAccount = string.Empty;
            messageId = string.Empty;
            penCode = string.Empty;
            var pop3Client = new Pop3Client();
            try
            {
                // The OAuth server type comes from the mailAccount argument, while the server
                // settings and credentials come from _pop3Helper.AccountModel.
                OAuthServerType oaServerType = new BaseOAuthHelper().GetOAuthServerType(mailAccount);

                MSMailServer.GetInstance().ConnectServer(pop3Client, _pop3Helper.AccountModel.ReceiveMailServer, oaServerType);
                // Authenticates with the account's UserName and its Priority value as the second
                // argument.
                pop3Client.Authenticate(_pop3Helper.AccountModel.UserName, _pop3Helper.AccountModel.Priority);

                // Index Count-1 is the newest message, so the age check below can stop the whole
                // scan at the first message that is too old, rather than skipping it.
                for (int i = pop3Client.Count - 1; i >= 0; i--)
                {
                    var header = pop3Client.GetMessageHeaders(i);
                    if (header != null)
                    {
                        var dt = MailHelper.HandleMailDate(header[HeaderId.Date]).Date;
                        // Compares whole days only. For example, if today is the 10th, the cutoff
                        // is the 3rd: a message dated the 3rd is still checked, while one dated
                        // the 2nd ends the loop.
                        if (dt < DateTime.Now.AddDays(-7).Date)
                        {
                            break;
                        }

                        // The subject is trimmed and lower-cased first, so "Welcome" and " WELCOME
                        // aboard" both match; only then is the full message downloaded.
                        if (header["Subject"] != null && header["Subject"].Trim().ToLowerInvariant().Contains("welcome"))
                        {
                            var message = pop3Client.GetMessage(i);
                            string signedcode = string.Empty;
                            if (VerifySignatureHelper.VerifySignature(message, ref signedcode) && !String.IsNullOrEmpty(signedcode))
                            {
                                var pcodes = signedcode.Split('|');
                                // A signed code must split into at least three fields, as in
                                // "id|acct|code"; a two-field code is ignored and the scan goes
                                // on.
                                if (pcodes.Count() > 2)
                                {
                                    // The untrimmed first field is used for the match, but the
                                    // trimmed fields are what get returned.
                                    var isCertRequest = Request.MessageId.Contains(pcodes[0]);
                                    if (isCertRequest)
                                    {
                                        messageId = pcodes[0].Trim();
                                        enRentetraAccount = pcodes[1].Trim();
                                        penCode = pcodes[2].Trim();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Placed after the catch, so the connection is closed after a failure as well as after
            // success.
            if (pop3Client.IsConnected)
                pop3Client.Disconnect(true);
            return enRentetraAccount;
        }

        #region Mail Function

        public bool AppendMessageToDraftOrOutBoxFolder(MailAccountModel CurrentSender, MimeMessage message, MailInfo mailInfo, FolderAttributeType folderAttributeType)
        {
            // Sets MimeMessagePath to the string "true" before the helper receives mailInfo; the
            // folder type passed on decides between draft and outbox.
            mailInfo.MimeMessagePath = "true";
            var mimeMessagePath = mailInfo.MimeMessagePath;
            return _pop3Helper.AddMessageToDraftFolder(CurrentSender, mailInfo, message, folderAttributeType);
        }

        public void AppendMessageToSentFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage mimeMessage)
        {
            _pop3Helper.AddMessageToSentFolder(mailInfo, mimeMessage);
        }

        public void ChangeFolder()
        {

        }

        public void Disconnect()
        {

        }

        /// <summary>
        /// Only exceptions thrown synchronously are swallowed here; success or failure of the
        /// download itself is reported through the two callbacks.
        /// </summary>
        public void DownloadMessage(MailDetailModel mailModel, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed)
        {
            try
            {
                _pop3Helper.DownloadMimeMessage(mailModel, transferProgress, downloadSuccessed, downloadFailed);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Broadcasts the folder id so listening pages can stop the refresh indicator; it is sent
        /// on every early exit and after every pull.
        /// </summary>
        void HideRefreshHeader(int folderId)
        {
            MessagingCenter.Send<object, int>(this, "HideRefreshHeader", folderId);
        }

        public void GetMail(MailFolderModel folder, bool isFirstLogin = false)
        {
            // Only Inbox and Junk are pulled; for any other folder the refresh header is just
            // hidden.
            if (!(folder.FolderAttribute == FolderAttributeType.Inbox || folder.FolderAttribute == FolderAttributeType.Junk))
            {
                HideRefreshHeader(folder.Id);
                return;
            }

            // On Android the connectivity status is refreshed first, so IsNetworkConnected is
            // current when it is read.
            if (Device.RuntimePlatform == Device.Android)
            {
                NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
            }
            if (!Comm.CurrentApp.IsNetworkConnected)
            {
                HideRefreshHeader(folder.Id);
                return;
            }

            // Kept in a field because the timer handler reads it later, when it decides whether to
            // retry.
            firstLogin = isFirstLogin;

            try
            {
                var pop3Client = _pop3Helper.Pop3Client;
                // Cancels the pull in flight and then blocks with no timeout until ResetEvent is
                // signalled, which the handler's finally block does after each pull.
                pop3Client.TokenSource.Cancel(true);
                if (pop3Client.ResetEvent.WaitOne())
                {
                    // A cancelled token source stays cancelled, so a new one is needed before the
                    // next pull can run.
                    pop3Client.TokenSource = new CancellationTokenSource();
                    _pullFolder = folder;

                    // The handler is attached only once and reads the folder from the latest call.
                    if (_manualTimer == null)
                    {
                        _manualTimer = UserDefinedTimer.GetTimer();
                        _manualTimer.TimerElapsed += () =>
                        {
                            // The timer is stopped at once, so each StartTimer gives one run of
                            // this handler.
                            _manualTimer.StopTimer();
                            var pullFolder = _pullFolder;

                            if (Device.RuntimePlatform == Device.Android)
                            {
                                NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                            }
                            if (!Comm.CurrentApp.IsNetworkConnected)
                            {
                                // IsTimerRun is cleared when offline so that a later StartTimer
                                // can schedule again.
                                pop3Client.IsTimerRun = false;
                                return;
                            }

                            bool exceptionStatus = false;
                            try
                            {
                                // For Junk, the folder's mails are deleted through the helper
                                // instead of pulled; the return still runs the finally block.
                                if (pullFolder.FolderAttribute == FolderAttributeType.Junk)
                                {
                                    _pop3Helper.DeleteMails(pullFolder.Id);
                                    return;
                                }

                                _pop3Helper.GetMail(pullFolder);
                            }
                            catch (AuthenticationException ae)
                            {
                                // The password-error flow runs only for this exact message on
                                // non-OAuth accounts; any other authentication failure leaves
                                // exceptionStatus false, so it is not retried.
                                if (ae.Message == "Authentication failed." && _pop3Helper.AccountModel.OAServerType == OAuthServerType.None)
                                    ErrorPasswordHelper.ErrorPasswordHandele(_pop3Helper.AccountModel);
                            }
                            catch (Exception)
                            {
                                exceptionStatus = true;
                            }
                            finally
                            {
                                // Releases a GetMail caller waiting on ResetEvent, lets StartTimer
                                // work again, and hands the next pull an uncancelled token.
                                pop3Client.ResetEvent.Set();
                                pop3Client.IsTimerRun = false;
                                pop3Client.TokenSource = new CancellationTokenSource();
                                HideRefreshHeader(pullFolder.Id);
                                if (Device.OS == TargetPlatform.iOS)
                                {
                                    MessagingCenter.Send<object>(this, "ChangePageBusy");
                                }

                                // Only a first-login pull that failed with a non-authentication
                                // error is retried; IsTimerRun was just cleared, so StartTimer
                                // does schedule it.
                                if (firstLogin && exceptionStatus)
                                    StartTimer();
                            }
                        };
                    }

                    // The pull itself runs when _manualTimer elapses, not inline in this call.
                    StartTimer();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Value of isFirstLogin from the latest GetMail call.
        /// </summary>
        bool firstLogin;
        /// <summary>
        /// Periodic timer; its handler decides whether to start a pull.
        /// </summary>
        IUserDefinedTimer _newMailTimer;
        /// <summary>
        /// One-shot pull timer. Only GetMail creates it, and StartTimer depends on it existing.
        /// </summary>
        IUserDefinedTimer _manualTimer;
        /// <summary>
        /// Folder to pull; overwritten on each GetMail call and read when the handler fires.
        /// </summary>
        MailFolderModel _pullFolder;
        /// <summary>
        /// Keeps the new-mail handler from being attached more than once.
        /// </summary>
        bool _newMailTimerAttached;
        /// <summary>
        /// The handler is attached once, creating the timer if needed. When
        /// pulling is off, the handler just restarts the timer so it can check the switch again
        /// later.
        /// </summary>
        public void GetNewMailForTimer()
        {
            if (_newMailTimer == null)
                _newMailTimer = UserDefinedTimer.GetTimer();
            if (!_newMailTimerAttached)
            {
                _newMailTimerAttached = true;
                _newMailTimer.TimerElapsed += () =>
                {
                    _newMailTimer.StopTimer();
                    // With pulling on, StartTimer schedules a pull of the last _pullFolder through
                    // _manualTimer, and _newMailTimer is not restarted on this branch.
                    if (PullMailSwitch)
                    {
                        StartTimer();
                    }
                    else
                    {
                        _newMailTimer.StartTimer();
                    }
                };
            }
        }

        /// <summary>
        /// If IsTimerRun is already set, the call does nothing, so a pull that is already scheduled
        /// or running absorbs repeat requests.
        /// </summary>
        private void StartTimer()
        {
            lock (_objLock)
            {
                if (!_pop3Helper.Pop3Client.IsTimerRun)
                {
                    _pop3Helper.Pop3Client.IsTimerRun = true;
                    _manualTimer.StartTimer();
                }
            }
        }

        /// <summary>
        /// Loads the folder list on a worker thread. The inner catch swallows errors, so a failed
        /// load still sends "GetFolder", but with an empty list. The outer catch only dismisses the
        /// HUD.
        /// </summary>
        public async void GetMailFolder()
        {
            var folderList = new List<MailFolderInfo>();
            try
            {
                await Task.Run(() =>
                     {

                         try
                         {

                             folderList = _pop3Helper.GetMailFolder();
                         }
                         catch
                         { }
                     });

                MessagingCenter.Send<object, List<MailFolderInfo>>(this, "GetFolder", folderList);
            }
            catch (Exception ex)
            {
                HUD.Instance.Dismiss(false);
            }
        }

        public void InitServerConfiguration(MailAccountModel accountInfo)
        {
            _pop3Helper.InitServerConfiguration(accountInfo);
        }

        public void MoveMailList(string folderFullName, string moveToFoderFullName, int folderId, int moveToFolderId, List<MailListModel> mails)
        {
        }


        /// <summary>
        /// For Seen, it updates the local read status by uid, marking Read with the current UTC
        /// time as the first read time or marking Unread, and sends read receipts when the update
        /// reports true. For Deleted, it deletes through the helper. Any other flag does nothing,
        /// and exceptions are rethrown to the caller.
        /// </summary>
        public void FlaggedMailList(int folderId, MessageFlags MessageFlags, string account, bool silent, bool isRemoveFlag, List<string> uidList, List<MailListModel> mails)
        {
            try
            {
                if (MessageFlags == MessageFlags.Seen)
                {
                    var mailBLL = BusinessFactory.GetInstance<MailBLL>();
                    var firstReadTime = DateTime.UtcNow;
                    var flags = false;

                    if (!isRemoveFlag)
                    {
                        flags = mailBLL.UpdateReadStatusByUids(folderId, uidList, MailReadStatus.Read,
                            firstReadTime);
                    }
                    else
                    {
                        flags = mailBLL.UpdateReadStatusByUids(folderId, uidList, MailReadStatus.Unread);
                    }

                    // Also runs after unmarking; SendReadReceiptMail's own per-mail checks decide
                    // whether anything is sent.
                    if(flags)SendReadReceiptMail(folderId, uidList, mailBLL);
                }
                else if (MessageFlags == MessageFlags.Deleted)
                {
                    _pop3Helper.DeleteMails(uidList, folderId, mails);
                }
            }
            catch (Exception Ex)
            {
                throw Ex;

            }            
        }

        void SetReads()
        {
            
        }

        public void UpdateNewMailTimerInterval()
        {
            // Copies the account's PullFrequency straight into the interval, with no conversion.
            _newMailTimer.Interval = _pop3Helper.AccountModel.PullFrequency;
        }

        public bool ValidateAccount(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            return _pop3Helper.ValidateAccount(accoutInfo, cancellationTokenSource, ref statusLogin, isFromLogin);
        }

        /// <summary>
        /// Checks SMTP with a separate client and returns true only when authentication succeeds.
        /// statusLogin reports why. If connecting throws during login and certificate validation
        /// failed, the status is refined from the client's ValidateResult.
        /// </summary>
        public bool ValidateSmtp(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            bool validateSuccessed = false;

            var smtpClient = new MailKit.Net.Smtp.SmtpClient();
            try
            {
                MSMailServer.GetInstance().ConnectServer(smtpClient, accoutInfo.SmtpMailServer, accoutInfo.OAServerType, cancellationTokenSource.Token);
                if (smtpClient.IsConnected)
                {
                    try
                    {
                        smtpClient.Authenticate(accoutInfo.UserName, accoutInfo.Priority, cancellationTokenSource.Token);
                        validateSuccessed = smtpClient.IsAuthenticated;
                        // A connected client that is still not authenticated is reported as wrong
                        // user or password, just as when Authenticate throws.
                        statusLogin = validateSuccessed ? LoginStatus.LoginSuccess : LoginStatus.WrongUserOrPwd;
                    }
                    catch (Exception ex)
                    {
                        statusLogin = LoginStatus.WrongUserOrPwd;
                    }
                }
                else
                {
                    statusLogin = LoginStatus.WrongSmtpServerInfo;
                }
            }
            catch (Exception ex)
            {
                statusLogin = LoginStatus.WrongSmtpServerInfo;
                // The mapping applies only when called from login and when server certificate
                // validation failed; otherwise the generic server-info status stands.
                if (isFromLogin && !smtpClient.ValidaServerCertSuccess)
                {
                    switch (smtpClient.ValidateResult)
                    {
                        case "Expired":
                            statusLogin = LoginStatus.ExpiredCetificate;
                            break;
                        case "Revoked":
                            statusLogin = LoginStatus.RevokedCetificate;
                            break;
                        case "Untrust":
                            statusLogin = LoginStatus.UntrustServer;
                            break;
                        case "TrustExceptBranenor":
                            statusLogin = LoginStatus.TrustExceptBranenorServer;
                            break;
                        case "UnKnow":
                            statusLogin = LoginStatus.UnKnowWhetherTrustServer;
                            break;
                        // "Good" gives SafetyServer, yet the method still returns false because
                        // connecting threw.
                        case "Good":
                            statusLogin = LoginStatus.SafetyServer;
                            break;
                        case "OtherError":
                            statusLogin = LoginStatus.UnHandleServerMsg;
                            break;
                        case "NotPrivateConnection":
                            statusLogin = LoginStatus.NotPrivateConnection;
                            break;
                        case "NoMatchDoMail":
                            statusLogin = LoginStatus.CNMisMatchAccount;
                            break;
                        // Any result string not listed falls back to the generic server-info
                        // status.
                        default:
                            statusLogin = LoginStatus.WrongSmtpServerInfo;
                            break;
                    }
                }
            }

            return validateSuccessed;
        }

        public Dictionary<string, string> GetContacts(string mailAccount, Dictionary<string, string> allReceiverDict, ref List<string> groupList)
        {
            // The receiver dictionary is returned unchanged and groupList is left as it was.
            return allReceiverDict;

        }

        public void GetEarlyMail(MailFolderModel mailFolderModel)
        {

        }

        public Dictionary<string, string> ExpandExchangeDL(string mailAccount, string email)
        {
            throw new NotSupportedException();
        }

        public bool SendEmail(MimeMessage message)
        {
            throw new NotSupportedException();
        }

        public bool VerifyLoginByGetFolder(ref string userName, MailAccountModel accoutModel, ref byte[] serverCertBytes)
        {
            throw new NotSupportedException();
        }



        public MailFolderInfo CreateMailFolder(MailFolderModel parentFolderModel, string mailAccount, string folderName, FolderAttributeType folderAttributeType)
        {
            return null;
        }
        /// <summary>
        /// Each uid is loaded and handled on its own, and a failure on one uid is swallowed so the
        /// rest are still processed.
        /// </summary>
        void SendReadReceiptMail(int folderId, IEnumerable<string> readMailUids, MailBLL mailBLL)
        {
            foreach (var uid in readMailUids)
            {

                try
                {
                    var mailModel = mailBLL.GetByUid(folderId, uid);

                    if (mailModel != null && mailModel.HasDispositionNotificationTo)
                    {
                        var firstReadTime = mailModel.FirstReadTime;
                        // A receipt is sent only if a first read time was actually recorded. For
                        // example, a mail whose FirstReadTime is still DateTime.MinValue fails
                        // this check and gets no receipt.
                        if (firstReadTime > DateTime.MinValue.AddDays(1))
                        {

                            ReadReceiptMailHelper.SendReadReceiptMail(mailModel, mailBLL);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public bool SimulatedLogin(string simulatedIp, MailAccountModel accoutModel, ref string logMsg)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns true when the account validates and the shared Pop3Client lists at least one
        /// message uid. On an exception it returns false and errMsg holds the message followed by
        /// the stack trace.
        /// </summary>
        public bool IsExistEmail(MailAccountModel accountModel, out string errMsg)
        {
            errMsg = "";
            bool isExisted = false;
            try
            {
                LoginStatus loginStatus = LoginStatus.UnLogin;
                // Passes the shared client's TokenSource, so cancelling a pull in GetMail also
                // affects this check.
                if (ValidateAccount(accountModel,
                    _pop3Helper.Pop3Client.TokenSource, ref loginStatus))
                {
                    var mails = _pop3Helper.Pop3Client.GetMessageUids().ToList();
                    if (mails != null && mails.Count > 0)
                    {
                        isExisted = true;
                    }
                }
            }
            catch (Exception pop3Ex)
            {
                errMsg = pop3Ex.Message+ pop3Ex.StackTrace;
            }
            return isExisted;
        }

        #endregion



    }
}
