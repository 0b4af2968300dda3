/*
 * Reads stored attachment scan results for one mail of an account: the rows whose IsSafety is
 * false, and whether a result with the same attachment hash is already stored.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 附件扫描结果
    /// </summary>
    public class AttachmentsScanInfoBLL : BaseBLL<AttachmentsScanInfo>
    {
        public List<AttachmentsScanInfo> GetUnsafeListByAccount(string mailAccount, int mailId)
        {
            // Account and mail id must both match, so an empty list only means no flagged row is
            // stored for that mail.
            return LogHelper.OperateList(() => _repository.GetList<AttachmentsScanInfo>(a => a.Account == mailAccount && a.MailId == mailId && !a.IsSafety), "AttachmentsScanInfoBLL_GetUnsafeListByAccount");
        }

        /// <summary>
        /// Whether this attachment of this mail was scanned already.
        /// </summary>
        public bool IsExist(AttachmentsScanInfo info)
        {
            return LogHelper.OperateBool(() => _repository.IsExist<AttachmentsScanInfo>(a => a.Account == info.Account && a.MailId == info.MailId && a.AttachmentHash == info.AttachmentHash), "AttachmentsScanInfoBLL_IsExist");
        }
    }
}
