/*
 * Looks up and removes OAuthInfo records matched on mail account through the inherited
 * _repository, with each call wrapped in a LogHelper operation tagged by a name string.
 */
using Branenor.Portable.Common;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class OAuthBLL : BaseBLL<OAuthInfo>
    {
        public OAuthInfo GetByMailAccout(string mailAccount)
        {
            return LogHelper.OperateT(() =>
            {
                
                return _repository.Get<OAuthInfo>(r => r.MailAccount== mailAccount);

            }, "OAuthBLL_GetByMailAccout");
        }

        public bool DeleteByMailAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() =>
            {
                // Rows are deleted by the MailAccount column. The method returns true only when at
                // least one row was removed, so an account with no records gives false.
                return _repository.Delete<OAuthInfo>("MailAccount", mailAccount) > 0;

            }, "OAuthBLL_DeleteByMailAccout");
        }
    }
}
