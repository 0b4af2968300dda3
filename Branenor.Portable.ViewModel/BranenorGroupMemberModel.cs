/*
 * A group-member row for a bindable list, copied from and back to BranenorGroupMemberInfo; only
 * IsSelected raises change notifications, so setting the other properties updates no binding.
 */
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel.NotifyProperty;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 群成员列表项
    /// </summary>
    public class BranenorGroupMemberModel : NotifyPropertyChanged
    {
        private bool isSelected;

        public BranenorGroupMemberModel()
        {
        }

        public BranenorGroupMemberModel(BranenorGroupMemberInfo info)
        {
            Id = info.Id;
            MailGroupId = info.MailGroupId;
            NickName = info.NickName;
            MailAddress = info.MailAddress;
            Status = info.Status;
            IsUpload = info.IsUpload;
            ServerData = info.ServerData;
            ShowName = string.IsNullOrEmpty(info.NickName) ? info.MailAddress : info.NickName + "(" + info.MailAddress + ")";
        }

        public int Id { get; set; }
        public string MailGroupId { get; set; }
        public string NickName { get; set; }
        public string MailAddress { get; set; }
        public string ShowName { get; set; }
        public int Status { get; set; }
        public int IsUpload { get; set; }
        public string ServerData { get; set; }
        public bool IsGroupCreater { get; set; }
        public int CertNum { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            // Raises the event only on a real change, so setting the same value twice notifies
            // once.
            set { if (!value.Equals(isSelected)) { isSelected = value; OnPropertyChanged("IsSelected"); } }
        }

        public BranenorGroupMemberInfo ToGroupMemberInfo()
        {
            // ShowName, IsGroupCreater, CertNum and IsSelected are not carried into the info
            // object.
            return new BranenorGroupMemberInfo
            {
                Id = Id,
                MailGroupId = MailGroupId,
                NickName = NickName,
                MailAddress = MailAddress,
                Status = Status,
                IsUpload = IsUpload,
                ServerData = ServerData
            };
        }
    }
}
