/*
 * Synchronises each account's mail rules between local storage, a MailRuleManager and the server
 * through MailSettingService. SyncMailRule is the entry point: at most once per 30 minutes per
 * account, it first uploads locally modified rules and then downloads rules. The download request
 * carries, as its ClientTime, the newest enabled rule time captured before the upload. Upload
 * results and downloaded rules are written back through MailRuleBLL and mirrored into the manager,
 * and HandleDownloadedRule reconciles each server rule with local rules found by RuleId and by
 * conditions. One shared instance holds the per-account time of the last sync.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Rentetra.SDK.Model.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using RuleInfo = Rentetra.SDK.Model.Result.MailRuleInfo;
using MailRuleInfo = Branenor.Portable.Model.MailRuleInfo;

namespace Branenor.Portable.Rule
{
    /// <summary>
    /// 邮件规则同步类
    /// </summary>
    public class MailRuleSynchronizer
    {
        /// <summary>
        /// Guards only the creation of the shared instance in GetInstance.
        /// </summary>
        private static readonly object locker = new object();

        private static MailRuleSynchronizer _instance;

        /// <summary>
        /// Minimum gap, in minutes, between two syncs of the same account.
        /// </summary>
        private const int SYNC_INTERVAL_MIN = 30;

        /// <summary>
        /// Keyed by mail account; entries are created by GetLastSyncTime, overwritten by
        /// UpdateLastSyncTime and never removed.
        /// </summary>
        private Dictionary<string, DateTime> _lastSyncTimeDict = new Dictionary<string, DateTime>();

        /// <summary>
        /// Private, so the only instance comes from GetInstance.
        /// </summary>
        private MailRuleSynchronizer()
        {
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static MailRuleSynchronizer GetInstance()
        {
            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both passed the outer test from creating two
            // instances.
            if (_instance == null)
            {
                lock (locker)
                {
                    if (_instance == null)
                    {
                        _instance = new MailRuleSynchronizer();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// 上传规则
        /// </summary>
        /// <param name="mailAccount"></param>
        private bool UploadRules(string mailAccount, MailRuleManager ruleManager)
        {
            var mailRuleBLL = BusinessFactory.GetInstance<MailRuleBLL>();
            //获取所有状态已修改的规则
            var rules = mailRuleBLL.GetModifiedRules(mailAccount);
            // Having nothing modified counts as a successful upload.
            if (rules == null || rules.Count == 0)
            {
                return true;
            }

            var save = new Rentetra.SDK.Model.Result.MailRuleSaveModel()
            {
                ListRule = new List<Rentetra.SDK.Model.Result.MailRuleInfo>()
            };
            foreach (var rule in rules)
            {
                // A rule is left out of the request when it has no RuleId, no condition at all, or
                // no target folder.
                if (string.IsNullOrEmpty(rule.RuleId))
                {
                    continue;
                }

                if (string.IsNullOrEmpty(rule.Sender)
                    && string.IsNullOrEmpty(rule.Recipient)
                    && string.IsNullOrEmpty(rule.SubjectContains)
                    && string.IsNullOrEmpty(rule.SenderContains))
                {
                    continue;
                }

                if (string.IsNullOrEmpty(rule.TargetFolderName))
                {
                    continue;
                }

                // Local names map to the SDK names: SenderContains becomes SenderKey,
                // SubjectContains becomes Subject, and UpdateTime is sent as ClientCreateTime;
                // null conditions go out as empty strings, and a rule marked Delete is sent with
                // status -1, any other rule with 0.
                save.ListRule.Add(new Rentetra.SDK.Model.Result.MailRuleInfo()
                {
                    ClientCreateTime = rule.UpdateTime,
                    Sender = rule.Sender ?? string.Empty,
                    Recipient = rule.Recipient ?? string.Empty,
                    SenderKey = rule.SenderContains ?? string.Empty,
                    Subject = rule.SubjectContains ?? string.Empty,
                    RuleID = rule.RuleId,
                    status = rule.Status == (int)Common.Enum.RuleStatus.Delete ? -1 : 0,
                    TargetFolder = rule.TargetFolderName
                });
            }

            var result = MailSettingService.SaveMailRule(mailAccount, save);
            // Without a result or a status list, the upload counts as failed and no local rule
            // changes; SyncMailRule ignores this return value and goes on to download.
            if (result == null || result.StatusInfo == null)
            {
                return false;
            }

            foreach (var resultInfo in result.StatusInfo)
            {
                // Each status entry is tied back to the modified local rule that has the same
                // RuleId.
                var ruleReal = rules.FirstOrDefault(r => r.RuleId == resultInfo.RuleID);
                // Only entries that report success change local state, and the two enums are
                // compared by numeric value after the cast; other entries leave their local rule
                // as it was.
                if (resultInfo.Status == (Rentetra.SDK.Model.Result.RuleSaveType)MailRuleUploadState.Success)
                {
                    // An empty OldRuleID marks a change to a rule the server already had: a rule
                    // marked Delete is removed from storage and from the manager, and any other
                    // rule becomes Enable and is saved and put in the manager.
                    if (string.IsNullOrEmpty(resultInfo.OldRuleID))
                    {
                        //修改
                        if (ruleReal.Status == (int)Common.Enum.RuleStatus.Delete)
                        {
                            mailRuleBLL.Delete(ruleReal.Id);

                            ruleManager.RemoveRule(ruleReal);
                        }
                        else
                        {
                            ruleReal.Status = (int)Common.Enum.RuleStatus.Enable;
                            mailRuleBLL.Update(ruleReal);

                            ruleManager.AddOrUpdateRule(ruleReal);
                        }
                    }
                    else
                    {
                        //新增
                        ruleReal.Status = (int)Common.Enum.RuleStatus.Enable;
                        // For a newly added rule, the returned OldRuleID is stored as the rule's
                        // RuleId before the rule is saved as Enable.
                        ruleReal.RuleId = resultInfo.OldRuleID;
                        mailRuleBLL.Update(ruleReal);

                        ruleManager.AddOrUpdateRule(ruleReal);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 下载规则
        /// </summary>
        /// <param name="mailAccount"></param>
        private void DownloadRules(string mailAccount, DateTime updateTime, MailRuleManager ruleManager)
        {
            // ClientTime is the newest enabled rule time that SyncMailRule read before uploading.
            var query = new MailRuleGetModel()
            {
                ClientTime = updateTime
            };

            var result = MailSettingService.GetMailRule(mailAccount, query);
            if (result == null)
            {
                return;
            }

            if (result.ListRule == null || result.ListRule.Count == 0)
            {
                return;
            }

            var bllMailRule = BusinessFactory.GetInstance<MailRuleBLL>();
            // Server rules with no condition or no target folder are skipped, the same filter
            // UploadRules applies before sending.
            foreach (var rule in result.ListRule)
            {
                //增加判断条件
                if (string.IsNullOrEmpty(rule.Sender)
                    && string.IsNullOrEmpty(rule.Recipient)
                    && string.IsNullOrEmpty(rule.Subject)
                    && string.IsNullOrEmpty(rule.SenderKey))
                {
                    //现在还不支持root层级的下载及上传，直接过滤掉
                    continue;
                }

                if (string.IsNullOrEmpty(rule.TargetFolder))
                {
                    continue;
                }

                // Status -1 marks a deletion on the server: the local copy with the same RuleId is
                // deleted from storage and removed from the manager, and RemoveRule ignores the
                // null passed when no local copy exists.
                if (rule.status == -1)
                {
                    //非活动，删除，在本地也删除
                    var ruleExist = bllMailRule.GetRuleByRuldId(mailAccount, rule.RuleID);
                    if (ruleExist != null)
                    {
                        bllMailRule.Delete(ruleExist.Id);
                    }

                    ruleManager.RemoveRule(ruleExist);
                    continue;
                }

                HandleDownloadedRule(mailAccount, rule, ruleManager, bllMailRule);
            }
        }

        /// <summary>
        /// 处理下载后的规则
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="bllMailRule"></param>
        private void HandleDownloadedRule(string mailAccount, RuleInfo rule, MailRuleManager ruleManager,
            MailRuleBLL bllMailRule)
        {
            // One lookup uses the server's RuleId and one uses the four conditions; the four
            // combinations below decide whether to add a rule or to update an existing one.
            var ruleHaveRuleId = bllMailRule.GetRuleByRuldId(mailAccount, rule.RuleID);
            var ruleHaveIdentifiyCode = bllMailRule.GetRuleByConditions(mailAccount,
                rule.Sender, rule.Recipient, rule.Subject, rule.SenderKey);

            MailRuleInfo mailRuleBefore = null;
            int addUpdateFlag = 0;
            //规则没有冲突
            if (ruleHaveRuleId == null)
            {
                if (ruleHaveIdentifiyCode == null)
                {
                    // Neither lookup found a rule, so a new local rule is created.
                    addUpdateFlag = 1;
                }
                else
                {
                    // Only the conditions matched, so that local rule is the one updated and takes
                    // the server's RuleId if the server copy is newer.
                    addUpdateFlag = 2;
                    mailRuleBefore = ruleHaveIdentifiyCode;
                }
            }
            //规则冲突
            else
            {
                if (ruleHaveIdentifiyCode == null)
                {
                    //修改规则
                    addUpdateFlag = 2;
                    // Only the RuleId matched, so the local rule with that RuleId is updated to
                    // the server's conditions.
                    mailRuleBefore = ruleHaveRuleId;
                }
                else
                {
                    // Both matched, but they are different rules: the rule found by conditions is
                    // marked Delete with the current UTC time, saved and dropped from the manager,
                    // and the RuleId match is updated. When both lookups return the same rule,
                    // that rule is simply updated.
                    if (ruleHaveIdentifiyCode.Id != ruleHaveRuleId.Id)
                    {
                        //把此规则删除
                        ruleHaveIdentifiyCode.Status = (int)Common.Enum.RuleStatus.Delete;
                        ruleHaveIdentifiyCode.UpdateTime = DateTime.UtcNow;
                        bllMailRule.Update(ruleHaveIdentifiyCode);

                        ruleManager.RemoveRule(ruleHaveIdentifiyCode);
                    }

                    //修改规则
                    addUpdateFlag = 2;
                    mailRuleBefore = ruleHaveRuleId;
                }
            }

            switch (addUpdateFlag)
            {
                case 1:
                    // A new rule takes the server fields with nulls turned into empty strings,
                    // starts as Enable, keeps the server ClientCreateTime as its UpdateTime, and
                    // has TargetFolderId 0.
                    var mailRuleNew = new MailRuleInfo()
                    {
                        MailAccount = mailAccount,
                        Sender = rule.Sender ?? string.Empty,
                        Recipient = rule.Recipient ?? string.Empty,
                        SubjectContains = rule.Subject ?? string.Empty,
                        Status = (int)Common.Enum.RuleStatus.Enable,
                        SenderContains = rule.SenderKey ?? string.Empty,
                        RuleId = rule.RuleID ?? string.Empty,
                        TargetFolderName = rule.TargetFolder ?? string.Empty,
                        UpdateTime = rule.ClientCreateTime,
                        Condition1 = string.Empty,
                        Condition2 = string.Empty,
                        TargetFolderId = 0
                    };

                    bllMailRule.Add(mailRuleNew);

                    mailRuleBefore = mailRuleNew;
                    break;

                case 2:
                    // The server copy wins only when strictly newer. Example: local UpdateTime
                    // 10:00 and server ClientCreateTime 11:00 overwrite the local fields, while a
                    // server time of 10:00 keeps the local rule. Status is not changed, and
                    // TargetFolder needs no null guard because DownloadRules skipped rules without
                    // one.
                    if (mailRuleBefore != null && rule.ClientCreateTime > mailRuleBefore.UpdateTime)
                    {
                        mailRuleBefore.Sender = rule.Sender ?? string.Empty;
                        mailRuleBefore.Recipient = rule.Recipient ?? string.Empty;
                        mailRuleBefore.SubjectContains = rule.Subject ?? string.Empty;
                        mailRuleBefore.SenderContains = rule.SenderKey ?? string.Empty;
                        mailRuleBefore.RuleId = rule.RuleID ?? string.Empty;
                        mailRuleBefore.UpdateTime = rule.ClientCreateTime;
                        mailRuleBefore.TargetFolderName = rule.TargetFolder;
                        mailRuleBefore.TargetFolderId = 0;
                        bllMailRule.Update(mailRuleBefore);
                    }
                    break;
            }

            // The added or matched rule goes into the manager even when the server copy was older
            // and nothing was saved.
            if (mailRuleBefore != null)
            {
                ruleManager.AddOrUpdateRule(mailRuleBefore);
            }
        }

        /// <summary>
        /// 同步规则
        /// </summary>
        /// <param name="mailAccount"></param>
        public void SyncMailRule(string mailAccount, MailRuleManager ruleManager)
        {
            var lastSyncTime = GetLastSyncTime(mailAccount);
            // Throttling uses local clock time. Example: last sync at 09:00 and now 09:20 gives 20
            // minutes, which is under 30, so nothing happens; at 09:31 the sync runs.
            var timespan = DateTime.Now - lastSyncTime;
            // MinValue, returned on an account's first call, always lets the sync run.
            if (lastSyncTime != DateTime.MinValue && timespan.TotalMinutes < SYNC_INTERVAL_MIN)
            {
                return;
            }

            // Read before the upload, which can enable rules and add them to the manager, so that
            // those rules do not move the download's ClientTime.
            var ruleLatestTime = ruleManager.GetLatestRuleTime();
            // Any exception from upload or download is swallowed; the last sync time then stays as
            // stored, and the next attempt is throttled from that time.
            try
            {
                UploadRules(mailAccount, ruleManager);
                DownloadRules(mailAccount, ruleLatestTime, ruleManager);
                UpdateLastSyncTime(mailAccount);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取上次同步时间
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        private DateTime GetLastSyncTime(string mailAccount)
        {
            if (_lastSyncTimeDict.ContainsKey(mailAccount))
            {
                return _lastSyncTimeDict[mailAccount];
            }

            // On an account's first call, the current time is stored and MinValue is returned, so
            // that first sync runs; if it throws, later calls are still throttled from this stored
            // time.
            _lastSyncTimeDict.Add(mailAccount, DateTime.Now);
            return DateTime.MinValue;
        }

        /// <summary>
        /// 更新上次同步时间
        /// </summary>
        /// <param name="mailAccount"></param>
        private void UpdateLastSyncTime(string mailAccount)
        {
            // Only an existing entry is updated; by the time SyncMailRule gets here,
            // GetLastSyncTime has already created it.
            if (_lastSyncTimeDict.ContainsKey(mailAccount))
            {
                _lastSyncTimeDict[mailAccount] = DateTime.Now;
            }
        }
    }
}
