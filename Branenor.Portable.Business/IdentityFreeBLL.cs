/*
 * Finds the free identity record that matches both the mail account and the FreeID.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 免费身份认证记录
    /// </summary>
    public class IdentityFreeBLL : BaseBLL<IdentityFreeInfo>
    {
        public IdentityFreeInfo GetByFreeID(string mailAccount, string freeId)
        {
            return LogHelper.OperateT(() => _repository.Get<IdentityFreeInfo>(f => f.MailAccount == mailAccount && f.FreeID == freeId), "IdentityFreeBLL_GetByFreeID");
        }
    }
}
