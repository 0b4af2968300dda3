/*
 * Reads and removes the member rows of a group, keyed by group id and member address, and lists
 * the members whose IsUpload still holds the not-uploaded value.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 群成员
    /// </summary>
    public class BranenorGroupMemberBLL : BaseBLL<BranenorGroupMemberInfo>
    {
        public List<BranenorGroupMemberInfo> GetByGroupId(string groupId)
        {
            return LogHelper.OperateList(() => _repository.GetList<BranenorGroupMemberInfo>(m => m.MailGroupId == groupId), "BranenorGroupMemberBLL_GetByGroupId");
        }

        public BranenorGroupMemberInfo GetByEmail(string groupId, string mailAddress)
        {
            return LogHelper.OperateT(() => _repository.Get<BranenorGroupMemberInfo>(m => m.MailGroupId == groupId && m.MailAddress == mailAddress), "BranenorGroupMemberBLL_GetByEmail");
        }

        public List<BranenorGroupMemberInfo> GetNeedUpload(string groupId)
        {
            // IsUpload is an int field, so the enum is cast once before the query compares against
            // it.
            var notUploaded = (int)IsUploadEnum.NOT_UPLOADED;
            return LogHelper.OperateList(() => _repository.GetList<BranenorGroupMemberInfo>(m => m.MailGroupId == groupId && m.IsUpload == notUploaded), "BranenorGroupMemberBLL_GetNeedUpload");
        }

        public bool DelAllByGroupId(string groupId)
        {
            // Deletes all member rows of the group; false when the group had none, so false alone
            // does not mean a failure.
            return LogHelper.OperateBool(() => _repository.Delete<BranenorGroupMemberInfo>("MailGroupId", groupId) > 0, "BranenorGroupMemberBLL_DelAllByGroupId");
        }
    }
}
