/*
 * Static helpers for account housekeeping, most of them run as fire-and-forget background tasks:
 * they purge stored mail older than a date, parse an account's saved certificates, set the
 * app-icon badge when the app sleeps, and on resume re-init domain IP data and try to start two
 * held tasks. Exceptions inside the background work are swallowed, so callers get neither an error
 * nor a result. Certificate init reports that it has finished only through
 * CurrentApp.IsCertInitCompleted and a MessagingCenter message. The state shared with other code
 * is the CurrentApp flags and the two static tasks.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Branenor.Portable.Common;
using System;
using System.Collections.Generic;
using MimeKit;
using Branenor.Portable.Helper;
using System.Threading.Tasks;
using Branenor.Portable.MSModel;
using Branenor.Portable.PKI;
using Rentetra.Comm;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class MSMailHelper : MailHelper
    {
        #region 字段
        /// <summary>
        /// Held statically so OnResume can act on them across calls.
        /// </summary>
        private static Task _taskCheck;
        private static Task _taskSyncCert;
        #endregion 字段
        #region 清除邮件
        /// <summary>
        /// 删除对应账户 指定时间 之前的邮件
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="date"></param>
        public static void RemoveMailListBeforeDate(string mailAccount, DateTime date)
        {
            // The method returns at once, and deletion runs on a thread-pool task, so the caller
            // cannot tell when it ends. An exception partway through stops the loop, so the mails
            // after the failing one stay stored.
            Task.Run(() =>
                {
                    try
                    {
                        MailBLL mailBll = BusinessFactory.GetInstance<MailBLL>();
                        MailBodyBLL mailBodyBll = BusinessFactory.GetInstance<MailBodyBLL>();
                        // The list is read once before any deletion, so the deletes below do not
                        // change what is iterated. A null list throws inside foreach, the catch
                        // absorbs it, and nothing is deleted.
                        foreach (MailInfo item in mailBll.GetListBeforeDate(mailAccount, date))
                        {
                            // Each body row is deleted before its mail row.
                            mailBodyBll.DeleteByMailId(item.Id, false);
                            mailBll.DeleteById(item.Id, false);
                        }
                    }
                    catch (Exception)
                    {
                        //无需处理异常
                    }
                });
        }
        #endregion 清除邮件
        #region 初始化解析证书信息
        /// <summary>
        /// 初始化解析证书
        /// </summary>
        public static void InitResolveCertificate(string mailAccount, bool isRemoveCert = false)
        {
            // With isRemoveCert true nothing is read or parsed. The task then only sets the
            // completion flag and sends the remove-variant message.
            Task.Run(() =>
            {
                try
                {
                    //解析保存的证书
                    if (!isRemoveCert)
                    {
                        List<CertificateInfo> certInfoList = BusinessFactory.GetInstance<CertificateBLL>().GetAllByMailAccount(mailAccount);
                        // For a null or empty list the resolver is skipped, but completion is
                        // still flagged and announced below.
                        if (certInfoList != null && certInfoList.Count > 0)
                        {
                            foreach (CertificateInfo item in certInfoList)
                            {
                                // Switching accounts stops parsing. The resolver below still
                                // receives the whole list.
                                if (CurrentApp.IsChangeAccount)
                                {
                                    break;
                                }
                                //解析文件
                                CertHelper.HandleCertPfxRaw(item);
                            }
                            ResolveCertificateHelper.Instance.InitResolveCertificate(mailAccount, certInfoList);
                        }
                    }
                }
                catch (Exception)
                {
                    // 无需处理异常
                }
                // Set even after a failure, so code waiting on certificate init is not left
                // waiting.
                CurrentApp.IsCertInitCompleted = true;
                // The message name tells listeners whether this run came from adding or removing a
                // certificate. It is sent from the background thread with a new throwaway sender
                // object.
                MessagingCenter.Send<object>(new object(), isRemoveCert ? "RemoveCertWithInitCertBeginResolve" : "AddCertWithInitCertBeginResolve");
            });
        }
        #endregion 初始化解析证书信息
        #region 沙盒
        /// <summary>
        /// 进入沙盒 -- 设置应用图标右上角的未读数
        /// </summary>
        public static void OnSleep()
        {
            //计算当前账号未读数 设置Icon徽章数字
            MailAccountModel CurrentAccountModel = CurrentApp.DefaultAccountModel;
            // With no current account the badge is reset to 0.
            if (CurrentAccountModel != null && !string.IsNullOrEmpty(CurrentAccountModel.MailAccount))
            {
                // OnSleep runs synchronously on the caller's thread, unlike the other methods
                // here, so an exception from the count query reaches the caller. Only the default
                // account's unread mail is counted.
                int UnReadCount = BusinessFactory.GetInstance<MailBLL>().GetCountOfUnread(CurrentAccountModel.MailAccount);
                //改变Badge数量显示
                Notifications.GetInstance().ChangeNotificationsNumber(UnReadCount);
            }
            else
            {
                //改变Badge数量显示
                Notifications.GetInstance().ChangeNotificationsNumber(0);
            }
        }
        #endregion 沙盒
        #region 应用回到前台
        /// <summary>
        /// 应用回到前台
        /// </summary>
        public static void OnResume()
        {
            // Domain IP init is fire-and-forget and does not delay the task handling below. Its
            // failures are dropped.
            Task.Run(() =>
            {
                try
                {
                    DomainResolutionHelper.InitDomainIP();
                }
                catch (Exception)
                {
                }
            });
            // Task.Start throws for tasks that are not in the Created state. Such errors are
            // swallowed here.
            try
            {
                // A null field is skipped, so resume does nothing for a task that was never
                // assigned.
                if (_taskCheck != null && _taskCheck.Status != TaskStatus.Running && _taskCheck.Status != TaskStatus.WaitingForActivation)
                {
                    _taskCheck.Start();
                }
                if (_taskSyncCert != null)
                {
                    if (_taskSyncCert.Status == TaskStatus.Running || _taskSyncCert.Status == TaskStatus.WaitingForActivation)
                    {
                        _taskSyncCert.Start();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion 应用回到前台
    }
}
