/*
 * Implements IMailHelper for IMAP accounts by handing most work to one ImapHelper and running
 * three timer-driven loops on it: a one-shot refresh of the current folder's headers, a repeating
 * inbox check for new mail, and a body download. Each loop pairs a timer with its own
 * CustomImapClient, whose IsTimerRun flag, ResetEvent and TokenSource track whether the loop is
 * armed, busy or cancelled. StartTimer arms a loop. Each elapsed handler stops its timer, runs its
 * work through CatchMailException, and then either leaves the loop idle or arms it again. The
 * header loops start the body loop whenever the shared MailQueue holds items. Folder lists are
 * pulled on a background thread, guarded by the account's IsPullingFolder flag, and published
 * through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailKit;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Model.Helper;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using Xamarin.Forms;
using MailKit.Security;
using Rentetra.Helper.Mail;
using Rentetra.Dependencies;
using Rentetra.Comm;

namespace Rentetra.Helper
{
    public class MailImapHelper : IMailHelper
    {
        #region 字段
        /// <summary>
        /// Socket error codes compared with exInfo.SocketErrorCode cast to int in PullFolders.
        /// Not-connected and timed-out mark the pull for a retry, and host-not-found starts the
        /// wrong-password handling for accounts without OAuth.
        /// </summary>
        private const int SocketNotConnected = 10057;
        private const int SocketTimedOut = 10060;
        private const int SocketHostNotFound = 11001;
        /// <summary>
        /// Each timer is tied to one client of imapHelper: refresh to RefreshImapClient, pull-new
        /// to PullNewImapClient and down-body to DownBodyImapClient. The constructor wires their
        /// TimerElapsed events to the three handlers below.
        /// </summary>
        private IUserDefinedTimer _refreshTimer;
        private IUserDefinedTimer _pullNewTimer;
        private IUserDefinedTimer _downBodyTimer;
        /// <summary>
        /// Folder that the refresh and body loops work on. GetMail sets it, and the timer handlers,
        /// GetEarlyMail and CatchMailException read it.
        /// </summary>
        private MailFolderModel _currentFolderModel;
        /// <summary>
        /// Stored by GetMail. The refresh handler passes its negation as the last argument of
        /// GetMailHeaders.
        /// </summary>
        private bool isFirstLogin = false; // 默认不是第一次登录
        /// <summary>
        /// True while a GetEarlyMail background task runs. A new GetEarlyMail call that finds it
        /// true cancels that task and waits for it before starting another.
        /// </summary>
        private bool _isPullingEarlyMail = false;
        /// <summary>
        /// 当前拉取邮件的文件夹ID
        /// </summary>
        public int CurrentPullFolderId
        {
            // The value is held by imapHelper, not here. GetMail compares the requested folder's
            // Id with it after waiting on the refresh client and drops the request when they
            // differ.
            get
            {
                return imapHelper.CurrentPullFolderId;
            }

            set
            {
                imapHelper.CurrentPullFolderId = value;
            }
        }

        /// <summary>
        /// 拉取最新邮件的开关
        /// true可以拉取最新邮件
        /// </summary>
        public bool PullMailSwitch
        {
            // GetMail sets this to false when it opens the inbox. While it is false, the pull-new
            // handler re-arms its timer without contacting the server.
            get
            {
                return imapHelper.PullMailSwitch;
            }

            set
            {
                imapHelper.PullMailSwitch = value;
            }
        }
        /// <summary>
        /// 当前邮箱账号配置的邮件协议类型
        /// </summary>
        public MailProtocolType MailProtocolType
        {
            get
            {
                // Reads the server type of the receive server on imapHelper's account model, so
                // the account must already be set there.
                return imapHelper.AccountModel.ReceiveMailServer.ServerType;
            }
        }

        /// <summary>
        /// The single ImapHelper behind every operation. It holds the account model, the three
        /// CustomImapClient instances and the mail queue.
        /// </summary>
        private ImapHelper imapHelper;
        private MailFolderBLL _mailFolderBLL;
        #endregion 字段

        #region 构造
        public MailImapHelper()
        {
            // The ImapHelper receives the shared server, notification and network-status
            // instances. Each timer below is obtained through its own GetTimer call.
            imapHelper = new ImapHelper(MSMailServer.GetInstance(), Notifications.GetInstance(), NetworkStatus.GetInstance());
            _refreshTimer = UserDefinedTimer.GetTimer();
            _pullNewTimer = UserDefinedTimer.GetTimer();
            _downBodyTimer = UserDefinedTimer.GetTimer();
            _mailFolderBLL = BusinessFactory.GetInstance<MailFolderBLL>();
            // The queue's Count decides whether the body timer is started after a header pull.
            // GetMail replaces it with a fresh queue on every folder load.
            imapHelper.MailQueue = PriorityQueueHelper.GetPriorityQueue();
            _refreshTimer.TimerElapsed += new Action(RefreshTimer_TimerElapsed);
            _pullNewTimer.TimerElapsed += new Action(PullNewTimer_TimerElapsed);
            _downBodyTimer.TimerElapsed += new Action(DownBodyTimer_TimerElapsed);
        }
        #endregion 构造
        #region 获取文件夹列表
        /// <summary>
        /// Guards only the check-and-set of IsPullingFolder, so two concurrent GetMailFolder calls
        /// cannot both start a folder pull.
        /// </summary>
        public object _lockPullingFolder = new object();
        /// <summary>
        /// Being async void, callers cannot await it. Exceptions raised here, including after the
        /// await, reach the catch, which only dismisses the HUD.
        /// </summary>
        public async void GetMailFolder()
        {
            try
            {
                // When offline, the message is shown and IsPullingFolder is cleared before the
                // guard, so a later call can start a pull.
                NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                if (!CurrentApp.IsNetworkConnected)
                {
                    HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, true);
                    imapHelper.AccountModel.IsPullingFolder = false;
                    return;
                }
                lock (_lockPullingFolder)
                {
                    if (imapHelper.AccountModel.IsPullingFolder)
                    {
                        return;
                    }
                    imapHelper.AccountModel.IsPullingFolder = true;
                }
                List<MailFolderInfo> folderList = null;
                bool isRetry = false;
                // PullFolders runs on the thread pool. The lambda captures the local isRetry and
                // passes it by ref, so the retry decision is visible here after the await.
                await Task.Run(() =>
                {
                    folderList = PullFolders(ref isRetry);
                });
                // A socket retry, or an empty list (the pull failed: a pulled list always holds
                // the local outbox), is treated as incomplete and pulled again. IsPullingFolder
                // stays true until TryAgainPullFolders clears it.
                if (isRetry || folderList.Count == 0)
                {
                    TryAgainPullFolders();
                    return;
                }
                // Subscribers of "GetFolder" receive the finished list. IsPullingFolder is cleared
                // only after the send.
                MessagingCenter.Send<object, List<MailFolderInfo>>(this, "GetFolder", folderList);
                imapHelper.AccountModel.IsPullingFolder = false;
            }
            catch (Exception)
            {
                HUD.Instance.Dismiss(false);
            }
        }

        /// <summary>
        /// Runs imapHelper.GetMailFolder through the platform ICustomSocketException service. That
        /// service fills mailFolderList by ref and returns socket error info, or null when no
        /// socket error occurred. For example, error 10060 sets isRetry, and GetMailFolder then
        /// calls TryAgainPullFolders. A list that is never filled comes back empty, which the
        /// caller also treats as a failed pull.
        /// </summary>
        public List<MailFolderInfo> PullFolders(ref bool isRetry)
        {
            List<MailFolderInfo> mailFolderList = null;
            var exInfo = DependencyService.Get<Branenor.Portable.Dependencies.ICustomSocketException>().GetException(imapHelper.GetMailFolder, ref mailFolderList);
            if (exInfo != null)
            {
                if ((int)exInfo.SocketErrorCode == SocketNotConnected || (int)exInfo.SocketErrorCode == SocketTimedOut)
                {
                    isRetry = true;
                }
                else if ((int)exInfo.SocketErrorCode == SocketHostNotFound && imapHelper.AccountModel.OAServerType == OAuthServerType.None)
                {
                    imapHelper.AccountModel.IsPullingFolder = false;
                    NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                    if (CurrentApp.IsNetworkConnected)
                    {
                        ErrorPasswordHelper.ErrorPasswordHandele(imapHelper.AccountModel);
                    }
                }
            }
            return mailFolderList ?? new List<MailFolderInfo>();
        }

        /// <summary>
        /// Stored folders for the account are deleted and the pull starts again through
        /// GetMailFolder. IsPullingFolder is cleared first so that GetMailFolder's guard lets the
        /// new pull through. Because GetMailFolder is async void, this method returns without
        /// waiting for the new pull.
        /// </summary>
        public void TryAgainPullFolders()
        {
            NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
            if (!CurrentApp.IsNetworkConnected)
            {
                imapHelper.AccountModel.IsPullingFolder = false;
                return;
            }
            // Nothing is retried while the account forbids pulling or is being deleted.
            if (imapHelper.AccountModel.IsAllowPull && !imapHelper.AccountModel.IsDeleting)
            {
                _mailFolderBLL.DeleteAllByMailAccount(imapHelper.AccountModel.MailAccount, false);
                imapHelper.AccountModel.IsPullingFolder = false;
                GetMailFolder();
            }
        }
        #endregion 获取文件夹列表
        #region 拉取更早的邮件
        /// <summary>
        /// 拉取当前文件夹更早的邮件
        /// </summary>
        /// <param name="mailFolderModel">文件夹</param>
        public void GetEarlyMail(MailFolderModel mailFolderModel)
        {
            // Cancels the running early-mail pull, then blocks the calling thread until that
            // task's finally block sets ResetEvent. After that it installs a new token source so
            // the next pull does not start already cancelled.
            if (_isPullingEarlyMail)
            {
                imapHelper.PullEarlyImapClient.TokenSource.Cancel(true);
                if (imapHelper.PullEarlyImapClient.ResetEvent.WaitOne())
                {
                    imapHelper.PullEarlyImapClient.TokenSource = new CancellationTokenSource();
                }
            }
            Task.Run(() =>
            {
                _isPullingEarlyMail = true;
                try
                {
                    // Only Android refreshes the network state here. Other platforms read
                    // CurrentApp.IsNetworkConnected as it already stands.
                    if (Device.OS == TargetPlatform.Android)
                    {
                        NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                    }
                    if (CurrentApp.IsNetworkConnected)
                    {
                        // Headers are pulled for _currentFolderModel, the folder last set by
                        // GetMail. The mailFolderModel argument is only used in the finally block.
                        imapHelper.GetEarlyMailHeaders(imapHelper.PullEarlyImapClient, _currentFolderModel);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The finally block always runs, so ResetEvent is set even after a swallowed
                    // exception and the WaitOne in the next GetEarlyMail call returns. Both the
                    // helper's flag and the folder's IsPullingEarlyMail flag are cleared.
                    imapHelper.PullEarlyImapClient.ResetEvent.Set();
                    _isPullingEarlyMail = false;
                    mailFolderModel.IsPullingEarlyMail = false;
                }
            });
        }
        #endregion 拉取更早的邮件
        #region 拉取当前文件夹的邮件头
        /// <summary>
        /// 拉取当前文件夹的邮件
        /// </summary>
        /// <param name="isFirstLogin">是否第一次登陆</param>

        public void GetMail(MailFolderModel folderMolder, bool isFirstLogin = false)
        {
            // ChangeFolder runs first, inside imapHelper. WaitOne then blocks until the running
            // refresh releases RefreshImapClient: ClientReset or the handler's early returns set
            // the event. If another folder became current while this call waited, the event is set
            // again so it is not left consumed, and the stale request is dropped.
            ChangeFolder();
            if (imapHelper.RefreshImapClient.ResetEvent.WaitOne())
            {
                if (folderMolder.Id != CurrentPullFolderId)
                {
                    imapHelper.RefreshImapClient.ResetEvent.Set();
                    return;
                }
                if (folderMolder.FolderAttribute == FolderAttributeType.Inbox)
                {
                    // Opening the inbox pauses the new-mail loop, because the refresh loop is
                    // already pulling that folder.
                    PullMailSwitch = false;
                }
                // A fresh queue and fresh token sources for the refresh and body clients keep
                // earlier cancellations and queued bodies from reaching the new folder.
                imapHelper.MailQueue = PriorityQueueHelper.GetPriorityQueue();
                imapHelper.RefreshImapClient.TokenSource = new CancellationTokenSource();
                imapHelper.DownBodyImapClient.TokenSource = new CancellationTokenSource();
                imapHelper.RefreshImapClient.IsFolderChange = false;
                this.isFirstLogin = isFirstLogin;
                _currentFolderModel = folderMolder;
                // Arms the refresh timer only if RefreshImapClient is not already marked as
                // running.
                StartTimer(imapHelper.RefreshImapClient, _refreshTimer);
            }
        }

        /// <summary>
        /// Stopping the timer first makes the refresh run once for each StartTimer. The early
        /// returns clear IsTimerRun and set ResetEvent themselves. The main path leaves this to
        /// ClientReset inside CatchMailException, and GetMail's WaitOne depends on that.
        /// </summary>
        private void RefreshTimer_TimerElapsed()
        {
            try
            {
                _refreshTimer.StopTimer();
                if (!imapHelper.AccountModel.IsAllowPull)
                {
                    imapHelper.RefreshImapClient.IsTimerRun = false;
                    imapHelper.RefreshImapClient.ResetEvent.Set();
                    // "HideRefreshHeader" carries the folder Id so the UI can close the
                    // pull-to-refresh header for that folder. iOS also gets "ChangePageBusy".
                    MessagingCenter.Send<object, int>(this, "HideRefreshHeader", _currentFolderModel.Id);
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        MessagingCenter.Send<object>(this, "ChangePageBusy");
                    }
                    return;
                }
                if (Device.RuntimePlatform == Device.Android)
                {
                    NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                }
                if (!CurrentApp.IsNetworkConnected)
                {
                    imapHelper.RefreshImapClient.IsTimerRun = false;
                    imapHelper.RefreshImapClient.ResetEvent.Set();
                    MessagingCenter.Send<object, int>(this, "HideRefreshHeader", _currentFolderModel.Id);
                    // CheckLanguageChangeOrNot is called before the localized network message is
                    // shown.
                    DependencyService.Get<ILocalize>().CheckLanguageChangeOrNot();
                    HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, true);
                    return;
                }
                // The newest headers are fetched first, so the refresh header can be hidden before
                // the slower GetMailHeaders pass. After success, CatchMailException does not
                // re-arm this timer, so the refresh stays one-shot per GetMail.
                CatchMailException(() =>
                {
                    imapHelper.GetLatestMailHeaders(imapHelper.RefreshImapClient, _currentFolderModel, TimerType.RefreshTimer);
                    MessagingCenter.Send<object, int>(this, "HideRefreshHeader", _currentFolderModel.Id);
                    imapHelper.GetMailHeaders(imapHelper.RefreshImapClient, _currentFolderModel, TimerType.RefreshTimer, !isFirstLogin);
                }, _refreshTimer, imapHelper.RefreshImapClient, TimerType.RefreshTimer);
                // Body download starts only when the header pulls queued messages. StartTimer
                // ignores the call if the body loop is already armed.
                if (imapHelper.MailQueue.Count > 0)
                {
                    StartTimer(imapHelper.DownBodyImapClient, _downBodyTimer);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion 拉取当前文件夹的邮件头
        #region 拉取收件箱新邮件
        /// <summary>
        /// 启动自动拉取最新邮件定时器
        /// </summary>
        public void GetNewMailForTimer()
        {
            // Waits until PullNewImapClient's ResetEvent is set, then arms the loop. Once armed,
            // the handler keeps re-arming itself.
            if (imapHelper.PullNewImapClient.ResetEvent.WaitOne())
            {
                StartTimer(imapHelper.PullNewImapClient, _pullNewTimer);
            }
        }

        /// <summary>
        /// Each tick stops the timer. A tick that finds pulling forbidden leaves the loop idle and
        /// sets ResetEvent, so GetNewMailForTimer can arm it again later.
        /// </summary>
        private void PullNewTimer_TimerElapsed()
        {
            try
            {
                _pullNewTimer.StopTimer();
                if (!imapHelper.AccountModel.IsAllowPull)
                {
                    imapHelper.PullNewImapClient.IsTimerRun = false;
                    imapHelper.PullNewImapClient.ResetEvent.Set();
                    return;
                }
                if (Device.OS == TargetPlatform.Android)
                {
                    NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                }
                // While the switch is off or the device is offline, the tick does no work. It
                // clears IsTimerRun so that StartTimer will re-arm it.
                if (!PullMailSwitch || !CurrentApp.IsNetworkConnected)
                {
                    imapHelper.PullNewImapClient.IsTimerRun = false;
                    StartTimer(imapHelper.PullNewImapClient, _pullNewTimer);
                    return;
                }
                // The inbox is looked up from storage on each tick, so a newly pulled folder list
                // is picked up. If there is no inbox record, nothing is fetched.
                var mailFolder = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute(imapHelper.AccountModel.MailAccount, FolderAttributeType.Inbox);
                if (mailFolder != null)
                {
                    var folderModel = new MailFolderModel(mailFolder);
                    CatchMailException(() =>
                    {
                        // Through CatchMailException, this loop is re-armed after success,
                        // cancellation or an Other failure. It stays idle only after a credential
                        // failure on an account without OAuth.
                        imapHelper.GetLatestMailHeaders(imapHelper.PullNewImapClient, folderModel, TimerType.PullNewMailTimer);
                    }, _pullNewTimer, imapHelper.PullNewImapClient, TimerType.PullNewMailTimer);
                }
                if (imapHelper.MailQueue.Count > 0)
                {
                    StartTimer(imapHelper.DownBodyImapClient, _downBodyTimer);
                }
            }
            catch (Exception)
            {
                // Any exception raised outside CatchMailException also re-arms the loop, so the
                // periodic check keeps running.
                imapHelper.PullNewImapClient.IsTimerRun = false;
                StartTimer(imapHelper.PullNewImapClient, _pullNewTimer);
            }
        }
        #endregion 拉取收件箱新邮件
        #region 拉取Body
        /// <summary>
        /// The header loops start this timer when MailQueue has items. After success or
        /// cancellation it is not re-armed here, only after an Other failure.
        /// </summary>
        private void DownBodyTimer_TimerElapsed()
        {
            try
            {
                _downBodyTimer.StopTimer();
                if (!imapHelper.AccountModel.IsAllowPull)
                {
                    // Pulling forbidden: the body loop is marked idle. Unlike the other handlers,
                    // ResetEvent is not set on this path.
                    imapHelper.DownBodyImapClient.IsTimerRun = false;
                    return;
                }
                if (Device.OS == TargetPlatform.Android)
                {
                    NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                }
                if (!CurrentApp.IsNetworkConnected)
                {
                    // ClientReset marks the body client idle, so a later header pull can start
                    // this timer again.
                    ClientReset(imapHelper.DownBodyImapClient);
                    DependencyService.Get<ILocalize>().CheckLanguageChangeOrNot();
                    HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, true);
                    return;
                }
                CatchMailException(() =>
                {
                    GetMailBody(_currentFolderModel);
                }, _downBodyTimer, imapHelper.DownBodyImapClient, TimerType.DownBodyTimer);
            }
            catch (Exception)
            {
            }
        }

        private void GetMailBody(MailFolderModel folderModel)
        {
            // Only the current folder's FullName is passed. DownloadMimeMessage works from
            // imapHelper's own state.
            imapHelper.DownloadMimeMessage(folderModel.FullName);
        }
        #endregion 拉取Body
        #region 链接服务器帮助方法
        /// <summary>
        /// 捕获邮件异常
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="customImapClient"></param>
        /// <param name="timerType"></param>
        /// <param name="action"></param>
        private void CatchMailException(Action action, IUserDefinedTimer timer, CustomImapClient customImapClient, TimerType timerType)
        {
            // Turns the outcome of action into a LoginStatus. Cancellation sets isCancel. An
            // AuthenticationException with the message "Authentication failed." sets
            // ErrorUserNameOrPassword, and any other AuthenticationException leaves Initialized.
            // Other exceptions give ErrorUserNameOrPassword when their message is "HostNotFound",
            // and Other in every remaining case.
            bool isCancel = false; //是否手动取消
            LoginStatus loginStatus = LoginStatus.Initialized;
            try
            {
                if (action != null)
                {
                    action();
                }
            }
            catch (OperationCanceledException)
            {
                isCancel = true;
            }
            catch (MailKit.Security.AuthenticationException aex)
            {
                if (aex.Message == "Authentication failed.")
                {
                    loginStatus = LoginStatus.ErrorUserNameOrPassword;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message == "HostNotFound")
                {
                    loginStatus = LoginStatus.ErrorUserNameOrPassword;
                }
                else
                {
                    loginStatus = LoginStatus.Other;
                }
            }
            finally
            {
                try
                {
                    // The client is disconnected after every run, success included. Disconnect
                    // errors are ignored so the reset below always happens.
                    customImapClient.Disconnect(true);
                }
                catch (Exception)
                {
                }
                try
                {
                    // The refresh header is hidden here only after success or a credential
                    // failure. After an Other failure the refresh is re-armed instead.
                    if (timerType == TimerType.RefreshTimer && !isCancel && loginStatus != LoginStatus.Other)
                    {
                        MessagingCenter.Send<object, int>(this, "HideRefreshHeader", _currentFolderModel.Id);
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            MessagingCenter.Send<object>(this, "ChangePageBusy");
                        }
                    }
                }
                catch
                {}
                // ClientReset must come before StartTimer, because StartTimer only arms a loop
                // whose IsTimerRun is false. Setting ResetEvent here also releases a GetMail call
                // that is waiting.
                ClientReset(customImapClient);
                if (loginStatus == LoginStatus.ErrorPop3Form)
                {
                    HUD.Instance.Show(AppResource.连接邮箱服务器失败, true);
                }
                else if (loginStatus == LoginStatus.ErrorUserNameOrPassword && imapHelper.AccountModel.OAServerType == OAuthServerType.None)
                {
                    NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
                    if (CurrentApp.IsNetworkConnected)
                    {
                        ErrorPasswordHelper.ErrorPasswordHandele(imapHelper.AccountModel);
                    }
                }
                else if (loginStatus == LoginStatus.Other)
                {
                    // For example, a refresh that fails with a non-credential exception gets
                    // Other, so the refresh timer is armed again and the pull retries.
                    StartTimer(customImapClient, timer);
                }
                else if (timerType == TimerType.PullNewMailTimer)
                {
                    // The new-mail loop reaches this branch after success, cancellation, or a
                    // credential failure on an OAuth account, and is re-armed so the periodic
                    // check continues.
                    StartTimer(customImapClient, timer);
                }
            }
        }

        /// <summary>
        /// Returns the client to idle. It clears IsTimerRun, sets ResetEvent for waiters, clears
        /// IsFolderChange, and installs a fresh token source so the next run does not start
        /// cancelled.
        /// </summary>
        private void ClientReset(CustomImapClient customImapClient)
        {
            customImapClient.IsTimerRun = false;
            customImapClient.ResetEvent.Set();
            customImapClient.IsFolderChange = false;
            customImapClient.TokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Double-checked under ObjLock, so concurrent callers start the timer once. IsTimerRun
        /// then stays true until a handler path clears it.
        /// </summary>
        private void StartTimer(CustomImapClient customImapClient, IUserDefinedTimer timer)
        {
            if (!customImapClient.IsTimerRun)
            {
                lock (customImapClient.ObjLock)
                {
                    if (!customImapClient.IsTimerRun)
                    {
                        customImapClient.IsTimerRun = true;
                        timer.StartTimer();
                    }
                }
            }
        }
        #endregion 链接服务器帮助方法
        #region 添加信息到指定文件夹
        /// <summary>
        /// 添加信息到指定文件夹
        /// </summary>
        /// <param name="CurrentSender">发件账号</param>
        /// <param name="message">邮件信息</param>
        /// <param name="mailInfo">邮件</param>
        /// <param name="folderAttributeType">文件夹类型</param>
        /// <returns>添加成功为true</returns>
        public bool AppendMessageToDraftOrOutBoxFolder(MailAccountModel CurrentSender, MimeMessage message, MailInfo mailInfo, FolderAttributeType folderAttributeType)
        {
            // Passes mailInfo ahead of message, in ImapHelper's parameter order, and returns its
            // result unchanged.
            return imapHelper.AppendMessageToDraftOrOutBoxFolder(CurrentSender, mailInfo, message, folderAttributeType);
        }

        /// <summary>
        /// 将发送的邮件添加到已发送文件夹中
        /// </summary>
        /// <param name="CurrentSender">发件人</param>
        /// <param name="mailInfo">邮件信息</param>
        /// <param name="mimeMessage">原始MIME信息</param>
        public void AppendMessageToSentFolder(MailAccountModel CurrentSender, MailInfo mailInfo, MimeMessage mimeMessage)
        {
            imapHelper.AppendMessageToSentFolder(CurrentSender, mailInfo, mimeMessage);
        }
        #endregion 添加信息到指定文件夹

        #region ChangeFolder
        public void ChangeFolder()
        {
            // GetMail calls this before waiting on the refresh client.
            imapHelper.ChangeFolder();
        }
        #endregion ChangeFolder

        #region 退出登录
        /// <summary>
        /// Cancels all three clients on background tasks and returns without waiting for them.
        /// </summary>
        public void Disconnect()
        {
            DisConnectAccount(imapHelper.RefreshImapClient);
            DisConnectAccount(imapHelper.PullNewImapClient);
            DisConnectAccount(imapHelper.DownBodyImapClient);
        }
        private void DisConnectAccount(CustomImapClient customImapClient)
        {
            Task.Run(() =>
            {
                try
                {
                    // IsFolderChange is true only while the token is cancelled. The finally block
                    // sets ResetEvent, clears the flag and installs a new token source, so later
                    // runs on the client are not cancelled.
                    customImapClient.IsFolderChange = true;
                    customImapClient.TokenSource.Cancel(true);
                }
                catch (Exception)
                {
                }
                finally
                {
                    customImapClient.ResetEvent.Set();
                    customImapClient.IsFolderChange = false;
                    customImapClient.TokenSource = new CancellationTokenSource();
                }
            });
        }

        #endregion 退出登录
        #region 下载回执
        /// <summary>
        /// 下载回执
        /// </summary>
        /// <param name="mailInfo"></param>
        public void DownloadMessage(MailDetailModel mailInfo, ITransferProgress transferProgress, Action downloadSuccessed, Action downloadFailed)
        {
            imapHelper.DownloadMimeMessage(mailInfo, transferProgress, downloadSuccessed,downloadFailed);
        }
        #endregion 下载回执
        /// <summary>
        /// 登录前初始化服务器配置
        /// </summary>
        /// <param name="accouttInfo"></param>
        public void InitServerConfiguration(MailAccountModel accouttInfo)
        {
            // The interval is updated after the configuration, because UpdateNewMailTimerInterval
            // reads PullFrequency from imapHelper's account model.
            imapHelper.InitServerConfiguration(accouttInfo);
            UpdateNewMailTimerInterval();
        }
        /// <summary>
        /// 检索验证码
        /// </summary>
        /// <param name="mailAccount">账号</param>
        /// <param name="Request">请求证书</param>
        /// <param name="messageId">邮件ID</param>
        /// <param name="penCode">验证码</param>
        /// <returns>0:搜索中 ; 1:邮件验证码已获取 ; 2 : 邮件请求的证书已存在; 4: 其他错误 ; 5.邮件无回执 ; 6:已下载过 -1:未匹配</returns>
        public string MatchVerificationCode(string mailAccount, CertificateAppRequest Request, out string messageId, out string penCode)
        {
           return  imapHelper.MatchVerificationCode(mailAccount, Request, out messageId, out penCode);
        }

        public void MoveMailList(string folderFullName, string moveToFoderFullName, int folderId, int moveToFolderId, List<MailListModel> mails)
        {
            // Items are moved by the Uid of each list entry, in list order.
            List<string> uidList = mails.Select(a => a.Uid).ToList();
            imapHelper.MoveMails(folderFullName, moveToFoderFullName,folderId,moveToFolderId, uidList);
        }

        public void FlaggedMailList(int folderId, MessageFlags MessageFlags, string account, bool isRemoveFlag, bool silent, List<string> uidList, List<MailListModel> mails)
        {
            // The folder is loaded by Id. For an unknown Id nothing is flagged. uidList, not
            // mails, supplies the messages to flag.
            MailFolderInfo currentFolder = BusinessFactory.GetInstance<MailFolderBLL>().Get(folderId);
            if (currentFolder != null)
            {
                imapHelper.FlagMails(currentFolder, uidList, MessageFlags, isRemoveFlag, silent);
            }
        }
        /// <summary>
        /// 更新检测新邮件定时器时间间隔
        /// </summary>
        public void UpdateNewMailTimerInterval()
        {
            // Sets the new-mail timer interval to the account's PullFrequency.
            _pullNewTimer.Interval = imapHelper.AccountModel.PullFrequency;
        }
        /// <summary>
        /// 账号登录认证
        /// </summary>
        /// <returns></returns>
        public bool ValidateAccount(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            // Delegates to imapHelper.ValidateAccount. statusLogin is passed by ref so the caller
            // receives the login status it sets.
            return imapHelper.ValidateAccount(accoutInfo, cancellationTokenSource, ref statusLogin, isFromLogin);
        }
        /// <summary>
        /// 发件账号SMTP验证
        /// </summary>
        /// <returns></returns>
        public bool ValidateSmtp(MailAccountModel accoutInfo, CancellationTokenSource cancellationTokenSource, ref LoginStatus statusLogin, bool isFromLogin = false)
        {
            return imapHelper.ValidateSmtp(accoutInfo, cancellationTokenSource, ref statusLogin, isFromLogin);
        }
       public Dictionary<string, string> GetContacts(string mailAccount, Dictionary<string, string> allReceiverDict, ref List<string> groupList)
        {
            // Returns allReceiverDict unchanged and leaves groupList untouched.
            return allReceiverDict;
        }
        public Dictionary<string, string> ExpandExchangeDL(string mailAccount, string email)
        {
            // Throws NotSupportedException.
            throw new NotSupportedException();
        }
        public bool SendEmail(MimeMessage message)
        {
            // Throws NotSupportedException.
            throw new NotSupportedException();
        }
        public bool VerifyLoginByGetFolder(ref string userName, MailAccountModel accoutModel, ref byte[] serverCertBytes)
        {
            // Throws NotSupportedException.
            throw new NotSupportedException();
        }
        public MailFolderInfo CreateMailFolder(MailFolderModel parentFolderModel, string mailAccount, string folderName, FolderAttributeType folderAttributeType)
        {
           return imapHelper.CreateMailFolder(parentFolderModel,mailAccount, folderName,folderAttributeType);
        }

        public bool SimulatedLogin(string simulatedIp, MailAccountModel accoutModel, ref string logMsg)
        {
            // Throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the account through RefreshImapClient's token source. It then lists the
        /// top-level folders of the first personal namespace, opens each one read-write, and
        /// returns true at the first folder with a message delivered after the fixed cutoff date. A
        /// failed validation returns false with an empty errMsg. Any exception, including one from
        /// an empty namespace list, returns false with the message and stack trace in errMsg.
        /// </summary>
        public bool IsExistEmail(MailAccountModel accountModel, out string errMsg)
        {
            errMsg = "";
            bool result = false;
            try
            {
                 LoginStatus loginStatus = LoginStatus.Initialized;
                if (!ValidateAccount(accountModel,imapHelper.RefreshImapClient.TokenSource, ref loginStatus))
                {
                    return false;
                }
                //获取邮箱的顶级目录
                var folders = imapHelper.RefreshImapClient.Client.GetFolders(imapHelper.RefreshImapClient.Client.PersonalNamespaces[0]);
                if (folders == null)
                {
                    return result;
                }
                var query = MailKit.Search.SearchQuery.DeliveredAfter(new DateTime(2000, 1, 1));
                foreach (var folder in folders)
                {
                    // Opening goes through the wrapper with the client's token, so a Disconnect
                    // that cancels this client aborts the search.
                    imapHelper.RefreshImapClient.Open(folder, FolderAccess.ReadWrite,imapHelper.RefreshImapClient.TokenSource.Token);
                    if (folder.IsOpen)
                    {
                        var items = imapHelper.RefreshImapClient.Search(folder, query, imapHelper.RefreshImapClient.TokenSource.Token).ToList();
                        if (items != null && items.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message + ex.StackTrace;
            }
            return result;
            
        }
    }
}
