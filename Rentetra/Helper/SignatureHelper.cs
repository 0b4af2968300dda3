/*
 * Keeps an account's signature settings (signature text, QR flag and auto-notice flag) in step
 * with the server, at most once every 30 minutes. SyncSignatureTask reads the stored check and
 * sync times and returns if the last check is under 30 minutes old. Otherwise it uploads local
 * changes flagged HasModifySignature, then downloads the server settings changed since the sync
 * time. After the download, the check time is recorded, and the sync time advances only when the
 * server returned settings. Errors are swallowed throughout, so callers never see a failure.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request;
using System;
using System.Linq;
using System.Text;

namespace Rentetra.Helper
{
    public class SignatureHelper
    {
        /// <summary>
        /// Both data-access objects are obtained once per instance, when the instance is created.
        /// </summary>
        private MailAccountBLL accountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
        private SyncTimeBLL syncTimeBLL = BusinessFactory.GetInstance<SyncTimeBLL>();
        /// <summary>
        /// The minimum number of minutes between syncs, compared against TimeSpan.TotalMinutes.
        /// </summary>
        private const int SYNC_INTERVAL_MIN = 30;

        public void SyncSignatureTask(string mailAccount)
        {
            try
            {
                DateTime syncTime;
                DateTime checkTime = GetLastCheckTime(mailAccount, out syncTime);
                // Both server calls get a time one second past the stored sync time. A
                // never-synced DateTime.MinValue is left as it is.
                if (syncTime != DateTime.MinValue)
                {
                    syncTime = syncTime.AddSeconds(1);
                }
                // For example, a last check at 10:00 with the time now 10:20 gives 20 minutes,
                // which is under 30, so the method returns. A MinValue check time means the
                // account was never checked, and the sync always proceeds.
                TimeSpan checkScale = DateTime.Now - checkTime;
                if (checkTime != DateTime.MinValue && checkScale.TotalMinutes < SYNC_INTERVAL_MIN)
                {
                    return;
                }
                // The upload runs before the download, so pending local edits reach the server
                // first. Its return value is not used.
                UploadSignatureToServer(mailAccount, syncTime);
                SignatureDownload(mailAccount, syncTime);
            }
            catch (Exception)
            {
            }
        }

        private DateTime GetLastCheckTime(string mailAccount, out DateTime syncTime)
        {
            SyncTimeInfo model = GetSyncTimeInfo(mailAccount);
            syncTime = model.SyncTime;
            return model.CheckTime;
        }

        private SyncTimeInfo GetSyncTimeInfo(string mailAccount)
        {
            // The record is keyed by account and the hash code of SyncType.已读标记. A missing record
            // is created with a sync time of DateTime.MinValue and saved, so the first call goes
            // on to sync.
            SyncTimeInfo model = syncTimeBLL.GetSyncTimeInfo(mailAccount, Branenor.Portable.Common.Enum.SyncType.已读标记.GetHashCode());
            if (model == null)
            {
                model = new SyncTimeInfo
                {
                    MailAccount = mailAccount,
                    Type = Branenor.Portable.Common.Enum.SyncType.已读标记,
                    SyncTime = new DateTime()
                };
                syncTimeBLL.Add(model, false);
            }
            return model;
        }

        private void SignatureDownload(string mailAccount, DateTime lastUpdate)
        {
            try
            {
                MailAccountInfo accountInfo = GetSignatureFromServer(mailAccount, lastUpdate);
                // This time is captured before the local update and becomes the new sync time when
                // settings arrived.
                DateTime syncTime = DateTime.Now;
                bool updateSyncTime = false;
                if (accountInfo != null)
                {
                    UpdateSignature(accountInfo);
                    updateSyncTime = true;
                }
                UpdateSyncTimeInfo(mailAccount, updateSyncTime, syncTime);
            }
            catch (Exception)
            {
            }
        }

        //签名信息上传到服务器
        private bool UploadSignatureToServer(string mailAccount, DateTime syncTime)
        {
            MailAccountInfo info = accountBLL.GetByAccount(mailAccount);
            // Runs only when there are pending local edits. A response status of 1 clears the
            // pending flag; any other result leaves it set, so the upload is retried at the next
            // sync. An empty or whitespace signature leaves NewMailSign unset.
            if (info != null && info.HasModifySignature)
            {
                FooterSettingsModel model = new FooterSettingsModel()
                {
                    Action = FooterActionEnum.设置,
                    AddQR = info.IsQRCode,
                    AutoSendNoticeMail = info.IsAutoSendNoticeMail == 1,
                    SaveTime = syncTime
                };
                if (!string.IsNullOrWhiteSpace(info.Signature))
                {
                    model.NewMailSign = Encoding.UTF8.GetBytes(info.Signature);
                }
                FooterSettingsModifyRequest request = new FooterSettingsModifyRequest() { model = model };
                request.Connect.Email = mailAccount;
                FooterSettingsModifyResponse response = Branenor.Server.Service.UserService.GetMailSignature(request);
                if (response != null && response.status == 1)
                {
                    info.HasModifySignature = false;
                    accountBLL.Update(info, false);
                    return true;
                }
            }
            return false;
        }

        private MailAccountInfo GetSignatureFromServer(string mailAccount, DateTime syncTime)
        {
            MailAccountInfo accountInfo = null;
            try
            {
                FooterSettingsModel model = new FooterSettingsModel() { Action = FooterActionEnum.获取, SaveTime = syncTime };
                FooterSettingsModifyRequest request = new FooterSettingsModifyRequest() { model = model };
                request.Connect.Email = mailAccount;
                FooterSettingsModifyResponse response = Branenor.Server.Service.UserService.GetMailSignature(request);
                // Any response with a non-null result is treated as new settings. A null
                // NewMailSign leaves Signature null, and UpdateSignature then stores that null
                // locally.
                if (response != null && response.result != null)
                {
                    accountInfo = new MailAccountInfo()
                    {
                        MailAccount = mailAccount,
                        IsQRCode = response.result.AddQR,
                        IsAutoSendNoticeMail = response.result.AutoSendNoticeMail ? 1 : 0
                    };
                    if (response.result.NewMailSign != null)
                    {
                        accountInfo.Signature = Encoding.UTF8.GetString(response.result.NewMailSign, 0, response.result.NewMailSign.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
            return accountInfo;
        }

        private void UpdateSignature(MailAccountInfo accountInfo)
        {
            try
            {
                MailAccountInfo account = accountBLL.GetByAccount(accountInfo.MailAccount);
                if (account != null)
                {
                    account.IsQRCode = accountInfo.IsQRCode;
                    account.IsAutoSendNoticeMail = accountInfo.IsAutoSendNoticeMail;
                    account.Signature = accountInfo.Signature;
                    accountBLL.Update(account, false);

                    // If the account is missing from the in-memory collection, accountModel is null and
                    // the exception is caught. The database row has already been updated by that
                    // point.
                    var accountModel = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == account.MailAccount);
                    accountModel.IsQRCode = account.IsQRCode;
                    accountModel.IsAutoSendNoticeMail = account.IsAutoSendNoticeMail;
                    accountModel.Signature = account.Signature;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads, or creates, the record instead of reusing the one read earlier. CheckTime is
        /// updated on every call; SyncTime changes only when updateSyncTime is true.
        /// </summary>
        private void UpdateSyncTimeInfo(string mailAccount, bool updateSyncTime, DateTime time)
        {
            SyncTimeInfo model = GetSyncTimeInfo(mailAccount);
            if (updateSyncTime)
            {
                model.SyncTime = time;
            }
            model.CheckTime = DateTime.Now;
            syncTimeBLL.Update(model, false);
        }
    }
}
