/*
 * Keeps one mail account's rules in memory and picks the rule that applies to an incoming mail.
 * The constructor loads the list through MailRuleBLL, and AddOrUpdateRule and RemoveRule keep it
 * in step with changes made to local storage. CheckRule tries five condition tiers in a fixed
 * order and returns the newest matching rule of the first tier that has any match. RuleExisted
 * tests for an exact duplicate of a rule's four conditions, and GetLatestRuleTime gives the newest
 * UpdateTime among enabled rules. After construction, every access to the list happens while
 * holding objLock.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Rule
{
    /// <summary>
    /// 邮件规则管理
    /// </summary>
    public class MailRuleManager
    {
        /// <summary>
        /// 定义互斥锁
        /// </summary>
        private object objLock = new object();

        /// <summary>
        /// 规则集合
        /// </summary>
        private List<MailRuleInfo> MailRules = new List<MailRuleInfo>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mailAccount"></param>
        public MailRuleManager(string mailAccount)
        {
            // Replaces the empty initial list with the enabled rules stored for mailAccount; rules
            // added later through AddOrUpdateRule are kept whatever their Status.
            MailRules = BusinessFactory.GetInstance<MailRuleBLL>()
                .GetEnabledRules(mailAccount);
        }

        /// <summary>
        /// 增加或修改规则（状态是启用状态）
        /// </summary>
        /// <param name="mailRule"></param>
        public void AddOrUpdateRule(List<MailRuleInfo> mailRules)
        {
            // Each item takes and releases the lock on its own, so a CheckRule call can run
            // between two items and see the batch half applied.
            foreach (var mailRule in mailRules)
            {
                AddOrUpdateRule(mailRule);
            }
        }

        /// <summary>
        /// 增加或修改规则（状态是启用状态）
        /// </summary>
        /// <param name="mailRule"></param>
        public void AddOrUpdateRule(MailRuleInfo mailRule)
        {
            lock (objLock)
            {
                // Rules are matched by their local Id, not by RuleId or conditions, so an update
                // passes a new instance that takes the place of the old one.
                var ruleExisted = MailRules.FirstOrDefault(r => r.Id == mailRule.Id);
                if (ruleExisted != null)
                {
                    MailRules.Remove(ruleExisted);
                }

                // The new or updated rule is appended and ends up last; CheckRule orders by
                // UpdateTime and takes the last element, and because OrderBy keeps list order for
                // equal keys, the most recently added or updated rule wins a tie.
                MailRules.Add(mailRule);
            }
        }

        /// <summary>
        /// 清除规则信息
        /// </summary>
        /// <param name="mailRule"></param>
        public void RemoveRule(MailRuleInfo mailRule)
        {
            lock (objLock)
            {
                // A null rule is ignored; DownloadRules in MailRuleSynchronizer passes null here
                // when a rule deleted on the server has no local copy.
                if (mailRule == null)
                {
                    return;
                }

                // Any rule with the same Id is removed, so a separate instance loaded from storage
                // works as well as the instance held in the list.
                var ruleExisted = MailRules.FirstOrDefault(r => r.Id == mailRule.Id);
                if (ruleExisted != null)
                {
                    MailRules.Remove(ruleExisted);
                }
            }
        }

        /// <summary>
        /// 检查规则
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="recipient"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public MailRuleInfo CheckRule(string sender, string recipient, string subject)
        {
            // With neither sender nor subject there is nothing to match, so a mail that only has
            // recipients returns null here before its recipients are read.
            if (string.IsNullOrEmpty(sender) && string.IsNullOrEmpty(subject))
            {
                return null;
            }

            lock (objLock)
            {
                if (MailRules.Count() == 0)
                {
                    return null;
                }
                // Any exception raised while matching is caught below and gives a null result, the
                // same as no match.
                try
                {
                    //1.sender/recipient+subject
                    //2.senderkey+subject
                    //3.sender/recipient
                    //4.senderkey
                    //5.subject
                    //判断有没有符合，如果符合返回匹配的规则

                    //规则时间反序最新优先

                    List<string> listMailTo = new List<string>();
                    // Recipients arrive as one ';'-separated string; each part goes through
                    // StringFormatHelper.GetEmailAddress, and non-empty results are lower-cased so
                    // they can be compared with each rule's lower-cased Recipient.
                    if (!string.IsNullOrEmpty(recipient))
                    {
                        string[] listRecipient = recipient.Split(';');
                        if (listRecipient != null && listRecipient.Length > 0)
                        {
                            foreach (var to in listRecipient)
                            {
                                var toTemp = StringFormatHelper.GetEmailAddress(to, true);
                                if (!string.IsNullOrEmpty(toTemp))
                                {
                                    listMailTo.Add(toTemp.ToLower());
                                }
                            }
                        }
                    }

                    // Sender and Recipient are compared for whole-string equality ignoring case,
                    // while SenderContains and SubjectContains are substrings searched for in the
                    // lower-cased sender and subject; tiers 1 and 2 below also need a subject.
                    if (!string.IsNullOrEmpty(sender) || listMailTo.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(subject))
                        {
                            //sender+recipient+subject
                            var ruleSRS = MailRules.Where(r => ((!string.IsNullOrEmpty(r.Sender) && r.Sender.ToLowerInvariant() == sender.ToLowerInvariant())
                            || (!string.IsNullOrEmpty(r.Recipient) && listMailTo.Contains(r.Recipient.ToLowerInvariant()))) && !string.IsNullOrEmpty(r.SubjectContains) && subject.ToLowerInvariant().Contains(r.SubjectContains.ToLowerInvariant())
                            && string.IsNullOrEmpty(r.SenderContains));
                            // Tier 1 takes rules whose Sender or Recipient matches, whose
                            // SubjectContains occurs in the subject, and which have no
                            // SenderContains.
                            if (ruleSRS.Count() > 0)
                            {
                                return ruleSRS.OrderBy(r => r.UpdateTime).Last();
                            }

                            //senderkey+subject
                            var ruleSKS = MailRules.Where(r => !string.IsNullOrEmpty(r.SenderContains)
                            && sender.ToLowerInvariant().Contains(r.SenderContains.ToLowerInvariant())
                            && !string.IsNullOrEmpty(r.SubjectContains)
                            && subject.ToLowerInvariant().Contains(r.SubjectContains.ToLowerInvariant())
                            && string.IsNullOrEmpty(r.Sender)
                            && string.IsNullOrEmpty(r.Recipient));
                            if (ruleSKS.Count() > 0)
                            {
                                return ruleSKS.OrderBy(r => r.UpdateTime).Last();
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(sender) || listMailTo.Count > 0)
                    {
                        //sender+recipient
                        var ruleSR = MailRules.Where(r => ((!string.IsNullOrEmpty(r.Sender) && r.Sender.ToLowerInvariant() == sender.ToLowerInvariant())
                        || (!string.IsNullOrEmpty(r.Recipient) && listMailTo.Contains(r.Recipient.ToLowerInvariant())))
                        && string.IsNullOrEmpty(r.SenderContains)
                        && string.IsNullOrEmpty(r.SubjectContains));
                        // Tier 3 is the address-only form of tier 1: Sender or Recipient must
                        // match, and both SenderContains and SubjectContains must be empty.
                        if (ruleSR.Count() > 0)
                        {
                            return ruleSR.OrderBy(r => r.UpdateTime).Last();
                        }

                        //sender-key
                        var ruleSSK = MailRules.Where(r => !string.IsNullOrEmpty(r.SenderContains)
                        && sender.ToLowerInvariant().Contains(r.SenderContains.ToLowerInvariant())
                        && string.IsNullOrEmpty(r.Sender)
                        && string.IsNullOrEmpty(r.Recipient)
                        && string.IsNullOrEmpty(r.SubjectContains));
                        // Tier 4 takes rules whose only condition is SenderContains, found as a
                        // substring of the sender.
                        if (ruleSSK.Count() > 0)
                        {
                            return ruleSSK.OrderBy(r => r.UpdateTime).Last();
                        }
                    }

                    if (!string.IsNullOrEmpty(subject))
                    {
                        //subject
                        var ruleSS = MailRules.Where(r => !string.IsNullOrEmpty(r.SubjectContains)
                        && subject.ToLowerInvariant().Contains(r.SubjectContains.ToLowerInvariant())
                        && string.IsNullOrEmpty(r.Sender)
                        && string.IsNullOrEmpty(r.Recipient)
                        && string.IsNullOrEmpty(r.SenderContains));
                        // Tier 5 is reached even when there is no sender and no recipient, and
                        // takes rules whose only condition is SubjectContains.
                        if (ruleSS.Count() > 0)
                        {
                            return ruleSS.OrderBy(r => r.UpdateTime).Last();
                        }
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 规则是否已存在
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="subject"></param>
        public bool RuleExisted(string sender, string recipient, string subjectContains, string senderkey)
        {
            // Null arguments become empty strings so that they equal rule fields stored as empty,
            // which is how MailRuleSynchronizer stores missing conditions.
            if (sender == null)
            {
                sender = string.Empty;
            }

            if (recipient == null)
            {
                recipient = string.Empty;
            }

            if (subjectContains == null)
            {
                subjectContains = string.Empty;
            }

            if (senderkey == null)
            {
                senderkey = string.Empty;
            }

            lock (objLock)
            {
                // Uses ordinal, case-sensitive equality on the four conditions only; Status and
                // target folder are not compared, so a rule with the same conditions but another
                // folder still counts as existing.
                return MailRules.Count(m => sender == m.Sender
                && recipient == m.Recipient
                && subjectContains == m.SubjectContains
                && senderkey == m.SenderContains) > 0;
            }
        }

        /// <summary>
        /// 获取规则最后更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetLatestRuleTime()
        {
            // Reads MailRules under objLock, like the other members.
            lock (objLock)
            {
                // Only enabled rules count; MailRuleSynchronizer sends the result as the
                // ClientTime of its download request.
                var data = MailRules.Where(r => r.Status == (int)Common.Enum.RuleStatus.Enable);
                if (data.Count() == 0)
                {
                    // With no enabled rule, MinValue is returned, and that value is then sent as
                    // the download's ClientTime.
                    return DateTime.MinValue;
                }

                return data.OrderBy(r => r.UpdateTime).Last().UpdateTime;
            }
        }
    }
}
