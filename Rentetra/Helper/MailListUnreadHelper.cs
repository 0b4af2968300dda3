using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;

namespace Rentetra.Helper
{
    /// <summary>
    /// The mail list's Unread tab: the same paging and resolving as the Encrypted tab, over the
    /// folder's unread mails.
    /// </summary>
    public class MailListUnreadHelper : MailListEncryptedHelper
    {
        public ObservableCollection<MailListModel> UnreadMailListCollection => EncryptedMailListCollection;

        protected override List<MailInfo> GetNewMails(int folderId, DateTime syncDate, int count)
        {
            return CollectUnread(_mailBLL.GetNewMails(folderId, syncDate, count), folderId, syncDate, count);
        }

        protected override List<MailInfo> GetHistoryMails(int folderId, MailInfo lastMail, DateTime syncDate, int count)
        {
            return CollectUnread(_mailBLL.GetHistoryMails(folderId, lastMail.Uid, syncDate, lastMail.MailDate, count), folderId, syncDate, count);
        }

        /// <summary>
        /// Reads page after page until count unread mails are found or the folder ends; the next
        /// page then starts after the last unread mail returned.
        /// </summary>
        private List<MailInfo> CollectUnread(List<MailInfo> page, int folderId, DateTime syncDate, int count)
        {
            var unread = new List<MailInfo>();
            while (page != null && page.Count > 0)
            {
                unread.AddRange(page.Where(IsUnread));
                if (unread.Count >= count || page.Count < count)
                    break;
                var last = page.Last();
                page = _mailBLL.GetHistoryMails(folderId, last.Uid, syncDate, last.MailDate, count);
            }
            return unread.Take(count).ToList();
        }

        private static bool IsUnread(MailInfo mail)
        {
            return mail.ReadStatus == MailReadStatus.Unread || mail.ReadStatus == MailReadStatus.LocalMarkUnread;
        }
    }
}
