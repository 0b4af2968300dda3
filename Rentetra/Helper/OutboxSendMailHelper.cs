/*
 * Sends queued Outbox mail in the background on a repeating timer, and clears each mail from local
 * storage once it has been sent or found to have no body. A single shared timer fires
 * SendMailForOnceFailed. That method stops the timer and hands the work to
 * MailSendInBackgroundTask.SendMail, then restarts the timer in its finally block. The work walks
 * every mail account, finds its Outbox folder, loads that account's certificates into a fresh
 * S/MIME context and sends each queued mail through MailSendHelper.Send. The outcome is reported
 * to the UI either through NotificationPage (on success) or through MailSendHelper's send-status
 * notifications. The lock object and the running flag keep StartTimer from starting the timer
 * twice.
 */
using Rentetra.Dependencies;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using System;
using System.IO;
using System.Linq;
using MimeKit.Cryptography;
using Branenor.Portable.Model;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common;
using Branenor.Portable.ViewModel;

namespace Rentetra.Helper
{
    public class OutboxSendMailHelper
    {
        /// <summary>
        /// Each business object is created once, when the type is first used, and is shared by
        /// every timer run.
        /// </summary>
        private static readonly MailFolderBLL BllMailFolder = BusinessFactory.CreateInstance<MailFolderBLL>();

        private static readonly MailBLL BllMail = BusinessFactory.CreateInstance<MailBLL>();
        private static readonly MailBodyBLL BllMailBody = BusinessFactory.CreateInstance<MailBodyBLL>();
        private static readonly LogBLL BllLog = BusinessFactory.CreateInstance<LogBLL>();
        private static readonly CertificateBLL BllCertificate = BusinessFactory.GetInstance<CertificateBLL>();

        private static IUserDefinedTimer _timer;

        /// <summary>
        /// Lazily creates the shared timer with double-checked locking, so concurrent first callers
        /// still get one timer and one event subscription.
        /// </summary>
        private static IUserDefinedTimer Instance
        {
            get
            {
                if (_timer == null)
                {
                    lock (_locakObj)
                    {
                        if (_timer == null)
                        {
                            _timer = UserDefinedTimer.GetTimer();
                            // This 5 second value is only a default, because StartTimer sets 30
                            // seconds before every start.
                            _timer.Interval = 5*1000;
                            // The handler is attached only on the one pass that creates the timer,
                            // so each tick calls SendMailForOnceFailed once.
                            _timer.TimerElapsed += SendMailForOnceFailed;
                        }
                    }
                }
                return _timer;
            }
        }

        public static void StartTimer()
        {
            // Instance takes the same lock inside this block, which works because a .NET monitor
            // can be re-entered by the thread that already holds it.
            lock (_locakObj)
            {
                // A second call while the flag is set returns without touching the timer, so the
                // timer is never started twice.
                if (_isRuningTimmer)
                {
                    return;
                }
                Instance.Interval = 30*1000;
                _isRuningTimmer = true;
                Instance.StartTimer();
            }
        }

        /// <summary>
        /// The running flag is left unchanged here; the finally block of SendMailForOnceFailed
        /// clears it before it calls StartTimer.
        /// </summary>
        private static void StopTimer()
        {
            lock (_locakObj)
            {
                Instance.StopTimer();
            }
        }

        private static readonly object _locakObj = new object();
        /// <summary>
        /// Set by StartTimer and cleared only in the finally block of SendMailForOnceFailed.
        /// </summary>
        private static bool _isRuningTimmer = false;

        #region 发送失败 发送邮件

        /// <summary>
        /// Timer handler: it stops the timer so ticks cannot overlap, runs one send pass, and
        /// re-arms a 30 second timer whatever the outcome.
        /// </summary>
        public static void SendMailForOnceFailed()
        {
            try 
            {
                StopTimer();
                MailSendInBackgroundTask.SendMail(() =>
                {
                    var accountModels = Comm.CurrentApp.MailAccountModelCollection;
                    if (accountModels != null && accountModels.Count>0)
                    {
                        // All Outbox folders are loaded once per pass and then matched to accounts
                        // in memory.
                        var mailFolders = BllMailFolder.GetAllFoldersByFolderAttribute(FolderAttributeType.Outbox);

                        if (mailFolders == null || mailFolders.Count <= 0)
                        {
                            return;
                        }

                        // With no network, each Outbox folder is told NoNetwork and the whole pass
                        // ends without reading any mail.
                        if (!NetworkStatus.GetInstance().HasNetwork())
                        {
                            foreach (var mailFolder in mailFolders)
                            {
                                MailSendHelper.NotificationSendStatusToNetWork(mailFolder.Id, MailSendStatus.NoNetwork);
                            }
                            return;
                        }

                        foreach (var accountModel in accountModels)
                        {
                            try
                            {
                                // An account without its own Outbox folder is skipped.
                                var mailFolder = mailFolders.FirstOrDefault(t => t.MailAccount == accountModel.MailAccount && t.FolderAttribute == FolderAttributeType.Outbox);

                                if (mailFolder==null)
                                {
                                    continue;
                                }


                                // This return ends the pass for every remaining account, unlike
                                // the continue statements that only skip the current one.
                                if (!NetworkStatus.GetInstance().HasNetwork())
                                {
                                    MailSendHelper.NotificationSendStatusToNetWork(mailFolder.Id, MailSendStatus.NoNetwork);
                                    return;
                                }

                                var mailInfolist = BllMail.GetListByFolderIdNew(mailFolder.Id);
                                if (mailInfolist == null || mailInfolist.Count <= 0)
                                {
                                    continue;
                                }

                                //使用最新的证书
                                var secureMimeContext = new CustomTemporarySecureMimeContext();
                                CryptographyContext.Register(typeof(CustomTemporarySecureMimeContext));
                                var certs = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.CertificateBLL>().GetAllByMailAccount(accountModel.MailAccount);
                                if (certs != null && certs.Count > 0)
                                {
                                    foreach (var certificateInfo in certs)
                                    {
                                        CertHelper.HandleCertPfxRaw(certificateInfo);
                                        secureMimeContext.Import(new MemoryStream(certificateInfo.PfxRaw), certificateInfo.SubjectName);
                                    }
                                }

                                foreach (var mailInfo in mailInfolist)
                                {
                                    try
                                    {
                                        if (!NetworkStatus.GetInstance().HasNetwork())
                                        {
                                            MailSendHelper.NotificationSendStatusToNetWork(mailFolder.Id, MailSendStatus.NoNetwork);
                                            break;
                                        }

                                        // The mail that is currently open in the app is left in
                                        // the Outbox for a later pass.
                                        if (mailInfo.Id== Comm.CurrentApp.CurrentOpenMialInfoId)
                                        {
                                            continue;
                                        }

                                        var mailBody = BllMailBody.GetByMailId(mailInfo.Id);
                                        // A mail whose body record or body content is missing is
                                        // removed through NotificationPage without being sent; no
                                        // message is passed, so nothing is appended to Sent.
                                        if (mailBody?.BodyContent == null)
                                        {
                                            NotificationPage(accountModel, mailInfo);
                                            continue;
                                        }

                                        var sendStatus = SmtpSendStatus.Success;
                                        MimeKit.MimeMessage message = new MimeKit.MimeMessage();

                                        // Success needs both a true return and a Success status.
                                        // Any other status is CertExpired, which gets its own
                                        // notice, or else a generic failure.
                                        if (MailSendHelper.Send(accountModel, mailInfo, mailBody, secureMimeContext, ref sendStatus, ref message) && sendStatus == SmtpSendStatus.Success)
                                        {
                                            NotificationPage(accountModel, mailInfo, message);
                                            SyncUsedCount.SaveCount(mailInfo);
                                        }
                                        else if (sendStatus ==SmtpSendStatus.CertExpired)
                                        {
                                            MailSendHelper.NotificationSendStatusForPage(mailInfo, MailSendStatus.CertExpired);
                                        }
                                        else
                                        {
                                            MailSendHelper.NotificationSendStatusForPage(mailInfo,MailSendStatus.Failed);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception on one mail marks only that mail Failed,
                                        // and the loop continues with the next mail.
                                        MailSendHelper.NotificationSendStatusForPage(mailInfo, MailSendStatus.Failed);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                 
            }
            finally 
            {
                // The flag is cleared first because StartTimer returns at once while it is still
                // set.
                _isRuningTimmer = false;
                StartTimer();
            }
        }

        /// <summary>
        /// Removes a mail from local storage after it is handled. If a sent message is given, it is
        /// also appended to the account's Sent folder.
        /// </summary>
        private static void NotificationPage(MailAccountModel mailAccountModel, MailInfo mailInfo,MimeKit.MimeMessage  message=null)
        {
            BllMail.Delete(mailInfo.Id);
            BllMailBody.Delete(mailInfo.Id);
            // Listeners get the deleted mail id so they can drop it from their lists.
            MessagingCenter.Send<object, int>(new object(), "MailDeleteOne", mailInfo.Id);
            if (message != null)
            {
                try
                {
                    // Exceptions from the append are swallowed, so the local deletion stands and
                    // the count-change message below is still sent.
                    Comm.CurrentApp.MailHelperDic[mailAccountModel.MailAccount].AppendMessageToSentFolder(mailAccountModel, mailInfo, message);
                }
                catch (Exception ex)
                {

                }
            }
            // Sent in every case, carrying the account name so the folder counts for that account
            // can be refreshed.
            MessagingCenter.Send<object, String>(new object(), "FolderMailCountChange", mailAccountModel.MailAccount);
        }
        #endregion
    }
}
