/*
 * Pulls notice messages for a mail account from the server into local storage, throttled by a
 * per-account SyncTimeInfo record. SyncNoticeMsgs reads the record's CheckTime and SyncTime and
 * returns early if the last check was under 30 minutes ago. Otherwise it starts GetNoticeMsgs
 * without awaiting it. That path fetches notices newer than SyncTime on a thread-pool task and
 * stores each one. It advances SyncTime to the newest message time only when something arrived,
 * stamps CheckTime, then sends "ChangeNoticeImage" on the main thread. Exceptions along the way
 * are swallowed.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Rentetra.SDK.Request.MailSetting;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rentetra.SDK.Model;
using Branenor.Portable.Common.Enum;
using Xamarin.Forms;

namespace Branenor.Portable.Helper
{
    public class NoticeMsgHelper
    {
        private static NoticeBLL _noticeBLL = BusinessFactory.GetInstance<NoticeBLL>();
        private static SyncTimeBLL _syncTimeBLL = BusinessFactory.GetInstance<SyncTimeBLL>();

        /// <summary>
        /// Minimum minutes between server checks for one account, measured from the stored
        /// CheckTime.
        /// </summary>
        private const int SYNC_INTERVAL_MIN = 30;

        public static void SyncNoticeMsgs(string mailAccount)
        {
            try
            {
                DateTime syncTime;
                var checktime = GetLastCheckTime(mailAccount, out syncTime);
                if (syncTime != DateTime.MinValue)
                {
                    // Moves the request date one second past the stored SyncTime, e.g. 10:00:00
                    // becomes 10:00:01.
                    syncTime = syncTime.AddSeconds(1);
                }

                var intervalMin = DateTime.Now - checktime;
                // A CheckTime of MinValue counts as never checked, so the sync runs. E.g. a check
                // 12 minutes ago returns here, while one 31 minutes ago proceeds.
                if (checktime != DateTime.MinValue && intervalMin.TotalMinutes < SYNC_INTERVAL_MIN)
                    return;

                // GetNoticeMsgs is async void, so this returns at its first await and its later
                // exceptions never reach the catch below.
                GetNoticeMsgs(mailAccount, syncTime);
            }
            catch (Exception)
            {
            }

        }

        private static DateTime GetLastCheckTime(string mailAccount, out DateTime syncTime)
        {
            var syncTimeInfo = GetSyncTimeInfo(mailAccount);
            syncTime = syncTimeInfo.SyncTime;
            return syncTimeInfo.CheckTime;
        }

        private static async void GetNoticeMsgs(string mailAccount, DateTime lastUpdate)
        {
            try
            {
                List<NoticeModel> noticeModels = await GetNoticesFromServer(mailAccount, lastUpdate);

                // If nothing arrives, this Now value is not saved as SyncTime, because isSuccess
                // stays false. Only CheckTime moves.
                DateTime syncTime = DateTime.Now;
                bool isSuccess = false;
                if (noticeModels != null && noticeModels.Count > 0)
                {
                    AddNoticeInos(noticeModels);
                    // The newest MsgTime among the fetched notices becomes the next SyncTime.
                    syncTime = noticeModels.Max(t => t.MsgTime);
                    isSuccess = true;
                }

                UpadteSyncTimeInfo(mailAccount, isSuccess, syncTime);
                // Posted to the main thread so MessagingCenter subscribers receive the message
                // there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send<Object>(new Object(), "ChangeNoticeImage");
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the account's Notice-type record. On first use it creates and saves one with
        /// SyncTime one day back and CheckTime not set, so the first fetch reaches about a day into
        /// the past.
        /// </summary>
        private static SyncTimeInfo GetSyncTimeInfo(string mailAccount)
        {
            SyncTimeInfo syncTimeInfo = _syncTimeBLL.GetSyncTimeInfo(mailAccount, (int)SyncType.Notice);
            if (syncTimeInfo == null)
            {
                syncTimeInfo = new SyncTimeInfo()
                {
                    MailAccount = mailAccount,
                    Type = SyncType.Notice,
                    SyncTime = DateTime.Now.AddDays(-1)
                };

                _syncTimeBLL.Add(syncTimeInfo, false);
            }

            return syncTimeInfo;
        }

        /// <summary>
        /// Runs the blocking service call on the thread pool. An exception or a null response
        /// yields null, which the caller treats the same as no notices.
        /// </summary>
        private static async Task<List<NoticeModel>> GetNoticesFromServer(string mailAccount, DateTime syncTime)
        {
            return await Task.Run(() =>
            {
                try
                {
                    var noticeGetRequest = new NoticeGetRequest() { SynDate = syncTime };
                    noticeGetRequest.Connect.Email = mailAccount;
                    return MailSettingService.GetNotice(noticeGetRequest)?.Result;
                }
                catch
                {
                }

                return null;
            });
        }

        private static void AddNoticeInos(List<NoticeModel> models)
        {
            foreach (var model in models)
            {
                var noticeInfo = ConvertToInfo(model);
                _noticeBLL.Add(noticeInfo, false);
            }
        }

        /// <summary>
        /// Copies fields one to one, casting the numeric Status and MsgType onto NoticeReadStatus
        /// and NoticeType.
        /// </summary>
        private static NoticeInfo ConvertToInfo(NoticeModel noticeModel)
        {
            return new NoticeInfo()
            {
                MailAccount = noticeModel.Account,
                MsgContent = noticeModel.Content,
                MsgTitle = noticeModel.Subject,
                MsgTime = noticeModel.MsgTime,
                MsgReadStatus = (NoticeReadStatus)noticeModel.Status,
                MsgType = (NoticeType)noticeModel.MsgType
            };
        }

        /// <summary>
        /// Fetches the record again, creating it if absent. It moves SyncTime only when
        /// updateSyncTime is true, and stamps CheckTime every time, so the 30-minute wait restarts
        /// even when no notices came back.
        /// </summary>
        private static void UpadteSyncTimeInfo(string mailAccount, bool updateSyncTime, DateTime time)
        {
            var syncTimeInfo = GetSyncTimeInfo(mailAccount);

            if (updateSyncTime)
            {
                syncTimeInfo.SyncTime = time;
            }

            syncTimeInfo.CheckTime = DateTime.Now;

            _syncTimeBLL.Update(syncTimeInfo, false);
        }
    }
}
