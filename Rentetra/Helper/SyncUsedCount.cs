/*
 * Counts sent mails locally and uploads daily totals. SaveCount stores one record per sent mail
 * with its UTC time. StartUpdate runs on a worker thread: it takes each account's records from
 * GetAllSentYesterDay, groups them by day and sends one list per account to UserService. Stored
 * records dated before the current UTC day are deleted only when every upload returned true, so a
 * failure for any one account keeps all of them. Exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Rentetra.SDK.Model;

namespace Rentetra.Helper
{
    /// <summary>
    /// Usage counts: each sent mail is recorded (ActionType 2) and, at start, the records of the
    /// days before today are uploaded per account, then deleted once the server has saved them.
    /// </summary>
    public static class SyncUsedCount
    {
        private const int SentActionType = 2;

        /// <summary>
        /// 记录一封已发送的邮件
        /// </summary>
        public static void SaveCount(MailInfo mailInfo)
        {
            if (mailInfo == null)
                return;
            BusinessFactory.GetInstance<UsedCountBLL>().Add(new UsedCount
            {
                MailAccount = mailInfo.MailAccount,
                ActionType = SentActionType,
                ActionTime = DateTime.UtcNow
            });
        }

        /// <summary>
        /// 上传昨天及之前的使用统计
        /// </summary>
        public static Task StartUpdate()
        {
            return Task.Run(() =>
            {
                try
                {
                    var usedCountBLL = BusinessFactory.GetInstance<UsedCountBLL>();
                    var allSaved = true;
                    foreach (var account in BusinessFactory.GetInstance<MailAccountBLL>().GetAll())
                    {
                        var sent = usedCountBLL.GetAllSentYesterDay(account.MailAccount);
                        if (sent == null || sent.Count == 0)
                            continue;
                        // Each day becomes one item. For example, three records on one day and one
                        // on the next give two items with counts 3 and 1, each keyed by that date
                        // at midnight.
                        var useds = new List<ClientUsedCount>
                        {
                            new ClientUsedCount
                            {
                                UserEmail = account.MailAccount,
                                UsedTime = DateTime.UtcNow,
                                Useds = sent.GroupBy(t => t.ActionTime.Date).Select(g => new ClientUsedCountItem
                                {
                                    ActionType = SentActionType,
                                    Count = g.Count(),
                                    ActionTime = g.Key
                                }).ToList()
                            }
                        };
                        // With &=, the uploads for the remaining accounts still run after a
                        // failure, but a single false keeps allSaved false.
                        allSaved &= UserService.UpdateUsedCount(account.MailAccount, useds);
                    }
                    if (allSaved)
                    {
                        var today = DateTime.UtcNow;
                        // The cut-off is midnight of the current UTC day, so records from today
                        // onward are kept.
                        usedCountBLL.DeleteAllBefore(new DateTime(today.Year, today.Month, today.Day));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.AddErrorLog("SyncUsedCount.StartUpdate:" + ex.Message);
                }
            });
        }
    }
}
