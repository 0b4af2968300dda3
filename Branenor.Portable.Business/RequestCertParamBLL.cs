/*
 * Reads and deletes the parameters saved while a certificate is requested, one row per kind of
 * parameter, through SQL run on the shared repository. A lookup takes only the newest matching
 * row, by CreateTime. The deletes report true only when at least one row went.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 证书申请过程中保存的参数
    /// </summary>
    public class RequestCertParamBLL : BaseBLL<RequestCertParam>
    {
        public RequestCertParam GetVSPublicKey()
        {
            // The query has no account filter, so the newest VSPublicKey row of any account is
            // returned.
            return LogHelper.OperateT(() => _repository.FindWithQuery<RequestCertParam>($"select * from {_tableName} where ParamType = ? order by CreateTime desc limit 1", ReqeustCertParamType.VSPublicKey), "RequestCertParamBLL_GetVSPublicKey");
        }

        public RequestCertParam GetRequestRecordToken(string mailAccount)
        {
            // Several PKIRecord rows may exist for an account, and the limit keeps only the
            // newest.
            return LogHelper.OperateT(() => _repository.FindWithQuery<RequestCertParam>($"select * from {_tableName} where MailAccount = ? and ParamType = ? order by CreateTime desc limit 1", mailAccount, ReqeustCertParamType.PKIRecord), "RequestCertParamBLL_GetRequestRecordToken");
        }

        public bool DeleteRequestRecordToken(string mailAccount)
        {
            // Removes every PKIRecord row of the account, not just the newest one that
            // GetRequestRecordToken returns.
            return LogHelper.OperateBool(() => _repository.Execute<RequestCertParam>($"delete from {_tableName} where MailAccount = ? and ParamType = ?", mailAccount, ReqeustCertParamType.PKIRecord) > 0, "RequestCertParamBLL_DeleteRequestRecordToken");
        }

        /// <summary>
        /// Every parameter kept for the account's private KM request.
        /// </summary>
        public bool DeletePrivateKMParam(string mailAccount)
        {
            // Deletes by MailAccount alone, so rows of every ParamType go, PKIRecord rows
            // included.
            return LogHelper.OperateBool(() => _repository.Delete<RequestCertParam>("MailAccount", mailAccount) > 0, "RequestCertParamBLL_DeletePrivateKMParam");
        }
    }
}
