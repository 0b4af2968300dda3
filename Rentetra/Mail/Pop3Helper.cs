/*
 * Runs a POP3 session for one account: checking a login, listing the default local folders that
 * are still missing, pulling new messages into the local store, downloading full bodies on demand,
 * deleting mail on the server and locally, and saving draft and sent copies. ValidateAccount must
 * succeed first, because it fills AccountModel with the user name that worked, and the pull,
 * delete, download and folder paths read AccountModel for server, credentials and account key. The
 * shared Pop3Client keeps one connection across login, GetMail and the folder-based DeleteMails.
 * DownloadMimeMessage and the list-based DeleteMails open their own short-lived MailKit clients
 * instead. Stored mail goes through MailBLL and MailBodyBLL, and MessagingCenter messages announce
 * each added or resolved mail.
 */
using MailKit;
using Branenor.Portable;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.ComConst;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Text;
using Rentetra.Helper;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;

namespace Rentetra.Mail
{
    public class Pop3Helper
    {

        /// <summary>
        /// Connection strategy handed to every ConnectServer call, so the shared client and the
        /// short-lived clients in DownloadMimeMessage and DeleteMails(List) reach the server the
        /// same way.
        /// </summary>
        private IMailServer _mailServer;
        private MailFolderBLL _bllMailFolder;
        private MailBLL _bllMail;
        private MailBodyBLL _bllMailBody;
        private BlackEmaillistBLL _bllBlackEmailList;

        /// <summary>
        /// Filled by InitServerConfiguration after a successful ValidateAccount, or directly
        /// through the public setter; GetMailFolder, GetMail, CheckConnection and the download and
        /// delete paths dereference it, so they throw NullReferenceException while it is null.
        /// </summary>
        public MailAccountModel AccountModel { get; set; }
        public int CurrentPullFolderId { get; set; }
        /// <summary>
        /// Delete and Junk folders are cached as routing targets for mail that the blacklist check
        /// flags. GetMail loads them lazily; if the account has no such folder the field stays
        /// null, routing for that case is skipped, and the lookup runs again on the next GetMail.
        /// </summary>
        private MailFolderModel _deleteFolder;
        private MailFolderModel _junkFolder;

        public bool PullMailSwitch { get; set; }

        /// <summary>
        /// One long-lived client for this helper; whether it is connected and authenticated carries
        /// over between Login, CheckConnection, the pull loops and DeleteMails(int).
        /// </summary>
        public CustomPop3Client Pop3Client { get; private set; }

        public Pop3Helper(IMailServer mailServer)
        {
            // A null server would only fail later inside ConnectServer, so it is rejected here
            // with the parameter name.
            if (mailServer == null)
            {
                throw new ArgumentNullException(nameof(mailServer));
            }

            _mailServer = mailServer;

            // Created once per helper, so all later calls on this instance share this client's
            // connection state.
            Pop3Client = new CustomPop3Client();

            // Business objects come from BusinessFactory once and are reused for every call on
            // this helper.
            _bllMailFolder = BusinessFactory.GetInstance<MailFolderBLL>();
            _bllMail = BusinessFactory.GetInstance<MailBLL>();
            _bllMailBody = BusinessFactory.GetInstance<MailBodyBLL>();
            _bllBlackEmailList = BusinessFactory.GetInstance<BlackEmaillistBLL>();
        }

        #region 验证登录账户

        /// <summary>
        /// First tries to log in with the full mail address, then with the part before '@', and
        /// reports the outcome through loginStatus. On success it stores the working name in
        /// UserName and calls InitServerConfiguration, which later calls need. On failure the
        /// shared client is disconnected and AccountModel is left as it was.
        /// </summary>
        public bool ValidateAccount(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus loginStatus,bool isFromLogin=false)
        {
            bool loginResult = false;
            var userName = accoutInfo.MailAccount;
            // Ends any session still open on the shared client, so Login below always starts by
            // connecting again.
            Pop3Client.Disconnect(true);//多线程登出operationcount 错误！！

            loginResult = Login(userName, accoutInfo.Priority, accoutInfo.OAServerType,
                accoutInfo.ReceiveMailServer, cancellationTokenSource.Token,ref loginStatus,isFromLogin);

            if (loginResult == false)
            {
                //使用@前的名称再连一次
                userName = accoutInfo.MailAccount.Split('@')[0];
                // If MailAccount has no '@', Split returns the whole string, so this retry repeats
                // the first name. When only authentication failed the first time, the connection
                // is still open and Login reuses it. This attempt's loginStatus replaces the first
                // one's.
                loginResult = Login(userName, accoutInfo.Priority, accoutInfo.OAServerType,
                accoutInfo.ReceiveMailServer, cancellationTokenSource.Token, ref loginStatus, isFromLogin);
            }

            if (loginResult == false)
            {
                // Both names failed; dropping the connection stops a half-open session from
                // leaking into later calls.
                Pop3Client.Disconnect(true);
                return loginResult;
            }
            // Example: for an account a@b where only "a" authenticated, UserName becomes "a", and
            // CheckConnection, DownloadMimeMessage and DeleteMails(List) later authenticate with
            // it.
            accoutInfo.UserName = userName;//如果使用@前的名字能登录成功，则更新一下accountinfo里面的username
            InitServerConfiguration(accoutInfo);
            return loginResult;
        }

        /// <summary>
        /// Connects only when the shared client is not connected yet, then authenticates, and sets
        /// loginStatus in every path. Returns true only when the client reports IsAuthenticated
        /// after Authenticate.
        /// </summary>
        private bool Login(string userName, string password, OAuthServerType oAuthServer,
                MailServerInfo serveInfo, CancellationToken cancellationToken, ref LoginStatus loginStatus, bool isFromLogin = false)
        {
            bool result = false;
            // When a connection is already open (for example from the first attempt in
            // ValidateAccount) this step is skipped and only authentication runs.
            if (!Pop3Client.Client.IsConnected)
            {
                try
                {
                    Pop3Client.ConnectServer(_mailServer, serveInfo, oAuthServer, cancellationToken,isFromLogin);
                }
                catch (Exception ex)
                {
                    // The full exception text is uploaded under the user name before the status is
                    // worked out, so failed connects can be traced.
                    UploadLogHelper.Upload(userName, $"ValidateAccount error:{ex}");

                    loginStatus = LoginStatus.IOException;
                    // Certificate details are mapped only for the interactive login flow and only
                    // when the client marks certificate validation as failed. Each known
                    // ValidateResult string maps to its own LoginStatus; any other string falls
                    // back to IOException, the value already set above.
                    if (isFromLogin && !Pop3Client.Client.ValidaServerCertSuccess)
                    {
                        switch (Pop3Client.Client.ValidateResult)
                        {
                            case "Expired":
                                loginStatus = LoginStatus.Expired;
                                break;

                            case "Revoked":
                                loginStatus = LoginStatus.Revoked;
                                break;

                            case "Untrust":
                                loginStatus = LoginStatus.Untrust;
                                break;

                            case "TrustExceptBranenor":
                                loginStatus = LoginStatus.UntrustExceptBranenor;
                                break;

                            case "UnKnow":
                                loginStatus = LoginStatus.Unknow;
                                break;

                            case "Good":
                                loginStatus = LoginStatus.Good;
                                break;

                            case "OtherError":
                                loginStatus = LoginStatus.OtherError;
                                break;

                            case "NotPrivateConnection":
                                loginStatus = LoginStatus.NotPrivateConnection;
                                break;
                            case "NoMatchDoMail":
                                loginStatus = LoginStatus.NoMatchDomain;
                                break;
                            default:
                                loginStatus = LoginStatus.IOException;
                                break;
                        }
                    }
                    // A failed connect returns false at once and never tries to authenticate.
                    return result;
                }
            }

            // Checked again because ConnectServer can return without throwing and still leave the
            // client disconnected, which is reported as IOException.
            if (Pop3Client.Client.IsConnected)
            {
                try
                {
                    // The account's Priority value is what gets passed as the password argument.
                    Pop3Client.Authenticate(userName, password, cancellationToken);
                    result = Pop3Client.Client.IsAuthenticated;
                    loginStatus = result ? LoginStatus.Successed : LoginStatus.Failured;
                }
                catch (Exception)
                {
                    loginStatus = LoginStatus.Failured;
                }
            }
            else
            {
                loginStatus = LoginStatus.IOException;
            }

            return result;
        }
        #endregion

        #region *********************初始化***********************

        /// <summary>
        /// Binds this helper to the account and tells the client which address it serves; later
        /// methods rely on this having run.
        /// </summary>
        public void InitServerConfiguration(MailAccountModel accoutModel)
        {
            AccountModel = accoutModel;
            Pop3Client.MailAccount = accoutModel.MailAccount;
        }

        /// <summary>
        /// Builds and returns only the default folders the account does not yet have locally, one
        /// per missing attribute (Inbox, Draft, Outbox, Sent, Delete, Junk, VerificationMail).
        /// Folders that already exist are not in the result, and nothing is saved here. Example: if
        /// only Inbox and Sent exist, five entries come back.
        /// </summary>
        public List<MailFolderInfo> GetMailFolder()
        {

            var folders = _bllMailFolder.GetAllByMailAccount(AccountModel.MailAccount);
            List<MailFolderInfo> currentFolders = new List<MailFolderInfo>();
            // Inbox is created as a ServerFolder, while every other default here is a System
            // folder.
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Inbox) == null)
            {
                var display = AppResource.收件箱;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Inbox,
                    display, display, FolderType.ServerFolder));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Draft) == null)
            {
                var display = AppResource.草稿箱;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Draft,
                    display, display, FolderType.System));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Outbox) == null)
            {
                var display = AppResource.发件箱;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Outbox,
                    display, display, FolderType.System));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Sent) == null)
            {
                var display = AppResource.已发送;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Sent,
                    display, display, FolderType.System));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Delete) == null)
            {
                var display = AppResource.已删除;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Delete,
                    display, display, FolderType.System));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Junk) == null)
            {
                var display = AppResource.垃圾邮件;
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.Junk,
                    display, display, FolderType.System));
            }
            if (folders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.VerificationMail) == null)
            {
                // Unlike the other defaults, this display name is a fixed literal rather than a
                // localized AppResource string.
                var display = "MalMail";
                currentFolders.Add(MailFolderHelper.CreateMailFolderInfo(AccountModel.MailAccount, FolderAttributeType.VerificationMail,
                    display, display, FolderType.System));
            }
            return currentFolders;
        }


        #endregion

        #region *****接收邮件****

        /// <summary>
        /// Ensures a logged-in connection, caches the Delete and Junk folders, then pulls new
        /// messages into the given folder with the UID-based or index-based loop, depending on what
        /// the server supports. If the connection check fails it returns without pulling; other
        /// errors are rethrown to the caller.
        /// </summary>
        public void GetMail(MailFolderModel folder)
        {
            try
            {
                #region 获取文件夹

                // CheckConnection returns false only when authentication fails; a connect failure
                // throws and ends up in the catch below.
                if (!CheckConnection())
                {
                    return;
                }
                // Loaded only once per helper; DoPullMail reads these fields to route flagged
                // mail.
                if (_deleteFolder == null)
                {
                    var folderInfo = _bllMailFolder.GetByFolderAttribute(AccountModel.MailAccount, FolderAttributeType.Delete);
                    if (folderInfo != null)
                    {
                        _deleteFolder = new MailFolderModel(folderInfo);
                    }
                }
                if (_junkFolder == null)
                {
                    var folderInfo = _bllMailFolder.GetByFolderAttribute(AccountModel.MailAccount, FolderAttributeType.Junk);
                    if (folderInfo != null)
                    {
                        _junkFolder = new MailFolderModel(folderInfo);
                    }
                }
                #endregion

                bool supportUids = Pop3Client.Client.SupportsUids;
                var syncTime = AccountModel.SyncMailDatetime;
                // UIDs of every locally stored mail for the account; the pull loops skip any
                // server message whose identifier is already in it.
                var existUidsHash = _bllMail.GetAllUidByAccount(AccountModel.MailAccount);
                if (supportUids)
                {
                    PullMailSupportUid(folder.Id, syncTime, existUidsHash);
                }
                else
                {
                    PullMailNotSupportUid(folder.Id, syncTime, existUidsHash);
                }

            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Walks the server's UID list from the last index down to 0, pulling each UID not stored
        /// yet. Messages already stored are skipped and do not count as failures. The loop stops
        /// early after five pulls that return false; the count is never reset, so the failures need
        /// not be consecutive. Example: with 20 server UIDs and the 3rd, 7th, 9th, 12th and 15th
        /// new ones from the end all failing, the loop stops after the 15th.
        /// </summary>
        private void PullMailSupportUid(int folderId, DateTime syncTime, List<string> existUids)
        {
            // Passing a default token means this call cannot be cancelled.
            IList<string> uids = Pop3Client.GetMessageUids(default(CancellationToken));
            var lastUids = uids.ToList();
            if (lastUids.Count == 0)
            {
                return;
            }
            int falseTimes = 0;
            for (int i = lastUids.Count - 1; i >= 0; i--)
            {
                var uid = lastUids[i];
                if (!existUids.Contains(uid))
                {
                    // The index i is the UID's position in the server list, and DoPullMail uses it
                    // to fetch headers, size and body.
                    bool pullFlag = DoPullMail(folderId, uid, i, syncTime);
                    if (pullFlag == false)
                    {
                        if (++falseTimes >= 5)
                        {
                            //邮件时间小于上次同步邮件时间，
                            //有五封mail都不在接受时间范围内的话 break循环 跳出
                            break;
                        }
                    }
                }
            }
            // Disconnecting with quit = true ends the session, so the next GetMail starts again
            // from CheckConnection.
            Pop3Client.Disconnect(true);
        }

        /// <summary>
        /// Fallback for servers without UID support: the Message-Id header acts as the identifier.
        /// Headers are fetched for every index from the last down, including already-stored ones,
        /// because the identifier is only known after the fetch. The same rule of stopping after
        /// five failed pulls applies.
        /// </summary>
        private void PullMailNotSupportUid(int folderId, DateTime syncTime, List<string> existUids)
        {
            var mailListCount = Pop3Client.Client.Count;
            if (mailListCount == 0)
            {
                return;
            }
            var falseTimes = 0;
            for (int i = mailListCount - 1; i >= 0; i--)
            {
                // The headers are passed on to DoPullMail so they are not downloaded twice for a
                // new message.
                var headerList = Pop3Client.GetMessageHeaders(i, Pop3Client.TokenSource.Token);

                // A message without a Message-Id header yields a null or empty identifier, which
                // is then compared against the stored UIDs like any other value.
                var uid = headerList[HeaderId.MessageId];
                if (!existUids.Contains(uid))
                {
                    bool pullFlag = DoPullMail(folderId, uid, i, syncTime, headerList);
                    if (pullFlag == false)
                    {
                        if (++falseTimes >= 5)
                        {
                            break;
                        }
                    }
                }
            }
            Pop3Client.Disconnect(true);
        }


        /// <summary>
        /// Stores one server message if it is newer than syncTime, and returns whether a new mail
        /// row was added. It builds a MailInfo from the full message or from headers only, records
        /// read-receipt data, derives the sender domain and source IP, routes flagged senders to
        /// the Delete or Junk folder, saves the row and, when the full message was downloaded, its
        /// raw bytes. Returning false is what the pull loops count toward their limit of five.
        /// </summary>
        private bool DoPullMail(int folderId, string uid, int index, DateTime syncTime, HeaderList headerList = null)
        {
            // The UID loop passes no headers, so they are fetched here by index.
            if (headerList == null)
            {
                headerList = Pop3Client.GetMessageHeaders(index, Pop3Client.TokenSource.Token);
            }
            if (headerList == null)
            {
                return false;
            }
            // MailHelper.HandleMailDate turns the raw Date header into the DateTime compared
            // below.
            var mailDate = MailHelper.HandleMailDate(headerList[HeaderId.Date]);
            // The full date and time are compared. A message dated at or before the last sync
            // time is treated as already synced.
            if (mailDate <= syncTime)
            {
                return false;
            }
            MimeMessage message = null;
            MailInfo mailInfo = null;
            string dispositionNotificationTo = string.Empty;
            int size = Pop3Client.GetMessageSize(index);
            // Messages at or above 1048576 are treated as large. Example: a size of 2,000,000
            // takes this branch, while 500,000 always downloads the full message.
            if (size>= 1048576)
            {
                // Large messages are downloaded in full only on Wi-Fi or when the global Download
                // switch is on; otherwise only headers are stored and the body is fetched later
                // through DownloadMimeMessage.
                if (GlobaVariable.NetworkType == ConnectionType.Wifi || GlobaVariable.Download)
                {
                    message = Pop3Client.GetMessage(index);
                    mailInfo = MailHelper.CreateMailInfo(message, AccountModel.MailAccount, folderId, size, uid,
                        mailDate, FolderAttributeType.Inbox, MailAnswerStatus.None);
                    dispositionNotificationTo = headerList[HeaderId.Received];//和服务器不一致
                    SetReadReceipt(headerList, mailInfo);
                }
                else
                {
                    // Headers-only path: message stays null, so no body row is written below and
                    // MimeMessagePath stays unset, which marks the mail as still needing its body.
                    mailInfo = MailHelper.CreateMailInfo(headerList, AccountModel.MailAccount, folderId, size, uid,
                mailDate, FolderAttributeType.Inbox, MailAnswerStatus.None);
                    dispositionNotificationTo = headerList[HeaderId.Received];
                    SetReadReceipt(headerList, mailInfo);
                }
            }
            else
            {

                // Small messages are always downloaded in full, whatever the network type.
                message = Pop3Client.GetMessage(index);
                mailInfo = MailHelper.CreateMailInfo(message, AccountModel.MailAccount, folderId, size, uid,
                    mailDate, FolderAttributeType.Inbox, MailAnswerStatus.None);
                dispositionNotificationTo = message.Headers[HeaderId.Received];//和服务器不一致
                // Read-receipt data is taken from the separately fetched headerList, not from the
                // downloaded message's own headers.
                SetReadReceipt(headerList, mailInfo);
            }
            // The mail's Group is registered through the platform dependency for every stored
            // mail, before any filtering.
            DependencyService.Get<IGroupAddDependency>().AddGroup(mailInfo.Group, mailInfo.MailAccount);


            #region 获取IPAddress，emailaddress

            //分析from邮箱地址，ip和from域名，若命中黑白名单并且不是内部邮件，则移外部垃圾邮件箱或者外部可疑邮件箱
            string fromEmailAddress = string.Empty;
            var mailFrom = mailInfo.MailFrom;
            // Quotes are stripped first, so a From like "\"a@b\"" counts as a bare address;
            // otherwise the address is pulled out of a "name <address>" form.
            bool isExsit = StringFormatHelper.IsEmailAddress(mailFrom.Replace("\"", "").Trim());
            if (isExsit)
            {
                fromEmailAddress = mailFrom.Replace("\"", "").Trim();
            }
            else
            {
                string name = string.Empty;
                StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(mailFrom, ref name, ref fromEmailAddress);
            }
            //分析ip
            string ipAddress = string.Empty;
            string fromDomain = string.Empty;
            string ipDomain = string.Empty;
            try
            {
                // The Received header is split on "by". The first parenthesized text after the
                // first "by" becomes ipDomain (brackets removed), and any IP found before "by"
                // becomes ipAddress. Example: "from x (h) by y (z)" gives ipDomain "z".
                if (string.IsNullOrEmpty(dispositionNotificationTo) == false)//来源IP
                {
                    var responses = dispositionNotificationTo.Split(new string[] { "by" }, StringSplitOptions.RemoveEmptyEntries);
                    // Only the first regex match is taken; the loop breaks right after reading it.
                    foreach (Match matchs in Regex.Matches(responses[1], @"\((.+?)\)"))
                    {
                        ipDomain = matchs.Groups[1].Value;
                        break;
                    }
                    if (string.IsNullOrEmpty(ipDomain) == false)
                    {
                        ipDomain = ipDomain.Replace("[", "").Replace("]", "");
                        // Values that IsInternetIP accepts, or that contain "::", are cleared
                        // here.
                        if (StringFormatHelper.IsInternetIP(ipDomain) || ipDomain.Contains("::"))
                        {
                            ipDomain = string.Empty;
                        }
                    }
                    // Parentheses are removed so MatchsIP sees the bare text before "by".
                    ipAddress = StringFormatHelper.MatchsIP(responses[0].Replace("(", "").Replace(")", ""));
                }
            }
            catch (Exception)
            {

            }


            //分析域名
            if (string.IsNullOrEmpty(fromEmailAddress) == false)
            {
                if (fromEmailAddress.Contains("@"))
                {
                    // Everything after the first '@' becomes the sender domain stored on the mail.
                    fromDomain = fromEmailAddress.Split('@')[1];
                }
            }

            mailInfo.FromDomain = fromDomain;
            mailInfo.IP = ipAddress;
            #endregion
            if (string.IsNullOrEmpty(fromEmailAddress) == false)
            {
                int listType = 0;
                // Mail with no recipients and no security is put into list type 2 straight away,
                // so the blacklist query below is skipped for it.
                if ((string.IsNullOrEmpty(mailInfo.MailTo))&&mailInfo.SecurityType == SecurityType.NoSecurity)
                {
                    listType = 2;
                }
                if (listType == 0)
                {
                    //获取分析结果
                    _bllBlackEmailList.IsBlackList(AccountModel.MailAccount, fromEmailAddress, mailInfo.IP, "", out listType);
                }
                // The list type picks the target folder: 1 or 3 moves the mail to the cached
                // Delete folder, 2 to the cached Junk folder, and anything else keeps the pull
                // folder. A move happens only when that folder exists locally.
                if (listType == 1 || listType == 3)
                {
                    if (_deleteFolder != null)
                    {
                        mailInfo.MailFolderId = _deleteFolder.Id;
                    }
                }
                else if (listType == 2)
                {
                    if (_junkFolder != null)
                    {
                        //放到垃圾箱
                        mailInfo.MailFolderId = _junkFolder.Id;
                    }
                }
            }


            // The second argument is false here, while the body write below passes true inside a
            // transaction. When Add fails the method returns false and no message is sent.
            if (_bllMail.Add(mailInfo, false))
            {
                MessagingCenter.Send<object, MailInfo>(this, "MailAddOne", mailInfo);
                if (message != null)
                {
                    // The body row and the MimeMessagePath flag are written in one transaction, so
                    // a mail is never marked "true" without stored bytes. "ResoveOne" is sent only
                    // when the transaction reports success.
                    if (_bllMailBody.Transaction(() =>
                    {
                        _bllMailBody.Add(new MailBodyInfo
                        {
                            MailAccount=mailInfo.MailAccount,
                            MailId = mailInfo.Id,
                            BodyContent = MimeMessageHelper.ToBytes(message)

                        }, true);
                        // MimeMessagePath holds the literal "true" as a marker that the raw
                        // message is stored in the body table, not a file path.
                        mailInfo.MimeMessagePath = "true";
                        _bllMail.Update(mailInfo, true);
                    }))
                    {
                        MessagingCenter.Send<object, MailInfo>(this, "ResoveOne", mailInfo);
                    }
                }
                //如果邮件是验证邮件则移除无用数据
                ValidationEmailManager.IsValidVerificationEmail(mailInfo.MailAccount, mailInfo);
                // The mail counts as pulled once the row is added, even if the body transaction
                // failed.
                return true;
            }
            return false;
        }
        //判断连接状态
        private bool CheckConnection()
        {

            // A short 8000 ms timeout applies while connecting and authenticating; the longer
            // 100000 ms timeout is put back before either return so later transfers have more
            // time.
            Pop3Client.Client.Timeout = 8000;
            if (!Pop3Client.Client.IsConnected)
            {
                Pop3Client.ConnectServer(_mailServer,AccountModel.ReceiveMailServer, AccountModel.OAServerType, Pop3Client.TokenSource.Token);
            }
            if (!Pop3Client.Client.IsAuthenticated)
            {
                try
                {
                    Pop3Client.Authenticate(AccountModel.UserName, AccountModel.Priority, Pop3Client.TokenSource.Token);
                }
                catch (Exception)
                {
                    // The timeout is restored before reporting failure, so the next operation is
                    // not held to the short limit.
                    Pop3Client.Client.Timeout = 100000;
                    return false;
                }

            }
            Pop3Client.Client.Timeout = 100000;
            return true;
        }

        #endregion

        #region ***获取邮件内容***

        /// <summary>
        /// Fetches the full message for a stored mail whose body was not downloaded, using a
        /// separate MailKit client so the shared session is left alone. The stored UID is searched
        /// from the end of the server list, the message is downloaded with progress reporting, and
        /// its bytes are saved with MimeMessagePath set in one transaction. Exactly one callback
        /// runs on success or failure, except when the mail row no longer exists; then neither
        /// runs.
        /// </summary>
        public void DownloadMimeMessage(MailDetailModel mailDetailModel, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed)
        {
            try
            {
                var bllMail = BusinessFactory.GetInstance<MailBLL>();
                var mailInfo = bllMail.Get(mailDetailModel.Id);
                if (mailInfo == null)
                {
                    return;
                }
                // A fresh client per download, so a download can run alongside the shared client's
                // session.
                var pop3Client = new MailKit.Net.Pop3.Pop3Client();
                _mailServer.ConnectServer(pop3Client,AccountModel.ReceiveMailServer, AccountModel.OAServerType,new CancellationToken(),false);
                pop3Client.Authenticate(AccountModel.UserName, AccountModel.Priority, new CancellationToken());
                var uids = pop3Client.GetMessageUids(new CancellationToken());
                var mailIndex = 0;
                // If no UID matches, the loop ends with mailIndex at -1, GetMessage rejects that
                // index, and the exception lands in the catch, which calls downloadFailed.
                mailIndex = uids.Count - 1;
                for (; mailIndex >= 0; mailIndex--)
                {
                    if (uids[mailIndex] == mailDetailModel.Uid)
                    {
                        break;
                    }
                }
                var message = pop3Client.GetMessage(mailIndex, new CancellationToken(), transferProgress);
                // Quitting right after the download frees the server session before the local
                // writes.
                pop3Client.Disconnect(true, new CancellationToken());
                if (message == null)
                {
                    if (downloadFailed != null)
                    {
                        downloadFailed();
                    }
                    return;
                }
                if (_bllMailBody.Transaction(() =>
                {
                    _bllMailBody.Add(new MailBodyInfo
                    {
                        MailAccount=mailDetailModel.MailAccount,
                        MailId = mailDetailModel.Id,
                        BodyContent = MimeMessageHelper.ToBytes(message)
                    }, true);
                    mailInfo.MimeMessagePath = "true";
                    bllMail.Update(mailInfo, true);
                }))
                {
                    // The view model is updated too, so the open detail view sees the body as
                    // available without reloading.
                    mailDetailModel.MimeMessagePath = "true";
                    if (downloadSuccessed != null)
                    {
                        downloadSuccessed();
                    }
                }
            }
            catch (Exception)
            {
                if (downloadFailed != null)
                {
                    downloadFailed();
                }
            }
        }
        #endregion

        #region ****删除邮件****

        /// <summary>
        /// Deletes every mail in the folder whose local delete flag is set: marks their UIDs for
        /// deletion on the shared connection, removes each mail's attachment rows, then removes the
        /// mail rows by UID. Returns false only when CheckConnection fails; with nothing flagged it
        /// returns true. POP3 servers apply deletion marks only when the session ends with QUIT,
        /// which happens at the shared client's next Disconnect(true).
        /// </summary>
        public bool DeleteMails(int folderId)
        {
            if (CheckConnection())
            {
                var mailsInfo = _bllMail.GetAllUidByDeleteFlag(folderId, true);//获取删除的数据
                if (mailsInfo != null && mailsInfo.Count > 0)
                {
                    var uids = mailsInfo.Select(r => r.Uid).ToList();
                    // The server delete comes before the local delete, so an exception here leaves
                    // the local rows in place.
                    Pop3Client.DeleteMessages(uids, Pop3Client.TokenSource.Token);//将这部分数据删除掉
                    var bllAttachmentList = BusinessFactory.GetInstance<AttachmentListBLL>();
                    foreach (var item in mailsInfo)
                    {
                        bllAttachmentList.DeleteByMailId(item.Id);
                    }
                    // The result reflects only the local row deletion.
                    return _bllMail.DeleteListByUids(folderId, uids);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the given UIDs on the server through a new connection that quits at once, so the
        /// deletions take effect right away, then removes attachments for each entry in mails and
        /// the local rows for uids. An empty uids list returns true without connecting. uids and
        /// mails are separate inputs, so attachments are removed only for mails passed in.
        /// </summary>
        public bool DeleteMails(List<string> uids, int folderId, List<MailListModel> mails)
        {
            if (uids.Count <= 0)
            {
                return true;
            }
            var pop3Client = new MailKit.Net.Pop3.Pop3Client();
            _mailServer.ConnectServer(pop3Client,AccountModel.ReceiveMailServer, AccountModel.OAServerType,new CancellationToken(),false);
            pop3Client.Authenticate(AccountModel.UserName, AccountModel.Priority, new CancellationToken());
            //指定邮件
            pop3Client.DeleteMessages(uids, new CancellationToken());
            pop3Client.Disconnect(true, new CancellationToken());
            foreach (var item in mails)
            {
                BusinessFactory.GetInstance<AttachmentListBLL>().DeleteByMailId(item.Id);
            }
            // The result reflects only the local row deletion; server errors surface as exceptions
            // instead.
            return _bllMail.DeleteListByUids(folderId, uids);
        }
        #endregion

        #region *******发送邮件*********

        /// <summary>
        /// Saves a composed message locally. A new mail (Id 0) is placed in the folder matching
        /// folderAttributeType and its body is added; an existing mail gets its body updated or, if
        /// it has none, added, and its row updated. MimeMessagePath is set to "true" in both cases.
        /// Returns true whenever it finishes without throwing.
        /// </summary>
        public bool AddMessageToDraftFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage message,FolderAttributeType folderAttributeType)
        {
            bool isMailBodyExsit = false;
            // The body lookup runs only for saved mails, since a mail with Id 0 cannot have a body
            // yet.
            if (mailInfo.Id != 0)
            {
                isMailBodyExsit = _bllMailBody.IsMailBodyExsit(mailInfo.Id);
            }
            mailInfo.MimeMessagePath = "true";
            // If no folder has that attribute, the mail keeps whatever MailFolderId it arrived
            // with.
            if (mailInfo.Id == 0)
            {
                var folder = _bllMailFolder.GetByFolderAttribute(mailInfo.MailAccount, folderAttributeType);
                if (folder != null)
                {
                    mailInfo.MailFolderId = folder.Id;
                }
                // The body is added only when Add succeeds, and it uses the Id left on mailInfo
                // after Add; these two writes are not in a transaction.
                if (_bllMail.Add(mailInfo))
                {
                    _bllMailBody.Add(new MailBodyInfo
                    {
                        MailAccount = mailInfo.MailAccount,
                        MailId = mailInfo.Id,
                        BodyContent = MimeMessageHelper.ToBytes(message)
                    });
                }
            }
            else
            {
                if (isMailBodyExsit)
                {
                    _bllMailBody.UpdateMailBody(mailInfo.Id, MimeMessageHelper.ToBytes(message));
                }
                else
                {
                    _bllMailBody.Add(new MailBodyInfo
                    {
                        MailAccount = mailInfo.MailAccount,
                        MailId = mailInfo.Id,
                        BodyContent = MimeMessageHelper.ToBytes(message)
                    });
                }
                // Updated after the body write so the row's MimeMessagePath marker matches the
                // stored body.
                _bllMail.Update(mailInfo);
            }
            return true;
        }

        /// <summary>
        /// Stores a successfully sent message as a new mail in the Sent folder together with its
        /// raw bytes in one transaction, then sends "MailAddOne". Returns false only when an
        /// exception reaches the catch, for example a missing Sent folder making sentFolder null.
        /// </summary>
        public bool AddMessageToSentFolder(MailInfo mailInfo, MimeMessage message)
        {
            try
            {
                var sentFolder = _bllMailFolder.GetByFolderAttribute(AccountModel.MailAccount, FolderAttributeType.Sent);
                if (_bllMailBody.Transaction(() =>
                {
                    mailInfo.MimeMessagePath = "true";
                    mailInfo.MailFolderId = sentFolder.Id;
                    // Resetting Uid and Id turns the passed object into a new row, so a draft
                    // being sent is copied rather than moved; the caller's object is changed in
                    // place.
                    mailInfo.Uid = "0";
                    mailInfo.Id = 0;
                    mailInfo.SendStatus = MailSendStatus.Successed;
                    // The body row reads mailInfo.Id after this Add, so it links to whatever id
                    // Add leaves on the object.
                    _bllMail.Add(mailInfo, true);
                    _bllMailBody.Add(new MailBodyInfo
                    {
                        MailAccount = mailInfo.MailAccount,
                        MailId = mailInfo.Id,
                        BodyContent = MimeMessageHelper.ToBytes(message)
                    }, true);
                }))
                {
                    // Sent only when the transaction reports success.
                    MessagingCenter.Send<object, MailInfo>(this, "MailAddOne", mailInfo);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Marks the mail as asking for a read receipt when the headers carry a
        /// Disposition-Notification-To address. The header text is decoded, then reduced to a
        /// single address; an empty value at either step leaves the mail unchanged. Errors are
        /// swallowed, so a malformed header only means no receipt is recorded and the pull carries
        /// on.
        /// </summary>
        private void SetReadReceipt(HeaderList headerList, MailInfo mailInfo)
        {
            try
            {
                var dispositionNotificationTo = MailHelper.GetEncodingText(headerList.GetHeader(HeaderId.DispositionNotificationTo));
                if (string.IsNullOrEmpty(dispositionNotificationTo))
                {
                    return;
                }
                // Both fields are set only after an address was extracted, so
                // HasDispositionNotificationTo is never true with an empty ReadReceiptAddress.
                dispositionNotificationTo = StringFormatHelper.GetEmailAddress(dispositionNotificationTo, true);
                if (string.IsNullOrEmpty(dispositionNotificationTo))
                {
                    return;
                }
                mailInfo.HasDispositionNotificationTo = true;
                mailInfo.ReadReceiptAddress = dispositionNotificationTo;
            }
            catch (Exception)
            {
            }
        }
    }
}
