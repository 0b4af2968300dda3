/*
 * Reads, saves and deletes ServerCertStatus records keyed by mail account through the inherited
 * _repository, with each call run inside a LogHelper wrapper under an operation key. Save is an
 * upsert that looks the account up first and picks add or update from that result.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 后台接口状态
    /// </summary>
    public class ServerCertStatusBLL : BaseBLL<ServerCertStatus>
    {
        /// <summary>
        /// 根据邮箱账号来获取认证状态
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public ServerCertStatus GetByAccount(string mailAccount)
        {
            return LogHelper.OperateT(() => { return _repository.Get<ServerCertStatus>(r => r.MailAccount == mailAccount); }, LogConstants.OperateMailCert);
        }

        /// <summary>
        /// 保存认证状态
        /// </summary>
        /// <param name="certStatus"></param>
        /// <returns></returns> 
        public bool Save(ServerCertStatus certStatus)
        {
            // A null record or an empty account returns false before any repository access,
            // because the account is the key the upsert looks up.
            if (certStatus == null || string.IsNullOrEmpty(certStatus.MailAccount))
            {
                return false;
            }
            return LogHelper.OperateBool(() => 
            {
                // Existence is decided by mail account alone; the found record is not used, and
                // the caller's object is written in either branch.
                if (_repository.Get<ServerCertStatus>(r => r.MailAccount == certStatus.MailAccount) == null)
                {
                    _repository.Add(certStatus);
                }
                else
                {
                    _repository.Update(certStatus);
                }
                return true;
            }, LogConstants.OperateMailCert);
        }

        /// <summary>
        /// 根据邮箱账号删除认证状态
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public bool DeleteByMailAccount( string mailAccount)
        {
            return LogHelper.OperateBool(() => 
            {
                // This is true only when at least one row was removed, so an account with no
                // stored status gives false.
                return _repository.Delete<ServerCertStatus>("MailAccount", mailAccount) > 0;
            }, "bllIdentityCert_DeleteByMailAccount");
        }

    }
}
