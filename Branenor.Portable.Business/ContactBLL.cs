/*
 * Reads and writes an account's contact rows, persons and group contacts alike, through expression
 * queries and raw SQL on the contact table. Get and GetList wrap the repository so the helpers
 * built on them share one logging tag, and GetContactGroups joins group contacts with the group
 * table under a status condition supplied by its callers. SaveContactsInfo inserts or overwrites a
 * row found by address or RelationId, stamping the account and time on the caller's object.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 联系人。A contact is one row per account and address; a group contact keeps its group's Id in RelationId.
    /// </summary>
    public partial class ContactBLL : BaseBLL<ContactInfo>
    {

        public ContactInfo Get(Expression<Func<ContactInfo, bool>> func)
        {
            return LogHelper.OperateT(() => _repository.Get(func), "ContactBLL_Get");
        }

        public List<ContactInfo> GetList(Expression<Func<ContactInfo, bool>> func)
        {
            return LogHelper.OperateList(() => _repository.GetList(func), "ContactBLL_GetList");
        }

        public ContactInfo GetByMailAddress(string mailAccount, string mailAddress)
        {
            // Exact match on account and address; null when the account has no such contact.
            return Get(c => c.MailAccount == mailAccount && c.MailAddress == mailAddress);
        }

        public List<ContactInfo> GetByEmails(string[] mailAddresses)
        {
            return LogHelper.OperateList(() =>
            {
                // An empty array would leave "in ()" with nothing in it, so an empty list is
                // returned before any SQL is built.
                if (mailAddresses == null || mailAddresses.Length == 0)
                {
                    return new List<ContactInfo>();
                }
                // One "?" per address keeps the addresses as parameters, two addresses giving "in
                // (?,?)"; no account is tested, so rows of every account come back.
                return _repository.GetList<ContactInfo>($"select * from {_tableName} where MailAddress in ({string.Join(",", mailAddresses.Select(a => "?"))})", mailAddresses.Cast<object>().ToArray());
            }, "ContactBLL_GetByEmails");
        }

        /// <summary>
        /// The group contact of the account whose group is groupId.
        /// </summary>
        public ContactInfo GetByGroupId(string mailAccount, string groupId)
        {
            // Only RelationId is tested, not Type, so any contact row of the account pointing at
            // groupId can be returned.
            return Get(c => c.MailAccount == mailAccount && c.RelationId == groupId);
        }

        public ContactInfo GetExchangeGroupByMailAddress(string mailAccount, string mailAddress)
        {
            var type = (int)ContactType.exchangeGroup;
            return Get(c => c.MailAccount == mailAccount && c.MailAddress == mailAddress && c.Type == type);
        }

        public List<ContactInfo> GetByLastUpdate(string mailAccount, DateTime lastUpdate)
        {
            // Strictly after lastUpdate, so a row stamped at exactly that time is not returned
            // again.
            return GetList(c => c.MailAccount == mailAccount && c.UpdateTime > lastUpdate);
        }

        /// <summary>
        /// The account's contact rows of the group groupId (RelationId), not its members' contacts.
        /// </summary>
        public List<ContactInfo> GetListByGroupId(string mailAccount, string groupId)
        {
            return GetList(c => c.MailAccount == mailAccount && c.RelationId == groupId);
        }

        public List<ContactGroup> GetContactJoinGroup(string mailAccount)
        {
            // Every status except REFUSE, so pending invitations are included.
            return GetContactGroups(mailAccount, "c.Status <> ?", BranenorGroupAllowStatus.REFUSE);
        }

        /// <summary>
        /// Groups the account was invited to and has not answered yet.
        /// </summary>
        public List<ContactGroup> GetAllNewContactGroup(string mailAccount)
        {
            return GetContactGroups(mailAccount, "c.Status = ?", BranenorGroupAllowStatus.INVITE);
        }

        public int GetNewGroupCount(string mailAccount)
        {
            // Loads the invitation rows and counts them in memory.
            return LogHelper.OperateInt(() => GetAllNewContactGroup(mailAccount).Count, "ContactBLL_GetNewGroupCount");
        }

        private List<ContactGroup> GetContactGroups(string mailAccount, string condition, BranenorGroupAllowStatus status)
        {
            return LogHelper.OperateList(() =>
            {
                // Only Group contacts whose RelationId matches a group Id come back; condition is
                // a fixed fragment from the two callers, and the three "?" take account, type and
                // status in that order.
                var sql = $"select c.MailAccount, c.MailAddress, c.PhoneNumber, c.Remarks, c.NamePinYin, c.NameInitials, c.NameFirstLetter, c.Type, c.RelationId, c.Status, g.GroupName, g.GroupCreateMailAccount from {_tableName} c join BranenorGroupInfo g on g.Id = c.RelationId where c.MailAccount = ? and c.Type = ? and {condition}";
                return _repository.GetList<ContactGroup>(sql, mailAccount, ContactType.Group, status);
            }, "ContactBLL_GetContactGroups");
        }

        /// <summary>
        /// The account's Exchange groups; with onlyDisplayed, those shown in the list only.
        /// </summary>
        public List<ContactInfo> GetDisplayExchangeGroup(string mailAccount, bool onlyDisplayed)
        {
            var type = (int)ContactType.exchangeGroup;
            return onlyDisplayed
                ? GetList(c => c.MailAccount == mailAccount && c.Type == type && c.IsDisplay)
                : GetList(c => c.MailAccount == mailAccount && c.Type == type);
        }

        /// <summary>
        /// Contacts whose public keys were (or were not yet) pulled automatically.
        /// </summary>
        public List<ContactInfo> GetContactsByHasCert(string mailAccount, bool hasAutoPulled)
        {
            return GetList(c => c.MailAccount == mailAccount && c.HasAutoPulled == hasAutoPulled);
        }

        /// <summary>
        /// Person contacts whose public keys are not pulled yet and that have no key stored.
        /// </summary>
        public List<ContactInfo> NeedPullPublicKeyEmails(string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                // Person contacts only: both group types are excluded, empty addresses skipped,
                // and any address already present as a CerEmail is left out, whatever account
                // stored that certificate.
                return _repository.GetList<ContactInfo>($"select * from {_tableName} where MailAccount = ? and HasAutoPulled = 0 and Type not in (?, ?) and MailAddress <> '' and MailAddress not in (select CerEmail from CertPublicKeyInfo)",
                    mailAccount, ContactType.Group, ContactType.exchangeGroup);
            }, "ContactBLL_NeedPullPublicKeyEmails");
        }

        public List<string> GetDistinctEmail()
        {
            // Across all accounts; Distinct compares exactly, so addresses differing only in case
            // are both kept.
            return LogHelper.OperateList(() => _repository.GetAll<ContactInfo>().Select(c => c.MailAddress).Where(a => !string.IsNullOrEmpty(a)).Distinct().ToList(), "ContactBLL_GetDistinctEmail");
        }

        /// <summary>
        /// Adds the contact, or updates the account's row whose address (or, for a group or a
        /// company member, RelationId) is key, stamped with the time of the change (what the contact upload sends).
        /// </summary>
        public bool SaveContactsInfo(ContactInfo contact, string mailAccount, string key, bool isGroup)
        {
            return LogHelper.OperateBool(() =>
            {
                // The caller's object is changed here: its account, time and, on update, Id are
                // set.
                contact.MailAccount = mailAccount;
                contact.UpdateTime = DateTime.Now;
                // For a person, key may equal either the address or RelationId, so a row saved
                // under a relation id is found too.
                var old = isGroup
                    ? Get(c => c.MailAccount == mailAccount && c.RelationId == key)
                    : Get(c => c.MailAccount == mailAccount && (c.MailAddress == key || c.RelationId == key));
                if (old == null)
                {
                    return _repository.Add(contact) > 0;
                }
                // Taking the old Id makes Update target the existing row instead of a second row
                // being added for the same key.
                contact.Id = old.Id;
                return _repository.Update(contact) > 0;
            }, "ContactBLL_SaveContactsInfo");
        }

        public bool UpdateAutoPullFlag(string mailAccount, string mailAddress)
        {
            // Marks the pull done for that address only; false when no row of the account had it.
            return LogHelper.OperateBool(() => _repository.Execute<ContactInfo>($"update {_tableName} set HasAutoPulled = 1 where MailAccount = ? and MailAddress = ?", mailAccount, mailAddress) > 0, "ContactBLL_UpdateAutoPullFlag");
        }

        public bool UpdateNotified(string mailAccount, string mailAddress, bool isNotified, bool isRunInTransaction = false)
        {
            // False when no row matched; isRunInTransaction is handed to LogHelper.OperateBool.
            return LogHelper.OperateBool(() => _repository.Execute<ContactInfo>($"update {_tableName} set IsNotified = ? where MailAccount = ? and MailAddress = ?", isNotified, mailAccount, mailAddress) > 0, "ContactBLL_UpdateNotified", isRunInTransaction);
        }

        public bool DeleteAllByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            // Removes every contact of the account, group contacts included; false when there were
            // none.
            return LogHelper.OperateBool(() => _repository.Delete<ContactInfo>("MailAccount", mailAccount) > 0, "ContactBLL_DeleteAllByMailAccount", isRunInTransaction);
        }
    }
}
