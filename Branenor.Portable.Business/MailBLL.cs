/*
 * Stores and queries the local copy of mails for listing, paging, searching, counting and
 * recording local changes. A mail is located by its folder id together with its server Uid. Most
 * queries are SQL text against the entity table with "?" placeholders bound by position, so each
 * argument list must follow its placeholders from left to right. The private helpers
 * ExecuteByUids, ExecuteById, GetUids and Count hold the shared update, uid lookup and count
 * patterns. Local changes live as flags (LocalMark read and star states, NewFolderId,
 * IsSoftDelete) that the GetAllUid and GetListWithMoveFlag queries return and UpdateMovedFlag
 * resets.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮件。A mail is found by its folder and server Uid; a mail moved here and not yet on the
    /// server keeps its folder and has NewFolderId set, one deleted here has IsSoftDelete set.
    /// </summary>
    public class MailBLL : BaseBLL<MailInfo>
    {
        /// <summary>
        /// Mails shown in a folder's list, newest first.
        /// </summary>
        private const string ListCondition = "((MailFolderId = ? and NewFolderId = 0) or NewFolderId = ?) and IsSoftDelete = 0 and IsFiltered <> 1 and MailDate >= ?";

        /// <summary>
        /// Builds the placeholder list for an IN clause, so Marks(3) gives "?,?,?". Callers test
        /// for an empty uid list first, because Marks(0) is empty and would leave "in ()".
        /// </summary>
        private static string Marks(int count)
        {
            return string.Join(",", Enumerable.Repeat("?", count));
        }

        /// <summary>
        /// Orders bound values the way the uid statements expect: set value, then folder id, then
        /// each uid. Null arguments are dropped, which lets DeleteListByUids bind only its folder
        /// id; Args(true, 5, ["10", "11"]) gives [true, 5, "10", "11"].
        /// </summary>
        private static object[] Args(object first, object second, IEnumerable<string> uids)
        {
            return new[] { first, second }.Where(a => a != null).Concat(uids.Cast<object>()).ToArray();
        }

        /// <summary>
        /// setSql must hold exactly one "?", bound to value. Returns false without touching the
        /// table when uids is null or empty; otherwise true when at least one row changed. The
        /// operation name is built from setSql.
        /// </summary>
        private bool ExecuteByUids(string setSql, object value, int folderId, List<string> uids, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                if (uids == null || uids.Count == 0)
                {
                    return false;
                }
                var sql = $"update {_tableName} set {setSql} where MailFolderId = ? and Uid in ({Marks(uids.Count)})";
                return _repository.Execute<MailInfo>(sql, Args(value, folderId, uids)) > 0;
            }, "MailBLL_" + setSql, isRunInTransaction);
        }

        /// <summary>
        /// values fill setSql's placeholders in order and id is appended last for the where clause,
        /// so UpdateMailSendStatus binds [sendStatus, id]. The number of values must equal the "?"
        /// count in setSql.
        /// </summary>
        private bool ExecuteById(string setSql, int id, params object[] values)
        {
            return LogHelper.OperateBool(() =>
            {
                return _repository.Execute<MailInfo>($"update {_tableName} set {setSql} where Id = ?", values.Concat(new object[] { id }).ToArray()) > 0;
            }, "MailBLL_" + setSql);
        }

        /// <summary>
        /// folderId is bound first and args fill condition's placeholders after it; whole rows are
        /// read and only their Uid is kept.
        /// </summary>
        private List<string> GetUids(int folderId, string condition, params object[] args)
        {
            return LogHelper.OperateList(() =>
            {
                return _repository.GetList<MailInfo>($"select * from {_tableName} where MailFolderId = ? and {condition}", new object[] { folderId }.Concat(args).ToArray())
                    .Select(m => m.Uid).ToList();
            }, "MailBLL_GetUids");
        }

        /// <summary>
        /// The result is the length of the returned row list; args fill condition's placeholders in
        /// order.
        /// </summary>
        private int Count(string condition, params object[] args)
        {
            return LogHelper.OperateInt(() =>
            {
                return _repository.GetList<MailInfo>($"select * from {_tableName} where {condition}", args).Count;
            }, "MailBLL_Count");
        }

        /// <summary>
        /// A Uid alone does not locate a mail here: this lookup, like every update by Uid, also
        /// matches MailFolderId.
        /// </summary>
        public MailInfo GetByUid(int folderId, string uid)
        {
            return LogHelper.OperateT(() => _repository.Get<MailInfo>(m => m.MailFolderId == folderId && m.Uid == uid), "MailBLL_GetByUid");
        }

        /// <summary>
        /// Returns every stored row of the folder, soft-deleted mails and those flagged to move
        /// away included.
        /// </summary>
        public List<MailInfo> GetListByFolderId(int folderId)
        {
            return LogHelper.OperateList(() => _repository.GetList<MailInfo>(m => m.MailFolderId == folderId), "MailBLL_GetListByFolderId");
        }

        /// <summary>
        /// The folder's mails, with those moved here and without those moved away or deleted here.
        /// </summary>
        public List<MailInfo> GetListByFolderIdNew(int folderId)
        {
            return LogHelper.OperateList(() =>
            {
                // folderId is bound twice: once for rows still in the folder with no pending move,
                // once for rows flagged to move here from another folder.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where ((MailFolderId = ? and NewFolderId = 0) or NewFolderId = ?) and IsSoftDelete = 0", folderId, folderId);
            }, "MailBLL_GetListByFolderIdNew");
        }

        public List<MailInfo> GetListBeforeDate(string mailAccount, DateTime date)
        {
            // Spans all folders of the account; the date itself is excluded.
            return LogHelper.OperateList(() => _repository.GetList<MailInfo>(m => m.MailAccount == mailAccount && m.MailDate < date), "MailBLL_GetListBeforeDate");
        }

        public List<MailInfo> GetListWithMoveFlag(string mailAccount)
        {
            // Returns mails with a pending local move, whatever folder they sit in; NewFolderId 0
            // means no move is pending.
            return LogHelper.OperateList(() => _repository.GetList<MailInfo>(m => m.MailAccount == mailAccount && m.NewFolderId > 0), "MailBLL_GetListWithMoveFlag");
        }

        /// <summary>
        /// Mails of the folder whose body is not stored yet.
        /// </summary>
        public List<MailInfo> GetListWithoutBody(int folderId)
        {
            return LogHelper.OperateList(() =>
            {
                // A mail counts as without body when no MailBodyInfo row carries its Id as MailId.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where MailFolderId = ? and Id not in (select MailId from MailBodyInfo)", folderId);
            }, "MailBLL_GetListWithoutBody");
        }

        public List<MailInfo> GetNewMails(int folderId, DateTime syncDate, int count)
        {
            return LogHelper.OperateList(() =>
            {
                // ListCondition takes folderId, folderId and syncDate in that order, then count
                // fills the limit; only mails dated on or after syncDate appear, newest first,
                // with Uid breaking ties.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where {ListCondition} order by MailDate desc, Uid desc limit ?", folderId, folderId, syncDate, count);
            }, "MailBLL_GetNewMails");
        }

        /// <summary>
        /// The page after the mail (lastMailDate, lastUid), in the list's order (MailDate, then Uid, descending).
        /// </summary>
        public List<MailInfo> GetHistoryMails(int folderId, string lastUid, DateTime syncDate, DateTime lastMailDate, int count)
        {
            return LogHelper.OperateList(() =>
            {
                // Keyset paging on (MailDate, Uid): if the last page ended at a mail dated D with
                // Uid "57", the next rows are older than D, or dated D with a Uid below "57", so
                // mails sharing a date are neither repeated nor skipped.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where {ListCondition} and (MailDate < ? or (MailDate = ? and Uid < ?)) order by MailDate desc, Uid desc limit ?", folderId, folderId, syncDate, lastMailDate, lastMailDate, lastUid, count);
            }, "MailBLL_GetHistoryMails");
        }

        public List<MailInfo> GetNewEncryptMails(int folderId, DateTime syncDate, int count)
        {
            return LogHelper.OperateList(() =>
            {
                // The two security types fill "in (?, ?)" between syncDate and count, keeping only
                // Encrypt and SignAndEncrypt mails.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where {ListCondition} and SecurityType in (?, ?) order by MailDate desc, Uid desc limit ?", folderId, folderId, syncDate, SecurityType.Encrypt, SecurityType.SignAndEncrypt, count);
            }, "MailBLL_GetNewEncryptMails");
        }

        public List<MailInfo> GetHistoryEncryptMails(int folderId, string lastUid, DateTime syncDate, DateTime lastMailDate, int count)
        {
            return LogHelper.OperateList(() =>
            {
                // Arguments run folder, folder, syncDate, the paging key (date, date, uid), the
                // two security types, then count, in placeholder order.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where {ListCondition} and (MailDate < ? or (MailDate = ? and Uid < ?)) and SecurityType in (?, ?) order by MailDate desc, Uid desc limit ?", folderId, folderId, syncDate, lastMailDate, lastMailDate, lastUid, SecurityType.Encrypt, SecurityType.SignAndEncrypt, count);
            }, "MailBLL_GetHistoryEncryptMails");
        }

        /// <summary>
        /// sql is built by the caller with "?" for the sync date and then one "?" per searched
        /// column (textCount of them), all bound to the same text.
        /// </summary>
        public List<MailInfo> SearchByFilterAndText(string sql, DateTime syncDate, string text, int textCount)
        {
            return LogHelper.OperateList(() =>
            {
                // With textCount 3 the bound values are [syncDate, text, text, text].
                return _repository.GetList<MailInfo>(sql, new object[] { syncDate }.Concat(Enumerable.Repeat<object>(text, textCount)).ToArray());
            }, "MailBLL_SearchByFilterAndText");
        }

        public List<MailInfo> SearchHistoryByFilterAndText(string sql, DateTime syncDate, DateTime lastMailDate, string lastUid, string text, int textCount)
        {
            return LogHelper.OperateList(() =>
            {
                // The caller's sql must order its placeholders as syncDate, lastMailDate twice and
                // lastUid, the paging key of GetHistoryMails, followed by textCount copies of
                // text.
                return _repository.GetList<MailInfo>(sql, new object[] { syncDate, lastMailDate, lastMailDate, lastUid }.Concat(Enumerable.Repeat<object>(text, textCount)).ToArray());
            }, "MailBLL_SearchHistoryByFilterAndText");
        }

        public List<MailInfo> GetSectigoCertMail(string subject, string subject2, string fromAccount, string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                // Each term is wrapped in % for a LIKE contains-match, so a % or _ inside a term
                // also acts as a wildcard; either subject may match, while the sender must contain
                // fromAccount.
                return _repository.GetList<MailInfo>($"select * from {_tableName} where MailAccount = ? and MailFrom like ? and (Subject like ? or Subject like ?) order by MailDate desc",
                    mailAccount, "%" + fromAccount + "%", "%" + subject + "%", "%" + subject2 + "%");
            }, "MailBLL_GetSectigoCertMail");
        }

        public MailInfo GetEarliestMail(int folderId)
        {
            // Ascending MailDate, so the folder's oldest stored mail comes back.
            return LogHelper.OperateT(() => _repository.FindWithQuery<MailInfo>($"select * from {_tableName} where MailFolderId = ? order by MailDate limit 1", folderId), "MailBLL_GetEarliestMail");
        }

        public MailInfo GetMaxUidMail(int folderId)
        {
            // Uid is cast to integer to sort numerically: as text "9" ranks above "10", cast it
            // ranks below.
            return LogHelper.OperateT(() => _repository.FindWithQuery<MailInfo>($"select * from {_tableName} where MailFolderId = ? order by cast(Uid as integer) desc limit 1", folderId), "MailBLL_GetMaxUidMail");
        }

        public List<string> GetAllUidByAccount(string mailAccount)
        {
            return LogHelper.OperateList(() => _repository.GetList<MailInfo>(m => m.MailAccount == mailAccount).Select(m => m.Uid).ToList(), "MailBLL_GetAllUidByAccount");
        }

        /// <summary>
        /// Uids of the folder's mails since date; for drafts every stored draft counts, whatever its date.
        /// </summary>
        public List<string> GetAllUidAfterDate(int folderId, DateTime date, bool isDrafts)
        {
            // "1 = 1" always holds, so GetUids' "and {condition}" stays valid SQL while filtering
            // nothing.
            return isDrafts ? GetUids(folderId, "1 = 1") : GetUids(folderId, "MailDate >= ?", date);
        }

        public List<MailInfo> GetAllUidByDeleteFlag(int folderId, bool isSoftDelete)
        {
            // Returns whole rows, not uids; with isSoftDelete true these are the folder's mails
            // deleted here.
            return LogHelper.OperateList(() => _repository.GetList<MailInfo>(m => m.MailFolderId == folderId && m.IsSoftDelete == isSoftDelete), "MailBLL_GetAllUidByDeleteFlag");
        }

        /// <summary>
        /// Uids marked read (true) or unread (false) here and not yet on the server.
        /// </summary>
        public List<string> GetAllUidBySoftReadFlag(int folderId, bool isRead)
        {
            // Only the LocalMark states match, so rows already in the server's read or unread
            // state are left out.
            return GetUids(folderId, "ReadStatus = ?", isRead ? MailReadStatus.LocalMarkRead : MailReadStatus.LocalMarkUnread);
        }

        public List<string> GetAllUidBySoftStarFlag(int folderId, bool isStar)
        {
            return GetUids(folderId, "StarStatus = ?", isStar ? MailStarStatus.LocalMarkStar : MailStarStatus.LocalMarkCancelStar);
        }

        public List<string> GetAllUidWithStarFlag(int folderId)
        {
            // Counts a star known from the server and a star set here alike.
            return GetUids(folderId, "StarStatus in (?, ?)", MailStarStatus.Star, MailStarStatus.LocalMarkStar);
        }

        public List<string> GetAllUnreadUid(int folderId)
        {
            // Unread covers both the server's state and a local mark as unread; soft-deleted rows
            // are not excluded.
            return GetUids(folderId, "ReadStatus in (?, ?)", MailReadStatus.Unread, MailReadStatus.LocalMarkUnread);
        }

        public int GetMailCount(int folderId)
        {
            // Counts every row of the folder, soft-deleted and moved-away mails included.
            return Count("MailFolderId = ?", folderId);
        }

        public int GetUnreadCountForFolder(string mailAccount, int folderId)
        {
            // Unlike GetAllUnreadUid, soft-deleted rows are left out here.
            return Count("MailAccount = ? and MailFolderId = ? and IsSoftDelete = 0 and ReadStatus in (?, ?)", mailAccount, folderId, MailReadStatus.Unread, MailReadStatus.LocalMarkUnread);
        }

        public int GetCountOfDrafts(string mailAccount, int folderId)
        {
            // Counts the folder's rows not soft-deleted, whatever their read or send state;
            // GetCountOfOutbox runs the same query.
            return Count("MailAccount = ? and MailFolderId = ? and IsSoftDelete = 0", mailAccount, folderId);
        }

        public int GetCountOfOutbox(string mailAccount, int folderId)
        {
            return Count("MailAccount = ? and MailFolderId = ? and IsSoftDelete = 0", mailAccount, folderId);
        }

        /// <summary>
        /// Mails of any account that failed for want of a network and wait to be sent again.
        /// </summary>
        public int GetCountOfOutboxForSendFailed()
        {
            return Count("SendStatus = ?", MailSendStatus.NoNetWorkSendFailed);
        }

        /// <summary>
        /// Unread mails in the account's inbox.
        /// </summary>
        public int GetCountOfUnread(string mailAccount)
        {
            // The subquery picks the account's folders whose attribute is Inbox, so mailAccount is
            // bound twice: once for the mail rows and once for the folder rows.
            return Count("MailAccount = ? and IsSoftDelete = 0 and ReadStatus in (?, ?) and MailFolderId in (select Id from MailFolderInfo where MailAccount = ? and FolderAttribute = ?)",
                mailAccount, MailReadStatus.Unread, MailReadStatus.LocalMarkUnread, mailAccount, FolderAttributeType.Inbox);
        }

        public bool UpdateReadStatusByUid(int folderId, string uid, MailReadStatus readStatus, bool isRunInTransaction = false)
        {
            // The single uid is wrapped in a list so ExecuteByUids does the work; the transaction
            // flag is passed through.
            return ExecuteByUids("ReadStatus = ?", readStatus, folderId, new List<string> { uid }, isRunInTransaction);
        }

        /// <summary>
        /// With firstReadTime the mails also keep when they were first read.
        /// </summary>
        public bool UpdateReadStatusByUids(int folderId, List<string> uids, MailReadStatus readStatus, DateTime? firstReadTime = null)
        {
            var result = ExecuteByUids("ReadStatus = ?", readStatus, folderId, uids);
            // FirstReadTime is written only when the status update changed a row, and its own
            // outcome does not affect the returned value; the two updates are separate calls.
            if (result && firstReadTime.HasValue)
            {
                ExecuteByUids("FirstReadTime = ?", firstReadTime.Value, folderId, uids);
            }
            return result;
        }

        public bool UpdateStarStatusByUids(int folderId, List<string> uids, MailStarStatus starStatus)
        {
            return ExecuteByUids("StarStatus = ?", starStatus, folderId, uids);
        }

        public bool DeleteSoftByUid(int folderId, string uid)
        {
            return DeleteSoftListByUids(folderId, new List<string> { uid });
        }

        public bool DeleteSoftListByUids(int folderId, List<string> uids)
        {
            // The row stays stored with IsSoftDelete set, so queries testing IsSoftDelete = 0 stop
            // showing it; DeleteListByUids removes rows outright.
            return ExecuteByUids("IsSoftDelete = ?", true, folderId, uids);
        }

        /// <summary>
        /// Marks the mails to be moved to newFolderId on the next synchronization.
        /// </summary>
        public bool UpdateListMovedFlag(int folderId, int newFolderId, List<string> uids)
        {
            // Only NewFolderId changes and MailFolderId stays, so GetListByFolderIdNew shows the
            // mail under newFolderId, hides it under folderId, and GetListWithMoveFlag returns it.
            return ExecuteByUids("NewFolderId = ?", newFolderId, folderId, uids);
        }

        /// <summary>
        /// After the server moved mail uid of folderId to moveToFolderId under newUid.
        /// </summary>
        public bool UpdateMovedFlag(int moveToFolderId, int folderId, string newUid, string uid)
        {
            return LogHelper.OperateBool(() =>
            {
                // Destination folder and new uid fill the set clause, source folder and old uid
                // the where clause; resetting NewFolderId to 0 makes the row an ordinary mail of
                // moveToFolderId.
                return _repository.Execute<MailInfo>($"update {_tableName} set MailFolderId = ?, Uid = ?, NewFolderId = 0 where MailFolderId = ? and Uid = ?", moveToFolderId, newUid, folderId, uid) > 0;
            }, "MailBLL_UpdateMovedFlag");
        }

        public bool UpdateFolderId(int folderId, string uid, int newFolderId)
        {
            // Moves the row at once by rewriting MailFolderId, with no pending-move flag;
            // newFolderId is the set value and folderId picks the current row.
            return ExecuteByUids("MailFolderId = ?", newFolderId, folderId, new List<string> { uid });
        }

        public bool DeleteListByUids(int folderId, List<string> uids)
        {
            return LogHelper.OperateBool(() =>
            {
                if (uids == null || uids.Count == 0)
                {
                    return false;
                }
                // Passing null as the second value makes Args bind the folder id followed by the
                // uids.
                return _repository.Execute<MailInfo>($"delete from {_tableName} where MailFolderId = ? and Uid in ({Marks(uids.Count)})", Args(folderId, null, uids)) > 0;
            }, "MailBLL_DeleteListByUids");
        }

        public bool DeleteById(int id, bool isRunInTransaction = false)
        {
            // Delegates to the inherited Delete with the same id and transaction flag.
            return Delete(id, isRunInTransaction);
        }

        public bool DeleteAllByFolderId(int folderId, bool isRunInTransaction = false)
        {
            // Removes all rows of the folder, whatever their flags; true when any row was removed.
            return LogHelper.OperateBool(() => _repository.Delete<MailInfo>("MailFolderId", folderId) > 0, "MailBLL_DeleteAllByFolderId", isRunInTransaction);
        }

        public bool DeleteAllByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() => _repository.Delete<MailInfo>("MailAccount", mailAccount) > 0, "MailBLL_DeleteAllByMailAccount", isRunInTransaction);
        }

        public bool UpdateMailSendStatus(int id, MailSendStatus sendStatus)
        {
            return ExecuteById("SendStatus = ?", id, sendStatus);
        }

        /// <summary>
        /// Every mail of the folder (the outbox) takes sendStatus.
        /// </summary>
        public bool UpdateMailSendStatusNew(int folderId, MailSendStatus sendStatus)
        {
            // Unlike UpdateMailSendStatus, this changes every row of the folder, soft-deleted ones
            // included.
            return LogHelper.OperateBool(() => _repository.Execute<MailInfo>($"update {_tableName} set SendStatus = ? where MailFolderId = ?", sendStatus, folderId) > 0, "MailBLL_UpdateMailSendStatusNew");
        }

        public bool UpdateMailMimeMessagePath(int id, string mimeMessagePath, int securityType, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() => _repository.Execute<MailInfo>($"update {_tableName} set MimeMessagePath = ?, SecurityType = ? where Id = ?", mimeMessagePath, securityType, id) > 0, "MailBLL_UpdateMailMimeMessagePath", isRunInTransaction);
        }

        public bool UpdatePathWithGroup(int id, string mimeMessagePath, string group, int securityType, bool isRunInTransaction = false)
        {
            // Group is quoted because GROUP is an SQL keyword and would not parse as a bare column
            // name.
            return LogHelper.OperateBool(() => _repository.Execute<MailInfo>($"update {_tableName} set MimeMessagePath = ?, \"Group\" = ?, SecurityType = ? where Id = ?", mimeMessagePath, group, securityType, id) > 0, "MailBLL_UpdatePathWithGroup", isRunInTransaction);
        }

        public bool UpdateSaveAttach(int id)
        {
            return ExecuteById("isSaveAttach = ?", id, true);
        }

        public bool UpdateScanFlag(int id)
        {
            return ExecuteById("HasScanned = ?", id, true);
        }

        public bool UpdateUrlScanFlag(int id, bool isScanUrl)
        {
            return ExecuteById("IsScanUrl = ?", id, isScanUrl);
        }

        /// <summary>
        /// Keeps what resolving found, so the list shows it without resolving again.
        /// </summary>
        public bool UpdateResolveResultForList(int id, ResolveMailModel model)
        {
            // Ten placeholders take the ten model values after id in the same order;
            // ResloveSecurityType fills SecurityType and CertAlgType fills AlgType.
            return ExecuteById("SecurityType = ?, ResolveResult = ?, CertLevel = ?, MatchSenderSignCertEmail = ?, MatchSenderEncryptCertEmail = ?, MatchCurrentReceiverEncryptCertEmail = ?, TsaStatus = ?, CertAfterDate = ?, AlgType = ?, IsVP = ?",
                id, model.ResloveSecurityType, model.ResolveResult, model.CertLevel, model.MatchSenderSignCertEmail, model.MatchSenderEncryptCertEmail,
                model.MatchCurrentReceiverEncryptCertEmail, model.TsaStatus, model.CertAfterDate, model.CertAlgType, model.IsVP);
        }

        /// <summary>
        /// As for the list, with the signer's names and the verify and timestamp times.
        /// </summary>
        public bool UpdateResolveResultForDetail(int id, ResolveMailModel model)
        {
            // The second update runs only when the first changed a row, since && stops on false; a
            // null Tsa is stored as DateTime.MinValue.
            return UpdateResolveResultForList(id, model)
                && ExecuteById("CertCN = ?, CertO = ?, CertOU = ?, LastVerifytime = ?, TimestampDate = ?", id,
                    model.CertCn, model.CertO, model.CertOu, model.LastVerifytime, model.Tsa ?? DateTime.MinValue);
        }
    }
}
