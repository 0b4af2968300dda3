/*
 * Deletes every IP black list row of an account; the result is true only when at least one row was
 * removed.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// IP 黑名单
    /// </summary>
    public class BlackIPListBLL : BaseBLL<BlackIPList>
    {
        public bool DeleteByAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() => _repository.Delete<BlackIPList>("MailAccount", mailAccount) > 0, "BlackIPListBLL_DeleteByAccount");
        }
    }
}
