/*
 * Queries and deletes the identity certificate requests stored for a mail account. The lists
 * filter on account and algorithm type, optionally keeping only certificates not yet installed.
 * Each call runs through LogHelper under its own operation name.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 身份证书申请
    /// </summary>
    public class IdentityCertBLL : BaseBLL<IdentityCertInfo>
    {
        public List<IdentityCertInfo> GetCertsByAccount(string mailAccount, CertAlgType algType)
        {
            return LogHelper.OperateList(() => _repository.GetList<IdentityCertInfo>(c => c.MailAccount == mailAccount && c.AlgType == algType), "IdentityCertBLL_GetCertsByAccount");
        }

        /// <summary>
        /// Same filter as GetCertsByAccount, plus Installed being false.
        /// </summary>
        public List<IdentityCertInfo> GetNoInstalledCertsByAccount(string mailAccount, CertAlgType algType)
        {
            return LogHelper.OperateList(() => _repository.GetList<IdentityCertInfo>(c => c.MailAccount == mailAccount && c.AlgType == algType && !c.Installed), "IdentityCertBLL_GetNoInstalledCertsByAccount");
        }

        public bool DeleteByMailAccount(string mailAccount)
        {
            // Removes every request of the account whatever its algorithm type; true when any row
            // was removed.
            return LogHelper.OperateBool(() => _repository.Delete<IdentityCertInfo>("MailAccount", mailAccount) > 0, "IdentityCertBLL_DeleteByMailAccount");
        }
    }
}
