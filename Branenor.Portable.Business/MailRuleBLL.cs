/*
 * Reads, matches and deletes the mail rules stored per account. Rules in force are told from those
 * still waiting to reach the server by their Status value, and a rule can also be found by its id
 * or by its four conditions. Each repository call runs inside a LogHelper call with its own
 * operation name.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮件规则。Status 0: saved here and not yet uploaded; Enable: uploaded and in force; Delete: deleted here, to be deleted on the server.
    /// </summary>
    public class MailRuleBLL : BaseBLL<MailRuleInfo>
    {
        public List<MailRuleInfo> GetEnabledRules(string mailAccount)
        {
            // Status is stored as an int, so the enum is converted once before the query and the
            // lambda compares against a plain value.
            var enable = (int)RuleStatus.Enable;
            return LogHelper.OperateList(() => _repository.GetList<MailRuleInfo>(r => r.MailAccount == mailAccount && r.Status == enable), "MailRuleBLL_GetEnabledRules");
        }

        public List<MailRuleInfo> GetModifiedRules(string mailAccount)
        {
            var enable = (int)RuleStatus.Enable;
            // Everything not Enable, so both unsaved rules (status 0) and rules marked Delete come
            // back.
            return LogHelper.OperateList(() => _repository.GetList<MailRuleInfo>(r => r.MailAccount == mailAccount && r.Status != enable), "MailRuleBLL_GetModifiedRules");
        }

        public MailRuleInfo GetRuleByRuldId(string mailAccount, string ruleId)
        {
            return LogHelper.OperateT(() => _repository.Get<MailRuleInfo>(r => r.MailAccount == mailAccount && r.RuleId == ruleId), "MailRuleBLL_GetRuleByRuldId");
        }

        /// <summary>
        /// The account's rule with the same conditions.
        /// </summary>
        public MailRuleInfo GetRuleByConditions(string mailAccount, string sender, string recipient, string subjectContains, string senderContains)
        {
            return LogHelper.OperateT(() =>
            {
                // ifnull on the columns and ?? on the arguments make null and empty text equal, so
                // a stored rule with a null Sender matches a search with sender null or "".
                return _repository.FindWithQuery<MailRuleInfo>($"select * from {_tableName} where MailAccount = ? and ifnull(Sender, '') = ? and ifnull(Recipient, '') = ? and ifnull(SubjectContains, '') = ? and ifnull(SenderContains, '') = ?",
                    mailAccount, sender ?? string.Empty, recipient ?? string.Empty, subjectContains ?? string.Empty, senderContains ?? string.Empty);
            }, "MailRuleBLL_GetRuleByConditions");
        }

        public bool DeleteByAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() => _repository.Delete<MailRuleInfo>("MailAccount", mailAccount) > 0, "MailRuleBLL_DeleteByAccount");
        }
    }
}
