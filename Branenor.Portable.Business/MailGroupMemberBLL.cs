/*
 * Lists the member rows of one mail group, selected by the group's id.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;
using Branenor.Portable.Common;
using Branenor.Portable.ViewModel;

namespace Branenor.Portable.Business
{
    public class MailGroupMemberBLL : BaseBLL<MailGroupMemberInfo>
    {
        /// <summary>
        /// 查询分组下的所有联系人
        /// </summary>
        /// <param name="mailGroupId"></param>
        /// <returns></returns>
        public List<MailGroupMemberInfo> GetListByGroupId(int mailGroupId)
        {
            return LogHelper.OperateList(() =>
            {
                // Matches MailGroupId exactly, so an id that no member row carries matches no
                // rows.
                return _repository.GetList<MailGroupMemberInfo>(r => r.MailGroupId == mailGroupId);
            }, "GetListByGroupId");
        }
    }
}
