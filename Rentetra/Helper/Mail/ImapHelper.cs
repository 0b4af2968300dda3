/*
 * Keeps one mail account in step with its IMAP server and with the local store behind MailBLL,
 * MailFolderBLL and MailBodyBLL. InitServerConfiguration must run first, because the shared
 * ConnectServer takes the server, user name and credential from AccountModel. A header pull builds
 * a date search and compares the server's UIDs with the UIDs stored locally. It trims the missing
 * UIDs to a fixed count, fetches their summaries in batches of seven and turns each one into a
 * MailInfo that is filtered, stored and put on MailQueue; DownloadMimeMessage later drains that
 * queue to fetch full bodies. Four long-lived CustomImapClient instances each carry their own
 * token source and IsFolderChange flag, which ChangeFolder and Disconnect use to stop loops that
 * are running, while moves, flags, appends and on-demand downloads open short-lived connections
 * and report to the UI through MessagingCenter.
 */
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Smtp;
using MailKit.Search;
using Branenor.Portable.Business;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Model.Helper;
using Branenor.Portable.MSModel;
using Branenor.Portable.OAuth;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using Rentetra.Dependencies;
using Rentetra.SDK;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Rentetra.Mail;

namespace Rentetra.Helper.Mail
{
    /// <summary>
    /// Each instance serves the single account passed to InitServerConfiguration, so the cached
    /// folder models, the header field set and _serverFolders all belong to that account and are
    /// not reset when AccountModel is replaced.
    /// </summary>
    public class ImapHelper
    {
        /// <summary>
        /// Every connection in this class, whether through a CustomImapClient or a plain ImapClient
        /// or SmtpClient, is opened through this object with the account's server settings and
        /// OAuth server type.
        /// </summary>
        public IMailServer _msMailServer = null;
        private INatifications _natifications = null;
        private INetworkStatus _inetworkStatus = null;
        private BlackEmaillistBLL _bllBlackEmailList = null;
        /// <summary>
        /// Guards the check-then-insert in AddMailInfo and UpdateMailInfo, so two threads pulling
        /// through this instance cannot both find a UID absent and insert it twice.
        /// </summary>
        private readonly object _lockAddMail = new object();
        /// <summary>
        /// Static, so it is shared by every instance and therefore by every account; only one Sent
        /// folder creation in AppendMessageToSentFolder runs at a time in the process.
        /// </summary>
        private static readonly object _lockCreateFolder = new object();
        /// <summary>
        /// Filled by GetMailFolder and PullMailWithSync and read by SyncOtherFolderMail and by the
        /// move sync in PullingMailMessageSummary; it stays null until one of the two filling
        /// methods has run.
        /// </summary>
        private List<IMailFolder> _serverFolders = null;
        /// <summary>
        /// Built lazily on the first summary fetch. Whether the POP-only flag header is included is
        /// fixed by the server type at that moment.
        /// </summary>
        private HashSet<string> _mailHeaderFields = null;
        private MailBLL _bllMail = null;
        private MailFolderBLL _bllMailFolder = null;
        private MailBodyBLL _bllMailBody = null;
        /// <summary>
        /// These three folder models are looked up by attribute on the first summary fetch. Each
        /// one that is not found stays null, and the lookup is retried on the next fetch; a null
        /// recycle or junk folder means blacklisted mail is stored instead of moved.
        /// </summary>
        private MailFolderModel _inboxFolder;
        private MailFolderModel _junkFolder;
        private MailFolderModel _deleteFolder;

        public MailAccountModel AccountModel { get; private set; }
        public int CurrentPullFolderId { get; set; }
        /// <summary>
        /// Every assignment in this class sets this to true, after a pull, an insert or an update;
        /// nothing here reads it or clears it.
        /// </summary>
        public bool PullMailSwitch { get; set; }

        /// <summary>
        /// RefreshImapClient is used for validation, folder listing and Inbox fallback, and
        /// DownBodyImapClient only by the queue-draining body download. The pull clients are
        /// supplied by callers of the header methods.
        /// </summary>
        public CustomImapClient RefreshImapClient { get; private set; }
        public CustomImapClient DownBodyImapClient { get; private set; }

        public CustomImapClient PullNewImapClient { get; private set; }

        public CustomImapClient PullEarlyImapClient { get; private set; }

        /// <summary>
        /// Priority queue of mails whose bodies still need downloading, keyed by UID parsed as int.
        /// It must be assigned before any pull or insert, because those call AddQueue and read
        /// Count without a null check.
        /// </summary>
        public PriorityQueue<KeyValuePair<int, MailInfo>> MailQueue { get; set; }

        /// <summary>
        /// Creates the four clients and takes the business objects from
        /// BusinessFactory.GetInstance. AccountModel stays null until InitServerConfiguration is
        /// called.
        /// </summary>
        public ImapHelper(IMailServer msMailServer, INatifications natifications, INetworkStatus inetworkStatus)
        {
            RefreshImapClient = new CustomImapClient();
            DownBodyImapClient = new CustomImapClient();
            PullNewImapClient = new CustomImapClient();
            PullEarlyImapClient = new CustomImapClient();

            _msMailServer = msMailServer;
            _natifications = natifications;
            _inetworkStatus = inetworkStatus;

            _bllMail = BusinessFactory.GetInstance<MailBLL>();
            _bllMailFolder = BusinessFactory.GetInstance<MailFolderBLL>();
            _bllMailBody = BusinessFactory.GetInstance<MailBodyBLL>();

            _bllBlackEmailList = BusinessFactory.GetInstance<BlackEmaillistBLL>();
        }

        /// <summary>
        /// Refreshes the OAuth token, reconnects RefreshImapClient and tries to log in twice: first
        /// with the full address and then with its local part. On an exception during login
        /// validation it turns the client's certificate check result into a specific LoginStatus.
        /// The client is disconnected whenever validation fails, so a failed attempt does not leave
        /// a half-open session.
        /// </summary>
        public bool ValidateAccount(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus loginStatus,bool isFromLogin=false)
        {
            bool validateSuccess = false;
            string userName = accoutInfo.MailAccount;
            try
            {
                   // GetNewToken receives the account model before connecting, so any credential
                   // it updates on the model is already in place when Login authenticates with
                   // accoutInfo.Priority.
                   new BaseOAuthHelper(accoutInfo.MailAccount, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt).GetNewToken(accoutInfo);

                //断开连接
                RefreshImapClient.Disconnect(true);
                //连接服务器
                RefreshImapClient.ConnectServer(_msMailServer, accoutInfo.ReceiveMailServer, accoutInfo.OAServerType, cancellationTokenSource.Token, isFromLogin);
                validateSuccess = Login(accoutInfo, accoutInfo.MailAccount, cancellationTokenSource, ref loginStatus, isFromLogin);
                if (!validateSuccess)
                {
                    // Without an '@', Split returns the whole address as element 0, so the second
                    // attempt repeats the first name.
                    userName = accoutInfo.MailAccount.Split('@')[0];
                    validateSuccess = Login(accoutInfo, userName, cancellationTokenSource, ref loginStatus, isFromLogin);
                }
            }
            catch (Exception ex)
            {
                UploadLogHelper.Upload(accoutInfo.MailAccount, $"ValidateAccount error:{ex}");
                // This is the status kept unless the call comes from the login screen and the
                // server certificate check failed; only then is the result replaced by a
                // certificate-specific value.
                loginStatus = LoginStatus.IMAP_Connect_Failed;
                if (isFromLogin)
                {
                    if (!RefreshImapClient.ValidaServerCertSuccess)
                    {
                        // ValidateResult is a string set by the client's certificate check. Any
                        // value not listed here falls back to IMAP_Connect_Failed, and "Good" can
                        // only appear if validation was marked failed anyway.
                        switch (RefreshImapClient.ValidateResult)
                        {
                            case "Expired":
                                loginStatus = LoginStatus.IMAP_Cert_Expire;
                                break;
                            case "Revoked":
                                loginStatus = LoginStatus.IMAP_Cert_Revoked;
                                break;
                            case "Untrust":
                                loginStatus = LoginStatus.IMAP_Cert_NoTrust;
                                break;
                            case "TrustExceptBranenor":
                                loginStatus = LoginStatus.IMAP_Cert_TrustExceptBranenor;
                                break;
                            case "UnKnow":
                                loginStatus = LoginStatus.IMAP_Cert_UnKnow;
                                break;
                            case "Good":
                                loginStatus = LoginStatus.IMAP_Cert_Good;
                                break;
                            case "OtherError":
                                loginStatus = LoginStatus.IMAP_Cert_OtherError;
                                break;
                            case "NotPrivateConnection":
                                loginStatus = LoginStatus.IMAP_Cert_NotPrivateConnection;
                                break;
                            case "NoMatchDoMail":
                                loginStatus = LoginStatus.IMAP_Cert_NoMatch;
                                break;
                            default:
                                loginStatus = LoginStatus.IMAP_Connect_Failed;
                                break;
                        }
                    }
                }
            }
            // This covers both a thrown exception and two ordinary failed logins, so a successful
            // return is the only case that leaves RefreshImapClient connected and authenticated.
            if (!validateSuccess)
            {
                RefreshImapClient.Disconnect(true);
            }
            return validateSuccess;
        }
        /// <summary>
        /// SMTP counterpart of ValidateAccount, using a new SmtpClient on every call and reporting
        /// through the same IMAP_ LoginStatus values. It authenticates with accoutInfo.UserName, so
        /// the name fallback found by ValidateAccount only applies when that method has run first.
        /// Here isFromLogin defaults to true, unlike ValidateAccount.
        /// </summary>
        public bool ValidateSmtp(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus loginStatus, bool isFromLogin = true)
        {
            bool validateSuccess = false;
            SmtpClient client = new SmtpClient();
            try
            {
                new BaseOAuthHelper(accoutInfo.MailAccount, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt).GetNewToken(accoutInfo);

                client.IsFromLogin = isFromLogin;
                // Preset to true so the catch block maps certificate results only when the connect
                // path itself has marked validation as failed.
                client.ValidaServerCertSuccess = true;
                //连接服务器
                _msMailServer.ConnectServer(client, accoutInfo.SmtpMailServer, accoutInfo.OAServerType, cancellationTokenSource.Token);
                // A connect that returns without throwing but leaves the client unconnected is
                // reported as IMAP_Connect_Failed, without looking at certificates.
                if (client.IsConnected)
                {
                    //密码认证密码是否正确
                    try
                    {
                        // This is the only login attempt, with the user name already stored on the
                        // account; there is no fallback to the local part as in ValidateAccount.
                        client.Authenticate(accoutInfo.UserName, accoutInfo.Priority, cancellationTokenSource.Token);
                        validateSuccess = client.IsAuthenticated;
                        loginStatus = validateSuccess ? LoginStatus.IMAP_Successed : LoginStatus.IMAP_Login_Failed;
                    }
                    catch (Exception ex)
                    {
                        loginStatus = LoginStatus.IMAP_Login_Failed;
                        UploadLogHelper.Upload(accoutInfo.MailAccount, $"ValidateSmtp->Authenticate error:{ex}");
                    }
                }
                else
                {
                    loginStatus = LoginStatus.IMAP_Connect_Failed;
                }
            }
            catch (Exception ex)
            {
                UploadLogHelper.Upload(accoutInfo.MailAccount, $"ValidateSmtp->ConnectServer error:{ex}");
                loginStatus = LoginStatus.IMAP_Connect_Failed;
                if (isFromLogin)
                {
                    if (!client.ValidaServerCertSuccess)
                    {
                        switch (client.ValidateResult)
                        {
                            case "Expired":
                                loginStatus = LoginStatus.IMAP_Cert_Expire;
                                break;
                            case "Revoked":
                                loginStatus = LoginStatus.IMAP_Cert_Revoked;
                                break;
                            case "Untrust":
                                loginStatus = LoginStatus.IMAP_Cert_NoTrust;
                                break;
                            case "TrustExceptBranenor":
                                loginStatus = LoginStatus.IMAP_Cert_TrustExceptBranenor;
                                break;
                            case "UnKnow":
                                loginStatus = LoginStatus.IMAP_Cert_UnKnow;
                                break;
                            case "Good":
                                loginStatus = LoginStatus.IMAP_Cert_Good;
                                break;
                            case "OtherError":
                                loginStatus = LoginStatus.IMAP_Cert_OtherError;
                                break;
                            case "NotPrivateConnection":
                                loginStatus = LoginStatus.IMAP_Cert_NotPrivateConnection;
                                break;
                            case "NoMatchDoMail":
                                loginStatus = LoginStatus.IMAP_Cert_NoMatch;
                                break;
                            default:
                                loginStatus = LoginStatus.IMAP_Connect_Failed;
                                break;
                        }
                    }
                }
            }
            return validateSuccess;
        }

        /// <summary>
        /// The IMAP counterpart of MailPop3Helper.MatchVerificationCode: searches the inbox for a signed
        /// welcome message of the last 7 days whose code matches the request, newest first, and returns
        /// the account part of that code; an empty string when nothing matches or any step throws.
        /// </summary>
        public string MatchVerificationCode(string mailAccount, CertificateAppRequest Request, out string messageId, out string penCode)
        {
            // The server and credentials come from AccountModel, but the OAuth server type is
            // derived from the mailAccount argument, so the two should name the same account. All
            // three results start empty and are set together only on a match.
            string enRentetraAccount = string.Empty;
            messageId = string.Empty;
            penCode = string.Empty;
            var imapClient = new ImapClient();
            try
            {
                OAuthServerType oaServerType = new BaseOAuthHelper().GetOAuthServerType(mailAccount);
                _msMailServer.ConnectServer(imapClient, AccountModel.ReceiveMailServer, oaServerType);
                imapClient.Authenticate(AccountModel.UserName, AccountModel.Priority);
                imapClient.Inbox.Open(FolderAccess.ReadOnly);
                // The cutoff is midnight eight days before now: at 15:00 on day 10 it becomes day
                // 2 at 00:00. Only messages whose subject contains "welcome" are returned.
                var uids = imapClient.Inbox.Search(SearchQuery.DeliveredAfter(DateTime.Now.AddDays(-8).Date).And(SearchQuery.SubjectContains("welcome")));
                // Reversing the UIDs checks the highest, usually newest, messages first, and the
                // loop stops at the first match.
                foreach (var uid in uids.Reverse())
                {
                    var message = imapClient.Inbox.GetMessage(uid);
                    string signedcode = string.Empty;
                    if (VerifySignatureHelper.VerifySignature(message, ref signedcode) && !String.IsNullOrEmpty(signedcode))
                    {
                        // A signed code needs at least three '|'-separated parts. With
                        // "abc|acct|xyz" and a request MessageId containing "abc", the results are
                        // messageId "abc", account "acct" and penCode "xyz"; a message with fewer
                        // than three parts is skipped.
                        var pcodes = signedcode.Split('|');
                        // Contains is a substring test, so part 0 only has to appear somewhere
                        // inside Request.MessageId.
                        if (pcodes.Count() > 2 && Request.MessageId.Contains(pcodes[0]))
                        {
                            messageId = pcodes[0].Trim();
                            enRentetraAccount = pcodes[1].Trim();
                            penCode = pcodes[2].Trim();
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Runs after the catch as well, so a failed search still closes the connection when it
            // was opened.
            if (imapClient.IsConnected)
                imapClient.Disconnect(true);
            return enRentetraAccount;
        }

        /// <summary>
        /// Authenticates the already connected RefreshImapClient with one user name.
        /// accoutInfo.UserName is only written after Authenticate returns without throwing, so a
        /// failed name never replaces a working one.
        /// </summary>
        private bool Login(MailAccountModel accoutInfo, string userName, CancellationTokenSource cancellationTokenSource, ref LoginStatus loginStatus,bool isFromLogin=false)
        {
            bool validateSuccess = false;

            

            if (RefreshImapClient.IsConnected)
            {
                try
                {
                        RefreshImapClient.Authenticate(userName, accoutInfo.Priority, cancellationTokenSource.Token);
                        accoutInfo.UserName = userName;
                        validateSuccess = RefreshImapClient.IsAuthenticated;
                        loginStatus = validateSuccess ? LoginStatus.IMAP_Successed : LoginStatus.IMAP_Login_Failed;
                    
                }
                catch (Exception ex)
                {
                    loginStatus = LoginStatus.IMAP_Login_Failed;
                }
            }
            else
            {
                loginStatus = LoginStatus.IMAP_Connect_Failed;
            }
            return validateSuccess;
        }

        /// <summary>
        /// Cancels work on the refresh, pull-new and body-download clients and returns at once,
        /// since each cancellation runs on its own task. PullEarlyImapClient is not included.
        /// </summary>
        public void Disconnect()
        {
            DisConnectAccount(RefreshImapClient);
            DisConnectAccount(PullNewImapClient);
            DisConnectAccount(DownBodyImapClient);
        }

        /// <summary>
        /// On a background task, sets IsFolderChange so pull loops that check it stop, then cancels
        /// the token. The finally block restores the flags, signals ResetEvent so a waiting
        /// DownloadMimeMessage can continue, and installs a new CancellationTokenSource. A
        /// cancelled source stays cancelled, so without the new one every later ConnectServer on
        /// this client would fail. The connection itself is not closed here.
        /// </summary>
        private void DisConnectAccount(CustomImapClient customImapClient)
        {
            Task.Run(() =>
            {
                try
                {
                    customImapClient.IsFolderChange = true;
                    // Cancel(true) rethrows the first exception raised by a registered callback;
                    // the empty catch keeps that from skipping the reset in finally.
                    customImapClient.TokenSource.Cancel(true);
                }
                catch (Exception)
                {
                }
                finally
                {
                    customImapClient.IsTimerRun = false;
                    customImapClient.ResetEvent.Set();
                    customImapClient.IsFolderChange = false;
                    customImapClient.TokenSource = new CancellationTokenSource();
                }
            });
        }

        /// <summary>
        /// Must precede any method that reads AccountModel. It copies the address onto three of the
        /// four clients; PullEarlyImapClient.MailAccount is not set here.
        /// </summary>
        public void InitServerConfiguration(MailAccountModel accoutModel)
        {
            AccountModel = accoutModel;
            RefreshImapClient.MailAccount = accoutModel.MailAccount;
            PullNewImapClient.MailAccount = accoutModel.MailAccount;
            DownBodyImapClient.MailAccount = accoutModel.MailAccount;
        }
        
        /// <summary>
        /// Deletes every local folder row for the account, lists the server folders, converts them
        /// into local folder infos and appends a local outbox entry plus a default draft folder
        /// when the server has none. The list is returned to the caller and is not saved by this
        /// method itself.
        /// </summary>
        public List<MailFolderInfo> GetMailFolder()
        {
            new BaseOAuthHelper(AccountModel.MailAccount, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt).GetNewToken(AccountModel);

            // The local rows are removed before the server is contacted, so a connect or listing
            // exception leaves the account with no local folder rows until a later call succeeds.
            BusinessFactory.GetInstance<MailFolderBLL>().DeleteAllByMailAccount(RefreshImapClient.MailAccount);

            // A new token source is needed because ConnectServer arms a 60-second cancel on it,
            // and an earlier ChangeFolder or timeout may have cancelled the previous one for good.
            RefreshImapClient.TokenSource = new CancellationTokenSource();
            ConnectServer(RefreshImapClient);
            // Indexing [0] requires the server to report at least one personal namespace; an empty
            // list throws here.
            _serverFolders = RefreshImapClient.GetFolders(RefreshImapClient.Client.PersonalNamespaces[0]).ToList();
            CheckInboxFolder(_serverFolders);

            //本地文件夹数据
            List<MailFolderInfo> localFolderInfos = new List<MailFolderInfo>();
            //转换为本地文件夹数据
            List<MailFolderInfo> mailFolderInfos = MailFolderHelper.ConvertServerFolderToLocalFolder(RefreshImapClient, AccountModel.MailAccount, _serverFolders, localFolderInfos, AccountModel.ReceiveMailServer.ServerType);
            //添加发件箱
            string sentBox = AppResource.发件箱;
            // The outbox exists only locally: it is built with FolderAttributeType.WaitReceive and
            // the localized sent-box text as both name and full name.
            MailFolderInfo folderInfo = MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.WaitReceive, sentBox, sentBox, FolderType.System);
            mailFolderInfos.Add(folderInfo);

            // A local draft folder is added only when the server's folder list converted to none
            // with the Draft attribute for this account.
            if (mailFolderInfos.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Draft && t.MailAccount == AccountModel.MailAccount) == null)
            {

                string draft = AppResource.草稿箱;
                MailFolderInfo defaultFolder = MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Draft, draft, draft, FolderType.System);
                mailFolderInfos.Add(defaultFolder);
            }

            return mailFolderInfos;
        }

        /// <summary>
        /// Connect and authenticate share a 60,000 ms (60 s) limit. CancelAfter(int.MaxValue) then
        /// pushes the timer out to 2,147,483,647 ms, about 24.8 days, so operations after login are
        /// cancelled only by an explicit Cancel. A source that is already cancelled stays
        /// cancelled, which is why callers replace TokenSource.
        /// </summary>
        private void ConnectServer(CustomImapClient customImapClient)
        {
            customImapClient.TokenSource.CancelAfter(60000);
            customImapClient.ConnectServer(_msMailServer, AccountModel.ReceiveMailServer, AccountModel.OAServerType, customImapClient.TokenSource.Token);
            customImapClient.Authenticate(AccountModel.UserName, AccountModel.Priority, customImapClient.TokenSource.Token);
            customImapClient.TokenSource.CancelAfter(int.MaxValue);
        }
        
        /// <summary>
        /// Fetches headers for mail newer than the local mail with the highest UID in the folder,
        /// keeping at most the 14 highest missing UIDs. It does not run folder or flag sync, and it
        /// sets PullMailSwitch unless it leaves early because the folder cannot be selected.
        /// </summary>
        public void GetLatestMailHeaders(CustomImapClient customImapClient, MailFolderModel folderModel, TimerType timerType)
        {
            new BaseOAuthHelper(AccountModel.MailAccount, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt).GetNewToken(AccountModel);
            ConnectServer(customImapClient);
            DateTime lastSyncMailDate = AccountModel.SyncMailDatetime;
            //服务器搜索条件，搜索最新的邮件列表
            MailInfo serverSearchquery = _bllMail.GetMaxUidMail(folderModel.Id);
            // GetMaxUidMail returns the local mail with the highest UID; its date becomes the
            // cutoff. When there is none, or its date is DateTime.MinValue, the account's
            // SyncMailDatetime is kept.
            if (serverSearchquery != null && serverSearchquery.MailDate != DateTime.MinValue)
            {
                lastSyncMailDate = serverSearchquery.MailDate;
            }
            DateSearchQuery query = SearchQuery.DeliveredAfter(lastSyncMailDate);
            List<UniqueId> needUniqueIdList = null;
            IMailFolder serverFolder = null;
            //获取文件夹中需要下载的邮件
            needUniqueIdList = PullMailWithNotSync(customImapClient, folderModel, query, out serverFolder);
            // The list can only be non-empty after SyncFlagsOrNot got past its null check, so
            // serverFolder is not null inside this block.
            if (needUniqueIdList != null && needUniqueIdList.Count > 0)
            {
                // Example: 20 missing UIDs; GetPullUniqueIdList removes the first 6 and keeps the
                // last 14.
                int maxCount = 14;
                GetPullUniqueIdList(needUniqueIdList, maxCount);

                if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
                {
                    return;
                }

                // SyncFlagsOrNot closed the folder after comparing UIDs, so it has to be opened
                // again before the fetch.
                customImapClient.Open(serverFolder, FolderAccess.ReadOnly, customImapClient.TokenSource.Token);
                if (serverFolder.IsOpen)
                {
                    PullingMailMessageSummary(customImapClient, serverFolder, folderModel, needUniqueIdList, timerType);
                }
            }
            PullMailSwitch = true;
        }
        /// <summary>
        /// Back-fills older mail between the account's sync date and the oldest mail stored
        /// locally. The fetch is marked CustomTimer, so no new-mail notifications are raised, and
        /// PullMailSwitch is not set here.
        /// </summary>
        public void GetEarlyMailHeaders(CustomImapClient customImapClient, MailFolderModel folderModel)
        {
            new BaseOAuthHelper(AccountModel.MailAccount, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt).GetNewToken(AccountModel);
            ConnectServer(customImapClient);
            DateTime lastSyncMailDate = AccountModel.SyncMailDatetime;
            DateTime earlyMailDate = DateTime.MinValue;
            //获取本地所属
            MailInfo localEarlyMail = _bllMail.GetEarliestMail(folderModel.Id);
            if (localEarlyMail != null && localEarlyMail.MailDate != DateTime.MinValue)
            {
                earlyMailDate = localEarlyMail.MailDate;
            }
            SearchQuery query = null;
            // With no local mail, or a sync date later than the oldest local mail, the search is
            // just "after the sync date". Otherwise it is a window: with a sync date 30 days ago
            // and the oldest local mail 5 days ago, it covers 30 to 5 days ago.
            if (earlyMailDate == DateTime.MinValue || lastSyncMailDate > earlyMailDate)
            {
                query = SearchQuery.DeliveredAfter(lastSyncMailDate);
            }
            else
            {
                DateSearchQuery pullDateQuertFrom = SearchQuery.DeliveredAfter(lastSyncMailDate);
                DateSearchQuery pullDateQuertTo = SearchQuery.DeliveredBefore(earlyMailDate);
                query = SearchQuery.And(pullDateQuertFrom, pullDateQuertTo);
            }
            List<UniqueId> needUniqueIdList = null;
            IMailFolder serverFolder = null;
            //获取文件夹中需要下载的邮件
            needUniqueIdList = PullEarlyMail(customImapClient, folderModel, query, out serverFolder);
            if (needUniqueIdList != null && needUniqueIdList.Count > 0)
            {
                if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
                {
                    return;
                }

                // PullEarlyMail left the folder open read-write, and it is opened again read-only
                // for the summary fetch.
                customImapClient.Open(serverFolder, FolderAccess.ReadOnly, customImapClient.TokenSource.Token);
                if (serverFolder.IsOpen)
                {
                    PullingMailMessageSummary(customImapClient, serverFolder, folderModel, needUniqueIdList, TimerType.CustomTimer);
                }
            }
        }
        /// <summary>
        /// Main header pull. With needSync it also refreshes the server folder list, syncs folders,
        /// moves and flags, and afterwards syncs flags in every other folder; without it, it only
        /// compares UIDs in this folder. It connects without first requesting a new OAuth token,
        /// unlike the latest and early pulls.
        /// </summary>
        public void GetMailHeaders(CustomImapClient customImapClient, MailFolderModel folderModel, TimerType timerType, bool needSync)
        {
            ConnectServer(customImapClient);
            DateTime lastSyncMailDate = AccountModel.SyncMailDatetime;
            
            bool pullAll = false;
            //客户端搜索条件，如果条件满足则下载文
            if (needSync)
            {
                // A folder with fewer than 7 local mails is treated as new: the search starts at
                // the account sync date and pullAll later caps the fetch at 60. For example, 3
                // local mails set pullAll.
                if (_bllMail.GetMailCount(folderModel.Id) < 7)
                {
                    lastSyncMailDate = AccountModel.SyncMailDatetime;
                    pullAll = true;
                }
                else
                {

                    MailInfo localEarlyMail = _bllMail.GetEarliestMail(folderModel.Id);
                    if (localEarlyMail != null && localEarlyMail.MailDate != DateTime.MinValue)
                    {
                        // The cutoff only ever moves later. With a sync date 30 days ago and the
                        // oldest local mail 10 days ago, the search starts 10 days ago; if the
                        // oldest local mail were older than the sync date, the sync date would
                        // stay.
                        if (localEarlyMail.MailDate > lastSyncMailDate)
                        {
                            lastSyncMailDate = localEarlyMail.MailDate;
                        }
                    }
                }
            }
            DateSearchQuery query = SearchQuery.DeliveredAfter(lastSyncMailDate);
            List<UniqueId> needUniqueIdList = null;
            IMailFolder serverFolder = null;
            if (needSync)
            {
                needUniqueIdList = PullMailWithSync(customImapClient, folderModel, query, out serverFolder);
            }
            else
            {
                //获取文件夹中需要下载的邮件
                needUniqueIdList = PullMailWithNotSync(customImapClient, folderModel, query, out serverFolder);
            }
            // A folder that is not on the server ends the pull for this folder, but with needSync
            // the other folders are still synced; PullMailSwitch is not set on this path.
            if (serverFolder == null)
            {
                if (needSync)
                {
                    SyncOtherFolderMail(customImapClient, folderModel, query);
                }
                return;
            }
            if (needUniqueIdList != null && needUniqueIdList.Count > 0)
            {
                if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
                {
                    return;
                }
                customImapClient.Open(serverFolder, FolderAccess.ReadOnly, customImapClient.TokenSource.Token);
                if (serverFolder.IsOpen)
                {
                    int maxCount = 60;
                    // The 60-item cap applies when not syncing or when pullAll is set. A synced
                    // folder with 7 or more local mails fetches every missing UID after the
                    // cutoff.
                    if (!needSync | pullAll)
                    {
                        GetPullUniqueIdList(needUniqueIdList, maxCount);
                    }
                    PullingMailMessageSummary(customImapClient, serverFolder, folderModel, needUniqueIdList, timerType);
                }
            }
            else
            {
                //手动拉取绝大部分来自Idle
                List<MailInfo> listIdleMails = _bllMail.GetListWithoutBody(folderModel.Id);
                if (listIdleMails != null && listIdleMails.Count > 0 && !customImapClient.IsFolderChange)
                {
                    //解决不能下载问题
                    if (listIdleMails.Count > 0)
                    {
                        foreach (var mail in listIdleMails)
                        {
                            // The queue key is the UID parsed as int; IMAP UIDs are unsigned, so a
                            // UID above 2,147,483,647 makes int.Parse throw OverflowException.
                            MailQueue.AddQueue(int.Parse(mail.Uid), mail);
                        }
                    }
                }
            }
            PullMailSwitch = true;
            if (needSync)
            {
                // Runs after the current folder has been fetched and queued, reusing the same date
                // query for every other folder.
                SyncOtherFolderMail(customImapClient, folderModel, query);
            }
        }
        /// <summary>
        /// Refreshes _serverFolders and runs folder sync and move sync before comparing UIDs, so
        /// folder moves are applied locally before this folder is matched by FullName. A FullName
        /// not found on the server leaves serverFolder null.
        /// </summary>
        private List<UniqueId> PullMailWithSync(CustomImapClient customImapClient, MailFolderModel folderModel, DateSearchQuery query, out IMailFolder serverFolder)
        {
            _serverFolders = customImapClient.GetFolders(customImapClient.Client.PersonalNamespaces[0], cancellationToken: customImapClient.TokenSource.Token).ToList();
            CheckInboxFolder(_serverFolders);
            //文件夹同步
            MailSyncHelper.SyncFolders(AccountModel, customImapClient, _serverFolders);
            //已有邮件在本地文件夹中移动
            MailSyncHelper.MoveMailSynchronous(folderModel.MailAccount, _serverFolders, customImapClient.TokenSource.Token);
            List<UniqueId> needUniqueIdList = null;
            //搜索服务器符合文件夹列表
            serverFolder = _serverFolders.FirstOrDefault(t => t.FullName == folderModel.FullName);
            //处理文件夹邮件之间的转换
            SyncFlagsOrNot(customImapClient, serverFolder, folderModel.Id, folderModel.Id, query, true, ref needUniqueIdList);
            return needUniqueIdList;
        }

        /// <summary>
        /// Passes each other folder's local id as folderId with the current folder id, which sends
        /// SyncFlagsOrNot into its flag-only branch: no UIDs are collected for download there.
        /// Server folders with no local row are skipped.
        /// </summary>
        private void SyncOtherFolderMail(CustomImapClient customImapClient, MailFolderModel folderModel, DateSearchQuery query)
        {
            List<UniqueId> needUniqueIdList = null;
            MailFolderInfo localFolderInfo = null;
            foreach (var serverFolder in _serverFolders)
            {
                if (serverFolder.FullName == folderModel.FullName)
                {
                    continue;
                }

                localFolderInfo = _bllMailFolder.GetByFullName(AccountModel.MailAccount, serverFolder.FullName);
                if (localFolderInfo == null)
                {
                    continue;
                }

                SyncFlagsOrNot(customImapClient, serverFolder, localFolderInfo.Id, folderModel.Id, query, true, ref needUniqueIdList);
            }
        }

        /// <summary>
        /// Finds the folder by name, listing the namespace first if the direct lookup fails, and
        /// returns the server UIDs after the query that are not stored locally, without any flag
        /// sync.
        /// </summary>
        private List<UniqueId> PullMailWithNotSync(CustomImapClient customImapClient, MailFolderModel folderModel, DateSearchQuery query, out IMailFolder serverFolder)
        {
            List<UniqueId> needUniqueIdList = null;
            //搜索服务器符合文件夹列表
            serverFolder = GetServerFolder(customImapClient, folderModel.FullName);
            SyncFlagsOrNot(customImapClient, serverFolder, folderModel.Id, folderModel.Id, query, false, ref needUniqueIdList);
            return needUniqueIdList;
        }

        /// <summary>
        /// Returns the server UIDs matching the query with no local comparison, trimmed to the last
        /// 30. It returns null when the folder is missing or cannot be selected, and the folder is
        /// left open read-write.
        /// </summary>
        private List<UniqueId> PullEarlyMail(CustomImapClient customImapClient, MailFolderModel folderModel, SearchQuery query, out IMailFolder serverFolder)
        {
            List<UniqueId> needUniqueIdList = null;
            serverFolder = GetServerFolder(customImapClient, folderModel.FullName);
            if (serverFolder == null)
            {
                return null;
            }
            if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
            {
                return null;
            }
            customImapClient.Open(serverFolder, FolderAccess.ReadWrite, customImapClient.TokenSource.Token);
            if (serverFolder.IsOpen)
            {
                needUniqueIdList = customImapClient.Search(serverFolder, query, customImapClient.TokenSource.Token).ToList();
                int maxCount = 30;
                GetPullUniqueIdList(needUniqueIdList, maxCount);
            }
            return needUniqueIdList;
        }
        /// <summary>
        /// Skips missing, Drafts, NoSelect and NonExistent folders, opens the folder read-write and
        /// loads local UIDs dated after the query date. For the current folder, or any folder when
        /// isSync is false, it searches the server, optionally reconciles through MailSynchronous,
        /// stores the server-minus-local UIDs in needUniqueIdList and closes the folder. For other
        /// folders during a sync it only reconciles, and only when local UIDs exist.
        /// </summary>
        private void SyncFlagsOrNot(CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, DateSearchQuery query, bool isSync, ref List<UniqueId> needUniqueIdList)
        {
            if (serverFolder == null)
            {
                return;
            }
            if ((serverFolder.Attributes & FolderAttributes.Drafts) == FolderAttributes.Drafts)
            {
                return;
            }
            if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
            {
                return;
            }
            customImapClient.Open(serverFolder, FolderAccess.ReadWrite, customImapClient.TokenSource.Token);
            if (serverFolder.IsOpen)
            {
                List<string> localUidList = null;
                if (serverFolder.Attributes == FolderAttributes.Drafts)
                {
                    localUidList = _bllMail.GetAllUidAfterDate(folderId, query.Date, true);
                }
                else
                {
                    localUidList = _bllMail.GetAllUidAfterDate(folderId, query.Date, false);
                }
                if ((isSync && folderId == currentFolderId) || !isSync)
                {
                    // Local UIDs are stored as strings and are converted to uint to compare with
                    // the server's UniqueId.Id values.
                    var localMailIds = localUidList.Select(a => Convert.ToUInt32(a)).ToList();
                    var serverMailIds = customImapClient.Search(serverFolder, query, customImapClient.TokenSource.Token).ToList().Select(t => t.Id).ToList();
                    // Reconciliation is skipped when the first local UID is 0 or when no local
                    // UIDs were found after the date.
                    if (isSync && localMailIds.Count > 0 && localMailIds[0] != 0)
                    {
                        MailSyncHelper.MailSynchronous(AccountModel.MailAccount, customImapClient, serverFolder, folderId, currentFolderId,
                            serverMailIds, localMailIds, AccountModel.SyncMailDatetime,AccountModel.ReceiveMailServer.ServerType);
                    }
                    if (folderId == currentFolderId)
                    {
                        // Example: server {5, 6, 7, 8} and local {5, 7} give {6, 8}. Except keeps
                        // the order of the server list, which GetPullUniqueIdList depends on when
                        // it trims from the front.
                        needUniqueIdList = serverMailIds.Except(localMailIds).Select(t => new UniqueId(t)).ToList();
                    }
                    // Closing with false does not expunge messages marked deleted; callers open
                    // the folder again before fetching.
                    serverFolder.Close(false, customImapClient.TokenSource.Token);
                }
                else
                {
                    if (localUidList.Count > 0)
                    {
                        var localMailIds = localUidList.Select(a => Convert.ToUInt32(a)).ToList();
                        var serverMailIds = customImapClient.Search(serverFolder, query, customImapClient.TokenSource.Token).ToList().Select(t => t.Id).ToList();
                        MailSyncHelper.MailSynchronous(AccountModel.MailAccount, customImapClient, serverFolder, folderId, currentFolderId,
                            serverMailIds, localMailIds, AccountModel.SyncMailDatetime, AccountModel.ReceiveMailServer.ServerType);
                    }
                }
            }
        }
        /// <summary>
        /// Trims the list in place from the front, leaving the last maxCount entries. With 45 UIDs
        /// and maxCount 30, the first 15 are removed and indices 15 to 44 remain; with 30 or fewer
        /// nothing changes.
        /// </summary>
        private void GetPullUniqueIdList(List<UniqueId> needUniqueIdList, int maxCount)
        {
            //拉取处理时，考虑到速度，取其中的最近的maxCount封邮件
            if (needUniqueIdList.Count > maxCount)
            {
                int removeCount = needUniqueIdList.Count - maxCount;
                needUniqueIdList.RemoveRange(0, removeCount);
            }
        }
        /// <summary>
        /// Loads the special folder models and header field set on first use, then fetches
        /// summaries for the UIDs in batches of seven and stores each batch as it arrives.
        /// Afterwards it runs move sync and queues local mails that lack a body.
        /// </summary>
        private void PullingMailMessageSummary(CustomImapClient customImapClient, IMailFolder serverFolder, MailFolderModel folderModel, List<UniqueId> needUniqueIdList, TimerType timerType)
        {
            if (_deleteFolder == null)
            {
                MailFolderInfo deleteModel = _bllMailFolder.GetByFolderAttribute(folderModel.MailAccount, FolderAttributeType.Recycled);
                if (deleteModel != null)
                {
                    _deleteFolder = new MailFolderModel(deleteModel);
                }
            }
            if (_junkFolder == null)
            {
                MailFolderInfo junkModel = _bllMailFolder.GetByFolderAttribute(folderModel.MailAccount, FolderAttributeType.Junk);
                if (junkModel != null)
                {
                    _junkFolder = new MailFolderModel(junkModel);
                }
            }
            if (_inboxFolder == null)
            {
                MailFolderInfo inboxModel = _bllMailFolder.GetByFolderAttribute(folderModel.MailAccount, FolderAttributeType.Inbox);
                if (inboxModel != null)
                {
                    _inboxFolder = new MailFolderModel(inboxModel);
                }
            }
            if (_mailHeaderFields == null)
            {
                _mailHeaderFields = MailHeaderFields();
            }
            // The snapshot of mails without a body is taken before this fetch, so mails inserted
            // below are queued by AddMailInfo rather than here.
            List<MailInfo> listIdleMails = _bllMail.GetListWithoutBody(folderModel.Id);
            List<IMessageSummary> messageSummaryList = null;
            int messageSummaryMaxCount = 7;
            int restCount = needUniqueIdList.Count;
            // The partial batch, taken from the end of the list, is fetched first, then full
            // batches from last to first. Example with 17 UIDs: the remainder is 3 and there are 2
            // full batches, so indices 14-16 are fetched, then 7-13, then 0-6.
            int loopRestCount = restCount % messageSummaryMaxCount;
            int loopCount = restCount / messageSummaryMaxCount;
            if (loopRestCount > 0 && !customImapClient.IsFolderChange)
            {
                // Each summary brings the UID, flags, internal date, size, body structure and only
                // the header fields in _mailHeaderFields; CreateMailInfo reads nothing else from
                // the server.
                messageSummaryList = customImapClient.Fetch(serverFolder, needUniqueIdList.GetRange(loopCount * messageSummaryMaxCount, loopRestCount), MessageSummaryItems.UniqueId | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.BodyStructure, _mailHeaderFields, customImapClient.TokenSource.Token).ToList();
                CreateMailInfoFromIMessageSummary(customImapClient, messageSummaryList, folderModel, folderModel.FolderAttribute, timerType);
            }
            if (loopCount > 0)
            {
                for (int i = loopCount - 1; i >= 0; i--)
                {
                    // IsFolderChange is checked between batches, so ChangeFolder or Disconnect
                    // stops the loop after the batch that is being fetched.
                    if (customImapClient.IsFolderChange)
                    {
                        break;
                    }
                    messageSummaryList = customImapClient.Fetch(serverFolder, needUniqueIdList.GetRange(i * messageSummaryMaxCount, messageSummaryMaxCount), MessageSummaryItems.UniqueId | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.BodyStructure, _mailHeaderFields, customImapClient.TokenSource.Token).ToList();
                    CreateMailInfoFromIMessageSummary(customImapClient, messageSummaryList, folderModel, folderModel.FolderAttribute, timerType);
                }
            }

            // A failure of the move sync is swallowed so that the queueing of mails without a body
            // below still runs.
            try
            {
                MailSyncHelper.MoveMailSynchronous(customImapClient.MailAccount, _serverFolders, customImapClient.TokenSource.Token);
            }
            catch (Exception ex)
            {

            }
            //接收大量邮件后闲暇时处理，但是得先处理idle
            PullMailSwitch = true;
            if (listIdleMails != null)
            {
                //解决不能下载问题
                if ((listIdleMails.Count > 0 && !customImapClient.IsFolderChange) || MailQueue.Count > 0)
                {
                    if (listIdleMails.Count > 0)
                    {
                        foreach (var mail in listIdleMails)
                        {
                            MailQueue.AddQueue(int.Parse(mail.Uid), mail);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles summaries from the highest UID down and stops as soon as a folder change is
        /// flagged. CreateMailInfo returns null for messages that were filtered, moved or failed,
        /// and AddMailInfo ignores those, so only stored mails reach the list. The list is
        /// broadcast as "MailAddList" and, when any message is unread or flagged,
        /// "FolderMailCountChange" is sent too.
        /// </summary>
        private void CreateMailInfoFromIMessageSummary(CustomImapClient customImapClient, List<IMessageSummary> messageSummaryList, MailFolderModel folderModel, FolderAttributeType folderAttributeType, TimerType timerType)
        {
            bool isChangeFoderShowCount = false;
            MailInfo mailInfo = null;
            List<MailInfo> addedMailInfoList = new List<MailInfo>();
            foreach (var summary in messageSummaryList.OrderByDescending(t => t.UniqueId.Id))
            {
                if (customImapClient.IsFolderChange)
                {
                    break;
                }
                mailInfo = CreateMailInfo(summary, folderModel, ref isChangeFoderShowCount);
                AddMailInfo(mailInfo, folderModel.Id, addedMailInfoList);
            }
            if (!customImapClient.IsFolderChange)
            {
                MessagingCenter.Send<object, List<MailInfo>>(this, "MailAddList", addedMailInfoList);
            }
            if (isChangeFoderShowCount)
            {
                MessagingCenter.Send<object, string>(this, "FolderMailCountChange", AccountModel.MailAccount);
            }
            //自动提醒
            if (GlobaVariable.NewMialRemind && timerType == TimerType.DefaultTimer)
            {
                foreach (var newmail in addedMailInfoList)
                {
                    // An empty subject is replaced with a fixed placeholder text before the
                    // notification is built.
                    SendNotify(newmail.MailFrom, string.IsNullOrEmpty(newmail.Subject) ? "无主题" : newmail.Subject);
                }
            }
        }
        /// <summary>
        /// Inserts the mail unless the same UID already exists in the folder, and after a
        /// successful insert sets PullMailSwitch. When isMove is true it stops there; otherwise the
        /// mail is added to the caller's list, queued for body download and checked as a possible
        /// verification email.
        /// </summary>
        private void AddMailInfo(MailInfo mailInfo, int folderId, List<MailInfo> listMailInfo, bool isMove = false)
        {
            if (mailInfo == null)
            {
                return;
            }
            lock (_lockAddMail)
            {
                // The lookup and the insert run under the same lock, so concurrent pulls through
                // this instance cannot store one UID twice in a folder.
                if (_bllMail.GetByUid(folderId, mailInfo.Uid) != null)
                {
                    return;
                }
                //邮件信息入库
                if (!_bllMail.Add(mailInfo))
                {
                    return;
                }
                PullMailSwitch = true;
                if (isMove)
                {
                    return;
                }
                listMailInfo.Add(mailInfo);
                // The mail is queued right after the insert, which is why the snapshot in
                // PullingMailMessageSummary does not need to include it.
                MailQueue.AddQueue(int.Parse(mailInfo.Uid), mailInfo);
                //收邮件后，特定邮件判断；
                ValidationEmailManager.IsValidVerificationEmail(mailInfo.MailAccount, mailInfo);
            }
        }
        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="from"></param>
        /// <param name="subject"></param>
        private void SendNotify(string from, string subject)
        {
            // Parses the display name out of the From value and sends it with the subject; any
            // exception is swallowed so one bad address does not stop the notification loop.
            string userName = "";
            string mailAddress = "";
            try
            {
                StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(from, ref userName, ref mailAddress);
                //发送通知
                _natifications.SendNotify(userName, subject);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds a MailInfo from a summary, filling status, receipt, sender IP, domain and
        /// provider, then applies the blacklist in the Inbox and the client rules. It returns null
        /// when the message was moved away on the server, or when anything throws, so the caller
        /// stores nothing.
        /// </summary>
        private MailInfo CreateMailInfo(IMessageSummary messageSummary, MailFolderModel folderModel, ref bool isChangeFoderShowCount)
        {
            try
            {
                // The server's internal date is preferred; only without it is the Date header
                // parsed.
                DateTime dateTimeUtc = messageSummary.InternalDate.HasValue ? messageSummary.InternalDate.Value.UtcDateTime : MailHelper.HandleMailDate(messageSummary.Headers[HeaderId.Date]);
                // A missing size is stored as 0, and the long size is cast to int.
                int size = messageSummary.Size.HasValue ? (int)messageSummary.Size.Value : 0;
                string uid = messageSummary.UniqueId.Id.ToString();
                // Flags is read with .Value here and below; it is requested in every Fetch in this
                // class.
                MailAnswerStatus mailAnswerStatus = (messageSummary.Flags.Value & MessageFlags.Answered) == MessageFlags.Answered ? MailAnswerStatus.Send : MailAnswerStatus.None;
                MailInfo mailInfo = MailHelper.CreateMailInfo(messageSummary.Headers, AccountModel.MailAccount, folderModel.Id, size, uid, dateTimeUtc, folderModel.FolderAttribute, mailAnswerStatus);
                //如果遇到新的分组ID，将添加到数据库中
                IGroupAddDependency groupAddDependency = DependencyService.Get<IGroupAddDependency>();
                groupAddDependency.AddGroup(mailInfo.Group, mailInfo.MailAccount);
                //读取状态处理
                //标记为非已读或者未通知的，在显示还未读邮件的文件夹中显示
                if (messageSummary.Flags.Value.HasFlag(MessageFlags.Flagged) || !messageSummary.Flags.Value.HasFlag(MessageFlags.Seen))
                {
                    isChangeFoderShowCount = true;
                }
                //星标处理
                if (AccountModel.ReceiveMailServer.ServerType == MailProtocolType.POP)
                {
                    mailInfo.StarStatus = messageSummary.Headers["X-Message-Flag"] != null ? MailStarStatus.Starred : MailStarStatus.None;
                }
                else
                {
                    mailInfo.StarStatus = (messageSummary.Flags.Value & MessageFlags.Flagged) == MessageFlags.Flagged ? MailStarStatus.Starred : MailStarStatus.None;
                }
                mailInfo.ReadStatus = (messageSummary.Flags.Value & MessageFlags.Seen) == MessageFlags.Seen ? MailReadStatus.Read : MailReadStatus.Unread;
                mailInfo.MailReply = (messageSummary.Flags.Value & MessageFlags.Answered) == MessageFlags.Answered;
                mailInfo.AnswerStatus = mailAnswerStatus;
                //处理已读回执请求
                SetReadReceipt(messageSummary.Headers, mailInfo, folderModel.FolderAttribute);

                string emailAddress = string.Empty;
                string mailFrom = mailInfo.MailFrom;
                // Quotes are stripped first. A bare address is used as it is, and anything else,
                // such as a display name with an address in angle brackets, is split by the
                // helper.
                if (StringFormatHelper.IsEmailAddress(mailFrom.Replace("\"", "").Trim()))
                {
                    emailAddress = mailFrom.Replace("\"", "").Trim();
                }
                else
                {
                    string senderName = string.Empty;
                    //获取发件方 IP/名称/邮箱域名/邮件域名
                    StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(mailFrom, ref senderName, ref emailAddress);
                }
                //IP/名称/邮箱域名/邮件域名
                string ip = String.Empty;
                string mailDomain = string.Empty;
                string emailProvider = String.Empty;   // 邮箱服务商
                try
                {
                   
                    // The HeaderList indexer returns the value of the first Received header only.
                    string received = messageSummary.Headers[HeaderId.Received];
                    if (received != null)
                    {
                        string[] receivedStr = received.Split(new string[] { "by" }, StringSplitOptions.RemoveEmptyEntries);
                        //发送方网站名称
                        foreach (Match matchWithoutBracket in Regex.Matches(receivedStr[1], @"\((.+?)\)"))
                        {
                            emailProvider = matchWithoutBracket.Groups[1].Value;
                            break;
                        }
                        //发送方IP
                        if (!string.IsNullOrEmpty(emailProvider))
                        {
                            emailProvider = emailProvider.Replace("[", "").Replace("]", "");
                            // A provider that turns out to be an IP address, or contains "::", is
                            // discarded so only a name is kept.
                            if (StringFormatHelper.IsInternetIP(emailProvider) || emailProvider.Contains("::"))
                            {
                                emailProvider = string.Empty;
                            }
                        }
                        ip = StringFormatHelper.MatchsIP(receivedStr[0].Replace("(", "").Replace(")", ""));
                    }
                }
                catch (Exception ex) { }
                if (!string.IsNullOrEmpty(emailAddress) && emailAddress.Contains("@"))
                {
                    mailDomain = emailAddress.Split('@')[1];
                }
                mailInfo.IP = ip;
                mailInfo.FromDomain = mailDomain;
                mailInfo.Keyword = emailProvider;
                //启用黑白名单过滤
                //非黑名单则保存，黑名单则
                // 3.1 一般黑名单命中不入库，删除
                // 3.2 垃圾黑名单命中不入库，删除
                // 3.3 企业黑名单命中不入库，删除
                // 3.4 一般白名单命中不在筛选，直接保存
                // 3.5 企业白名单命中不在筛选，直接保存
                if (folderModel.FolderAttribute == FolderAttributeType.Inbox)//收件箱
                {
                    if (!string.IsNullOrEmpty(emailAddress))
                    {
                        // Type 0 means not decided yet. After the switch, 1 and 3 move the mail to
                        // the recycle folder, 2 moves it to junk, and any other value keeps it.
                        int type = 0;
                        
                        //抄密覆合的邮件 忽略
                        if (string.IsNullOrWhiteSpace(mailInfo.MailTo) || mailInfo.MailTo == "Undisclosed recipients:;")//收件方为空
                        {
                            // Setting type to 2 here skips the blacklist lookup, and the switch
                            // below then handles it like any other type 2 result.
                            if (mailInfo.SecurityType == SecurityType.TFCEncrypt)//并且收件方是秘文TFC 那放行
                            {
                                type = 2;
                            }
                        }
                        //在黑白名单 筛选
                        if (type == 0)
                        {
                            _bllBlackEmailList.IsBlackList(AccountModel.MailAccount, emailAddress, mailInfo.IP, mailInfo.Keyword, out type);
                        }

                        switch (type)
                        {
                            case 1:
                            case 3:
                                if (_deleteFolder != null)
                                {
                                    // Null is returned only when the server move succeeded; if the
                                    // target folder is unknown or the move fails, the mail is
                                    // stored in the Inbox as usual.
                                    if (BlackListMoveItem(folderModel, _deleteFolder, mailInfo))
                                    {
                                        return null;
                                    }
                                }
                                break;
                            case 2:
                                if (_junkFolder != null)
                                {
                                    if (BlackListMoveItem(folderModel, _junkFolder, mailInfo))
                                    {
                                        return null;
                                    }
                                }
                                break;
                        }
                    }
                }
                //根据客户端设置进行规则处理
                if (SyncMailRule(mailInfo, folderModel, emailAddress))
                {
                    return null;
                }
                return mailInfo;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 根据客户端规则进行同步分配标记
        /// </summary>
        /// <param name="mailInfo"></param>
        /// <param name="folderModel"></param>
        /// <param name="mailSender"></param>
        /// <returns></returns>
        private bool SyncMailRule(MailInfo mailInfo, MailFolderModel folderModel, string mailSender)
        {
            try
            {
                if (folderModel.FolderAttribute != FolderAttributeType.Inbox)
                {
                    return false;
                }
                // 执行规则
                MailRuleInfo rule = AccountModel.MRuleManager.CheckRule(mailSender, mailInfo.MailTo, mailInfo.Subject);
                if (rule == null)
                {
                    return false;
                }
                // 获取目标文件夹
                MailFolderInfo folder = _bllMailFolder.GetByFullName(rule.MailAccount, rule.TargetFolderName);
                if (folder == null)
                {
                    return false;
                }
                // 移动邮件
                MailFolderModel targetFolder = new MailFolderModel(folder);
                return BlackListMoveItem(folderModel, targetFolder, mailInfo);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Opens a fresh connection for every single move, looks up the target folder and opens the
        /// source folder read-write. The move counts as a success only when MoveTo returns a UID.
        /// </summary>
        public bool BlackListMoveItem(MailFolderModel originFolder, MailFolderModel targetFolder, MailInfo mailInfo)
        {
            bool isSuccess = false;
            try
            {
                CustomImapClient pullOldImapClient = new CustomImapClient();
                ConnectServer(pullOldImapClient);

                //获取目标文件夹
                IMailFolder serverFolder = GetServerFolder(pullOldImapClient, targetFolder.FullName);
                //打开源文件夹
                IMailFolder serverOldFolder;
                if (OpenMailFolder(pullOldImapClient, originFolder.FullName, out serverOldFolder))
                {
                    // The local Uid string is parsed as uint to build the UniqueId on the server.
                    var result = serverOldFolder.MoveTo(new UniqueId(uint.Parse(mailInfo.Uid)), serverFolder);
                    if (result.HasValue)
                    {
                        isSuccess = true;
                    }
                }
                pullOldImapClient.Disconnect(true);
            }
            catch (Exception ex)
            {
            }
            return isSuccess;
        }

        /// <summary>
        /// 更新邮件信息
        /// </summary>
        /// <param name="mailInfo"></param>
        /// <param name="folderId"></param>
        /// <param name="newFolderId"></param>
        /// <returns></returns>
        bool UpdateMailInfo(MailInfo mailInfo, int folderId, int newFolderId)
        {
            bool result = false;
            if (mailInfo == null)
            {
                return result;
            }
            lock (_lockAddMail)
            {
                PullMailSwitch = true;
                int oldFolderId = mailInfo.NewFolderId;
                mailInfo.NewFolderId = newFolderId;

                if (_bllMail.GetByUid(folderId, mailInfo.Uid) != null)
                {
                    result = _bllMail.Update(mailInfo);
                    if (!result)
                    {
                        mailInfo.NewFolderId = oldFolderId;
                    }
                    return result;
                }

                result = _bllMail.Add(mailInfo);
                if (!result)
                {
                    mailInfo.NewFolderId = oldFolderId;
                }
                return result;
            }
        }
        /// <summary>
        /// The header names fetched with each summary. Received feeds the IP and provider parsing
        /// and Disposition-Notification-To the read receipt, and the three custom names carry
        /// encryption, signature and group data.
        /// </summary>
        private HashSet<string> MailHeaderFields()
        {
            HashSet<string> headerFields = new HashSet<string>();
            headerFields.Add(HeaderId.MessageId.ToHeaderName());
            headerFields.Add(HeaderId.Subject.ToHeaderName());
            headerFields.Add(HeaderId.From.ToHeaderName());
            headerFields.Add(HeaderId.Date.ToHeaderName());
            headerFields.Add(HeaderId.ContentType.ToHeaderName());
            headerFields.Add(HeaderId.To.ToHeaderName());
            headerFields.Add(HeaderId.Cc.ToHeaderName());
            headerFields.Add(HeaderId.DispositionNotificationTo.ToHeaderName());
            headerFields.Add(HeaderId.ReplyTo.ToHeaderName());
            headerFields.Add(HeaderId.References.ToHeaderName());
            headerFields.Add(HeaderId.Received.ToHeaderName());
            headerFields.Add("Sec-TFC-Encrypt");
            headerFields.Add("Sec-TFC-Sign");
            headerFields.Add("groupid");
            if (AccountModel.ReceiveMailServer.ServerType == MailProtocolType.POP)
            {
                headerFields.Add("X-Message-Flag");
            }
            return headerFields;
        }
        public void DownloadMimeMessage(string foderFullName)
        {
            // WaitOne without a timeout blocks until ResetEvent is signalled, for example by
            // DisConnectAccount, and then returns true.
            if (DownBodyImapClient.ResetEvent.WaitOne())
            {
                // All queued mails are downloaded from this one folder, which is opened read-only
                // without a cancellation token.
                ConnectServer(DownBodyImapClient);
                IMailFolder serverFolder = GetServerFolder(DownBodyImapClient, foderFullName);
                if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
                {
                    return;
                }
                DownBodyImapClient.Open(serverFolder, FolderAccess.ReadOnly);
                // Drains the queue in priority order. Mails that already have MimeMessagePath set
                // are popped and skipped.
                while (MailQueue.Count > 0)
                {
                    KeyValuePair<int, MailInfo> mailKeyValuePair = MailQueue.POPQueue();
                    if (string.IsNullOrEmpty(mailKeyValuePair.Value.MimeMessagePath))
                    {
                        if (Device.OS == TargetPlatform.Android)
                        {
                            NetWorkHelper.CheckNetWork(_inetworkStatus);
                        }
                        // An offline state ends the drain; the mail just popped is not put back.
                        if (!GlobaVariable.IsNetworkConnected)
                        {
                            return;
                        }
                        // 1024 * 1024 = 1,048,576 bytes. A 2,000,000-byte mail is fetched only on
                        // WiFi or when the download setting is on; otherwise it is popped and left
                        // without a body.
                        if (mailKeyValuePair.Value.Size >= (1024 * 1024))
                        {
                            if (GlobaVariable.NetworkType == ConnectionType.WiFi || GlobaVariable.Download)
                            {
                                PullFullBodyMessage(mailKeyValuePair.Value, serverFolder);
                            }
                        }
                        else
                        {
                            PullFullBodyMessage(mailKeyValuePair.Value, serverFolder);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Looks up a folder by full name; if that throws, the namespace is listed once and the
        /// lookup retried, and a second failure propagates to the caller.
        /// </summary>
        private IMailFolder GetServerFolder(CustomImapClient customImapClient, string folderFullName)
        {
            try
            {
                return customImapClient.Client.GetFolder(folderFullName, customImapClient.TokenSource.Token);
            }
            catch (Exception ex)
            {
                List<IMailFolder> mailFolders = customImapClient.GetFolders(customImapClient.Client.PersonalNamespaces[0], cancellationToken: customImapClient.TokenSource.Token).ToList();
                CheckInboxFolder(mailFolders);
                return customImapClient.Client.GetFolder(folderFullName, customImapClient.TokenSource.Token);
            }
        }
        /// <summary>
        /// IMAP treats INBOX case-insensitively, hence the upper-case comparison. The object added
        /// is RefreshImapClient's Inbox, whichever client produced the list.
        /// </summary>
        private void CheckInboxFolder(List<IMailFolder> serverFolders)
        {
            if (serverFolders.FirstOrDefault(t => t.FullName.ToUpperInvariant() == "INBOX") == null && RefreshImapClient.Client.Inbox != null)
            {
                serverFolders.Add(RefreshImapClient.Client.Inbox);
            }
        }
        /// <summary>
        /// Fetches the full message, fills in the group from the groupid header when the mail has
        /// none, and stores the body while marking the mail in one transaction. "ResoveOne" is sent
        /// only if that transaction succeeds.
        /// </summary>
        private void PullFullBodyMessage(MailInfo mailInfo, IMailFolder serverFolder)
        {
            try
            {
                MimeMessage fullMessage = DownBodyImapClient.GetMessage(serverFolder, new UniqueId(uint.Parse(mailInfo.Uid)), DownBodyImapClient.TokenSource.Token);

                string group = GetHeaderGroup(mailInfo.Group, fullMessage);
                if(!string.IsNullOrEmpty(group))
                {
                    mailInfo.Group = group;
                }
                

                MailBodyInfo mailBody = new MailBodyInfo()
                {
                    MailAccount = mailInfo.MailAccount,
                    MailId = mailInfo.Id,
                    BodyContent = MimeMessageHelper.ToBytes(fullMessage),
                };
                if (_bllMailBody.Transaction(() =>
                {
                    _bllMailBody.Add(mailBody, true);
                    // MimeMessagePath serves as a marker, not a path: any non-empty value makes
                    // DownloadMimeMessage skip the mail.
                    mailInfo.MimeMessagePath = "true";
                    _bllMail.Update(mailInfo, true);
                }))
                {
                    MessagingCenter.Send<object, MailInfo>(this, "ResoveOne", mailInfo);
                }
                
            }
            catch (OperationCanceledException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Downloads one message on demand with progress reporting, over its own ImapClient with
        /// default tokens and so no timeout or cancellation. Each failure raises downloadFailed,
        /// and success raises downloadSuccessed after the body is saved.
        /// </summary>
        public void DownloadMimeMessage(MailDetailModel mailModel, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed)
        {
            try
            {
                MailFolderInfo folderModel = _bllMailFolder.Get(mailModel.MailFolderId);

                MimeMessage fullMessage = null;
                var imapClient = new ImapClient();
                _msMailServer.ConnectServer(imapClient, AccountModel.ReceiveMailServer, AccountModel.OAServerType, default(CancellationToken));
                if (!imapClient.IsConnected)
                {
                    if (downloadFailed != null)
                    {
                        downloadFailed();
                    }
                    return;
                }
                imapClient.Authenticate(AccountModel.UserName, AccountModel.Priority, default(CancellationToken));
                // Identifies the client only when the server advertises the ID capability.
                if (imapClient.Capabilities.HasFlag(ImapCapabilities.Id))
                {
                    var clientImplementation = new ImapImplementation
                    {
                        Name = "TelneLia.com",
                        Version = "1.0"
                    };
                    imapClient.Identify(clientImplementation, default(CancellationToken));
                }
                IMailFolder serverFolder = GetServerFolder(imapClient, folderModel.FullName);
                if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
                {
                    return;
                }
                serverFolder.Open(FolderAccess.ReadOnly, default(CancellationToken));
                fullMessage = serverFolder.GetMessage(new UniqueId(uint.Parse(mailModel.Uid)), default(CancellationToken), transferProgress);
                // The connection is closed before the database work, so saving does not hold it
                // open.
                imapClient.Disconnect(true, default(CancellationToken));
                if (fullMessage == null)
                {
                    if (downloadFailed != null)
                    {
                        downloadFailed();
                    }
                    return;
                }

                string group = GetHeaderGroup(mailModel.Group, fullMessage);
                MailBodyInfo mailBody = new MailBodyInfo()
                {
                    MailAccount = mailModel.MailAccount,
                    MailId = mailModel.Id,
                    BodyContent = MimeMessageHelper.ToBytes(fullMessage),
                };
                _bllMailBody.Transaction(() =>
                {
                    _bllMailBody.Add(mailBody, true);
                    mailModel.MimeMessagePath = "true";
                    // When no new group was found, only the path and security type are updated;
                    // otherwise the group is written too.
                    if (string.IsNullOrEmpty(group))
                    {
                        _bllMail.UpdateMailMimeMessagePath(mailModel.Id, mailModel.MimeMessagePath, (int)mailModel.SecurityType, true);
                    }
                    else
                    { 
                        _bllMail.UpdatePathWithGroup(mailModel.Id, mailModel.MimeMessagePath, group, (int)mailModel.SecurityType, true);
                    }
                });
                //更新界面
                if (downloadSuccessed != null)
                {
                    downloadSuccessed();
                }
            }
            catch (Exception ex)
            {
                if (downloadFailed != null)
                {
                    downloadFailed();
                }
            }
        }

        /// <summary>
        /// Returns the groupid header only when the caller's group is empty and the header exists;
        /// in every other case it returns an empty string, which callers take as "keep the current
        /// group".
        /// </summary>
        private string GetHeaderGroup(string group, MimeMessage message)
        {
            if(message?.Headers == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(group) && message.Headers["groupid"] != null)
            {
                group = message.Headers["groupid"];
                return group;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup-then-list-and-retry as the CustomImapClient overload, for a plain ImapClient
        /// and without a cancellation token.
        /// </summary>
        private IMailFolder GetServerFolder(ImapClient imapClient, string folderFullName)
        {
            try
            {
                return imapClient.GetFolder(folderFullName);
            }
            catch (Exception)
            {
                List<IMailFolder> mailFolders = imapClient.GetFolders(imapClient.PersonalNamespaces[0]).ToList();
                CheckInboxFolder(mailFolders);
                return imapClient.GetFolder(folderFullName);
            }
        }

        /// <summary>
        /// 标记邮件
        /// </summary>
        /// <param name="uidList"></param>
        /// <param name="silent">true为没有回调，false为有回调</param>
        public void FlagMails(MailFolderInfo folderModel, List<string> uidList, MessageFlags messageFlags, bool isRemoveFlag, bool silent)
        {
            try
            {
                List<uint> mailIds = uidList.Select(t => uint.Parse(t)).ToList();
                using (ImapClient pullImapNotSyncClient = new ImapClient())
                {
                _msMailServer.ConnectServer(pullImapNotSyncClient, AccountModel.ReceiveMailServer, AccountModel.OAServerType, default(CancellationToken));
                if (!pullImapNotSyncClient.IsConnected)
                {
                    return;
                }
                pullImapNotSyncClient.Authenticate(AccountModel.UserName, AccountModel.Priority, default(CancellationToken));
                if (pullImapNotSyncClient.Capabilities.HasFlag(ImapCapabilities.Id))
                {
                    var clientImplementation = new ImapImplementation
                    {
                        Name = "TelneLia.com",
                        Version = "1.0"
                    };
                    pullImapNotSyncClient.Identify(clientImplementation, default(CancellationToken));
                }
                IMailFolder serverFolder = GetServerFolder(pullImapNotSyncClient, folderModel.FullName);
                MailSyncHelper.SetMailFlag(serverFolder, mailIds, folderModel.Id, messageFlags, isRemoveFlag, silent);
                pullImapNotSyncClient.Disconnect(true, default(CancellationToken));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 移动邮件
        /// </summary>
        /// <param name="uidList"></param>
        public void MoveMails(string folderFullName, string moveToFoderFullName, int folderId, int moveToFolderId, List<string> uidList)
        {
            MailBLL mBLL = BusinessFactory.CreateInstance<MailBLL>();
            MailBodyBLL mBodyBLL = BusinessFactory.CreateInstance<MailBodyBLL>();
            using (ImapClient pullImapNotSyncClient = new ImapClient())
            {
            _msMailServer.ConnectServer(pullImapNotSyncClient, AccountModel.ReceiveMailServer, AccountModel.OAServerType, default(CancellationToken));
            if (!pullImapNotSyncClient.IsConnected)
            {
                return;
            }
            pullImapNotSyncClient.Authenticate(AccountModel.UserName, AccountModel.Priority, default(CancellationToken));
            if (pullImapNotSyncClient.Capabilities.HasFlag(ImapCapabilities.Id))
            {
                var clientImplementation = new ImapImplementation
                {
                    Name = "TelneLia.com",
                    Version = "1.0"
                };
                pullImapNotSyncClient.Identify(clientImplementation, default(CancellationToken));
            }
            // The target folder is looked up before the source folder; either lookup can throw
            // after listing.
            IMailFolder serverNewFolder = GetServerFolder(pullImapNotSyncClient, moveToFoderFullName);
            IMailFolder serverFolder = GetServerFolder(pullImapNotSyncClient, folderFullName);
            //从当前文件夹将邮件移动最新文件夹
            if ((serverFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (serverFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
            {
                return;
            }
            serverFolder.Open(FolderAccess.ReadWrite, default(CancellationToken));
            if (serverFolder.IsOpen)
            {
                foreach (string uid in uidList)
                {
                    try
                    {
                        var result = serverFolder.MoveTo(new UniqueId(uint.Parse(uid)), serverNewFolder);
                        if (result.HasValue)
                        {
                            //更新本地相关邮件
                            mBLL.UpdateMovedFlag(moveToFolderId, folderId, result.Value.Id.ToString(), uid);
                        }
                        else
                        {
                            //邮件移动到垃圾箱 ，而垃圾箱找不到了
                            MailInfo mail = mBLL.GetByUid(folderId, uid);
                            if (mail == null)
                            {
                                continue;
                            }
                            mBodyBLL.DeleteByMailId(mail.Id);
                            mBLL.DeleteById(mail.Id);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                serverFolder.Close();
            }
            pullImapNotSyncClient.Disconnect(true, default(CancellationToken));
            }
        }

        /// <summary>
        /// Saves a draft or outbox mail only to the local store under the folder with the given
        /// attribute, without any IMAP call. It returns false when no such folder exists or
        /// anything throws.
        /// </summary>
        public bool AppendMessageToDraftOrOutBoxFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage message, FolderAttributeType folderAttributeType)
        {
            try
            {
                MailFolderInfo draftFolderInfo = _bllMailFolder.GetByFolderAttribute(CurrentSender.MailAccount, folderAttributeType);
                if (draftFolderInfo == null)
                {
                    return false;
                }
                return AddDraftsBraneNorMail(CurrentSender, mailInfo, draftFolderInfo, message);
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// New mails (Id 0) are inserted and existing ones updated. Whether the body row exists is
        /// checked before the transaction, which then updates that body or inserts a new one.
        /// </summary>
        private bool AddDraftsBraneNorMail(MailAccountModel CurrentSender, MailInfo mailInfo, MailFolderInfo folderInfo, MimeMessage message)
        {
            bool isBodyExist = false;
            //在重新编辑草稿箱的时候会去保存
            if (mailInfo.Id != 0)
            {
                isBodyExist = _bllMailBody.IsMailBodyExsit(mailInfo.Id);
            }
            mailInfo.MimeMessagePath = "true";
            mailInfo.MailFolderId = folderInfo.Id;
            _bllMail.Transaction(() =>
            {
                if (mailInfo.Id == 0)
                {
                    _bllMail.Add(mailInfo, true);
                }
                else
                {
                    _bllMail.Update(mailInfo, true);
                }
                if (isBodyExist)
                {
                    _bllMailBody.UpdateMailBody(mailInfo.Id, MimeMessageHelper.ToBytes(message), true);
                }
                else
                {
                    _bllMailBody.Add(new MailBodyInfo()
                    {
                        MailAccount = mailInfo.MailAccount,
                        MailId = mailInfo.Id,
                        BodyContent = MimeMessageHelper.ToBytes(message)
                    }, true);
                }
            });
            return true;
        }

        /// <summary>
        /// Appends a sent message to the server's sent folder and records the UID it gets. Accounts
        /// with IsAppend equal to 3 are skipped, and all exceptions are swallowed.
        /// </summary>
        public void AppendMessageToSentFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage message)
        {
            try
            {
                if (CurrentSender.IsAppend == 3)
                {
                    return;
                }
                //判断是否存在 如果不存在那么创建[Sent_TelneLia]存放
                MailFolderInfo folderInfo = _bllMailFolder.GetByFolderAttribute(CurrentSender.MailAccount, FolderAttributeType.WaitSend);
                IMailFolder imailFolder = null;
                if (folderInfo == null)
                {
                    // The static lock keeps two accounts or threads from creating the folder and
                    // its local row at the same time.
                    lock (_lockCreateFolder)
                    {
                        string FolderName = "Sent_TelneLia";
                        CustomImapClient pullOldImapClient = new CustomImapClient();
                        ConnectServer(pullOldImapClient, CurrentSender);
                        IMailFolder personalFolder = pullOldImapClient.Client.GetFolder(pullOldImapClient.Client.PersonalNamespaces[0]);
                        // With an empty namespace root the folder sits at top level; otherwise
                        // root, separator and name are joined. For example, root "INBOX",
                        // separator '.' and name "X" give "INBOX.X".
                        string fullName = string.IsNullOrEmpty(personalFolder.FullName) ? FolderName : personalFolder.FullName + personalFolder.DirectorySeparator + FolderName;
                        //建表
                        folderInfo = new MailFolderInfo() { FullName = fullName, FolderName = FolderName, MailAccount = CurrentSender.MailAccount, FolderType = FolderType.Custom, FolderAttribute = FolderAttributeType.WaitSend };
                        // The local row is added first, and the server folder is created only when
                        // that insert succeeds; a failed insert leaves imailFolder null, so
                        // nothing is appended.
                        if (_bllMailFolder.Add(folderInfo))
                        {
                            MessagingCenter.Send<object>(new object(), "MailBraneNorFolderUpdate");
                            //创建文件夹
                            imailFolder = personalFolder.Create(FolderName, true);
                        }
                    }
                }
                else
                {
                    CustomImapClient pullOldImapClient = new CustomImapClient();
                    ConnectServer(pullOldImapClient, CurrentSender);
                    imailFolder = GetServerFolder(pullOldImapClient, folderInfo.FullName);
                }
                // With a UID the local mail is updated and checked against the server copy;
                // without one, the local mail and its body are deleted.
                if (imailFolder != null)
                {
                    UniqueId? uniqueId = imailFolder.Append(message, MessageFlags.Seen);
                    if (uniqueId.HasValue)
                    {
                        mailInfo.Uid = uniqueId.Value.Id.ToString();
                        _bllMail.Update(mailInfo);
                        //检验服务器邮件的版本与本地数据内邮件的版本圊否相同
                        AppendForIMAP.CheckAppendEmail(CurrentSender, folderInfo, imailFolder, message.Subject);
                    }
                    else
                    {
                        _bllMail.DeleteById(mailInfo.Id);
                        BusinessFactory.GetInstance<MailBodyBLL>().DeleteByMailId(mailInfo.Id);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores the body, moves the mail to the sent folder and marks it read in one transaction,
        /// then sends "MailAddOne" and "ResoveOne" whatever the transaction's result.
        /// </summary>
        void AddSentBraneNorMail(MailInfo mailInfo, int sentFolderId, MimeMessage message)
        {
            MailBodyInfo mailBody = new MailBodyInfo()
            {
                MailAccount = mailInfo.MailAccount,
                MailId = mailInfo.Id,
                BodyContent = MimeMessageHelper.ToBytes(message)
            };
            _bllMailBody.Transaction(() =>
            {
                _bllMailBody.Add(mailBody);
                mailInfo.MimeMessagePath = "true";
                mailInfo.MailFolderId = sentFolderId;
                //为了不在下级菜单显示未读状态而设置,已经发送的状态
                mailInfo.ReadStatus = MailReadStatus.Read;
                _bllMail.Update(mailInfo);
            });
            MessagingCenter.Send<object, MailInfo>(this, "MailAddOne", mailInfo);
            MessagingCenter.Send<object, MailInfo>(this, "ResoveOne", mailInfo);
        }

        /// <summary>
        /// The parameter hides the AccountModel property, so the passed account is used, and with
        /// default tokens there is no 60-second limit.
        /// </summary>
        private void ConnectServer(CustomImapClient customImapClient, MailAccountModel AccountModel)
        {
            customImapClient.ConnectServer(_msMailServer, AccountModel.ReceiveMailServer, AccountModel.OAServerType, default(CancellationToken));
            customImapClient.Authenticate(AccountModel.UserName, AccountModel.Priority, default(CancellationToken));
        }
        /// <summary>
        /// Sets IsFolderChange on RefreshImapClient and cancels the refresh and body-download
        /// tokens. Both sources stay cancelled and the flag stays set until DisConnectAccount or
        /// GetMailFolder replaces them, so later ConnectServer calls on those clients fail until
        /// then.
        /// </summary>
        public void ChangeFolder()
        {
            RefreshImapClient.IsFolderChange = true;
            RefreshImapClient.TokenSource.Cancel(true);
            DownBodyImapClient.TokenSource.Cancel(true);
        }
        /// <summary>
        /// Returns false when the lookup throws, returns null or finds a folder that cannot be
        /// selected; otherwise it opens the folder read-write and reports IsOpen, while exceptions
        /// from Open reach the caller.
        /// </summary>
        public bool OpenMailFolder(CustomImapClient customImapClient, string folderPath, out IMailFolder mailFolder)
        {
            mailFolder = null;
            try
            {
                mailFolder = GetServerFolder(customImapClient, folderPath);
                if (mailFolder == null)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            if ((mailFolder.Attributes & FolderAttributes.NoSelect) == FolderAttributes.NoSelect || (mailFolder.Attributes & FolderAttributes.NonExistent) == FolderAttributes.NonExistent)
            {
                return false;
            }
            customImapClient.Open(mailFolder, FolderAccess.ReadWrite, customImapClient.TokenSource.Token);
            return mailFolder.IsOpen;
        }
        /// <summary>
        /// 创建新的用户文件夹
        /// 用于绑定操作
        /// </summary>
        /// <param name="parentFolderModel"></param>
        /// <param name="mailAccount"></param>
        /// <param name="folderName"></param>
        /// <param name="folderAttributeType"></param>
        /// <returns></returns>
        public MailFolderInfo CreateMailFolder(MailFolderModel parentFolderModel, string mailAccount, string folderName, FolderAttributeType folderAttributeType)
        {
            try
            {
                CustomImapClient pullOldImapClient = new CustomImapClient();
                ConnectServer(pullOldImapClient);
                //创建文件夹
                IMailFolder serverFolder = pullOldImapClient.Client.GetFolder(pullOldImapClient.Client.PersonalNamespaces[0]).Create(folderName, true);

                //本地新建文件夹
                string fullName = serverFolder.FullName;

                MailFolderInfo localFolder = MailFolderHelper.CreateMailFolderInfo(mailAccount, folderAttributeType, folderName, fullName, FolderType.Custom);


                if (_bllMailFolder.Add(localFolder))
                {
                    Dictionary<string, List<MailFolderInfo>> dicFolder = new Dictionary<string, List<MailFolderInfo>>();
                    dicFolder.Add("addFolder", new List<MailFolderInfo>());
                    dicFolder.Add("deleteFolder", new List<MailFolderInfo>());
                    MessagingCenter.Send(new object(), "MailFolderUpdate", dicFolder);
                    return localFolder;
                }
            }
            catch (Exception ex)
            {

            }
            return null;

        }
        /// <summary>
        /// 发件回执处理 当请求回执大于邮件信息
        /// 收件箱和已发件处理
        /// </summary>
        /// <param name="headerList"></param>
        /// <param name="mailInfo"></param>
        /// <param name="folderAttribute"></param>
        private void SetReadReceipt(HeaderList headerList, MailInfo mailInfo, FolderAttributeType folderAttribute)
        {
            try
            {
                if (folderAttribute != FolderAttributeType.WaitSend && mailInfo.ReadStatus == MailReadStatus.Unread)
                {
                    string dispositionNotificationToStr = MailHelper.GetEncodingText(headerList.GetHeader(HeaderId.DispositionNotificationTo));
                    if (string.IsNullOrEmpty(dispositionNotificationToStr))
                    {
                        return;
                    }
                    //异常处理
                    dispositionNotificationToStr = StringFormatHelper.GetEmailAddress(dispositionNotificationToStr, true);
                    if (string.IsNullOrEmpty(dispositionNotificationToStr))
                    {
                        return;
                    }
                    mailInfo.HasDispositionNotificationTo = true;
                    mailInfo.ReadReceiptAddress = dispositionNotificationToStr;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
