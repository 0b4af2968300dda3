/*
 * Two bindable dropdown items for account sync settings: one pairs a PullMailDays value with its
 * display text, the other a MailRefreshFrequency value. Each raises change notifications for its
 * display text and its IsShow flag only when the value changes. ItemText is a plain property and
 * raises none.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;

namespace Rentetra.ViewModel
{
    public class SyncMailModel : Branenor.Portable.ViewModel.NotifyProperty.NotifyPropertyChanged
    {
        /// <summary>
        /// 下拉框值
        /// </summary>
        public PullMailDays ItemText { get; set; }

        private string itemName;

        /// <summary>
        /// 展现的值 10、15 Days
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            // Compares with the stored text and notifies only on a change.
            set { if (!value.Equals(itemName)) { itemName = value; OnPropertyChanged("ItemName"); } }
        }

        private bool isShow;

        /// <summary>
        /// 是否需要禁用
        /// </summary>
        public bool IsShow { get { return isShow; } set { if (!value.Equals(isShow)) { isShow = value; OnPropertyChanged("IsShow"); } } }
    }

    /// <summary>
    /// Same shape as SyncMailModel, but the value is a refresh interval rather than a number of
    /// days.
    /// </summary>
    public class SyncMailPullModel : Branenor.Portable.ViewModel.NotifyProperty.NotifyPropertyChanged
    {
        /// <summary>
        /// 下拉框值
        /// </summary>
        public MailRefreshFrequency ItemText { get; set; }

        private string itemName;

        /// <summary>
        /// 展现的值 Every 10mins、15mins
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            set { if (!value.Equals(itemName)) { itemName = value; OnPropertyChanged("ItemName"); } }
        }

        private bool isShow;

        /// <summary>
        /// 是否需要禁用
        /// </summary>
        public bool IsShow { get { return isShow; } set { if (!value.Equals(isShow)) { isShow = value; OnPropertyChanged("IsShow"); } } }
    }
}
