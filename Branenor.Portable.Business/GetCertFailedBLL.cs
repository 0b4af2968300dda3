/*
 * Fetches and deletes records of failed certificate retrievals, keyed by mail account, through the
 * inherited repository. Each call is wrapped by LogHelper.
 */
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class GetCertFailedBLL : BaseBLL<GetCertFailedInfo>
    {
        public GetCertFailedInfo GetByMailAccount(string mailAccount)
        {
            return LogHelper.OperateT<GetCertFailedInfo>(() =>
            {
                return _repository.Get<GetCertFailedInfo>(r => r.MailAccount == mailAccount);
            }, "GetCertFailed_GetByMailAccount");
        }

        public bool DeleteByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                // Matches the MailAccount column and is true only when at least one row was
                // removed. isRunInTransaction is passed on to LogHelper.
                return  _repository.Delete<GetCertFailedInfo>("MailAccount", mailAccount) > 0; 
            }, "", isRunInTransaction);
        }
    }
}
