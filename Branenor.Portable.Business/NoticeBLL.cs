using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 通知
    /// </summary>
    public class NoticeBLL : BaseBLL<NoticeInfo>
    {
        /// <summary>
        /// A page of the account's notices older than dateTime (or, at the same time, with a smaller
        /// Id), newest first; id 0 with DateTime.MaxValue gives the first page.
        /// </summary>
        public List<NoticeInfo> GetNoticeInfos(string mailAccount, int takeCount, DateTime dateTime, int id)
        {
            return LogHelper.OperateList(() =>
            {
                return _repository.GetList<NoticeInfo>($"select * from {_tableName} where MailAccount = ? and (MsgTime < ? or (MsgTime = ? and Id < ?)) order by MsgTime desc, Id desc limit ?",
                    mailAccount, dateTime, dateTime, id == 0 ? int.MaxValue : id, takeCount);
            }, "NoticeBLL_GetNoticeInfos");
        }

        public List<NoticeInfo> GetNoticeInfosUnread(string mailAccount, NoticeType noticeType)
        {
            return LogHelper.OperateList(() => _repository.GetList<NoticeInfo>(n => n.MailAccount == mailAccount && n.MsgType == noticeType && n.MsgReadStatus == NoticeReadStatus.UNREAD), "NoticeBLL_GetNoticeInfosUnread");
        }

        /// <summary>
        /// How many of the account's notices are in the given read state (the notice tab's badge).
        /// </summary>
        public int GetCount(string mailAccount, NoticeReadStatus readStatus)
        {
            return LogHelper.OperateInt(() => _repository.GetList<NoticeInfo>(n => n.MailAccount == mailAccount && n.MsgReadStatus == readStatus).Count, "NoticeBLL_GetCount");
        }

        /// <summary>
        /// The number of notices updated (its caller logs a count of zero or less).
        /// </summary>
        public int UpdateALL(List<NoticeInfo> notices)
        {
            return LogHelper.OperateInt(() => _repository.UpdateAll(notices), "NoticeBLL_UpdateALL");
        }

        public bool UpdateRead(int id, int readStatus)
        {
            return LogHelper.OperateBool(() => _repository.Execute<NoticeInfo>($"update {_tableName} set MsgReadStatus = ? where Id = ?", readStatus, id) > 0, "NoticeBLL_UpdateRead");
        }

        public bool UpdateAllRead(string mailAccount, int readStatus)
        {
            return LogHelper.OperateBool(() => _repository.Execute<NoticeInfo>($"update {_tableName} set MsgReadStatus = ? where MailAccount = ?", readStatus, mailAccount) > 0, "NoticeBLL_UpdateAllRead");
        }

        /// <summary>
        /// Removes every notice of the account (when the account is deleted).
        /// </summary>
        public bool DeleteAll(string mailAccount)
        {
            return LogHelper.OperateBool(() => _repository.Delete<NoticeInfo>("MailAccount", mailAccount) > 0, "NoticeBLL_DeleteAll");
        }

        public bool DeleteAllByType(NoticeType noticeType)
        {
            return LogHelper.OperateBool(() => _repository.Delete<NoticeInfo>("MsgType", noticeType) > 0, "NoticeBLL_DeleteAllByType");
        }
    }
}
