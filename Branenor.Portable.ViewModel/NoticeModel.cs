/*
 * A notice row for a bindable list, filled once from NoticeInfo; only MsgReadStatus and IsSelected
 * raise change notifications.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel.NotifyProperty;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 通知列表项
    /// </summary>
    public class NoticeModel : NotifyPropertyChanged
    {
        private bool isSelected;
        private NoticeReadStatus msgReadStatus;

        public NoticeModel(NoticeInfo info)
        {
            Id = info.Id;
            MailAccount = info.MailAccount;
            MsgTitle = info.MsgTitle;
            MsgContent = info.MsgContent;
            MsgType = info.MsgType;
            MsgTime = info.MsgTime;
            // Written to the field, not the property, so construction raises no change event.
            msgReadStatus = info.MsgReadStatus;
        }

        public int Id { get; set; }
        public string MailAccount { get; set; }
        public string MsgTitle { get; set; }
        public string MsgContent { get; set; }
        public NoticeType MsgType { get; set; }
        public DateTime MsgTime { get; set; }

        public NoticeReadStatus MsgReadStatus
        {
            get { return msgReadStatus; }
            // Notifies only when the status really changes; setting the same status again triggers
            // nothing.
            set { if (!value.Equals(msgReadStatus)) { msgReadStatus = value; OnPropertyChanged("MsgReadStatus"); } }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { if (!value.Equals(isSelected)) { isSelected = value; OnPropertyChanged("IsSelected"); } }
        }
    }
}
