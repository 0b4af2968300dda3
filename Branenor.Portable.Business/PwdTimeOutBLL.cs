/*
 * Reads and deletes PwdTimeOutInfo records matched on mail account through the inherited
 * _repository, with each call wrapped in a LogHelper operation tagged by a name string.
 */
using Branenor.Portable.Common;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public class PwdTimeOutBLL : BaseBLL<PwdTimeOutInfo>
    {
        public PwdTimeOutInfo GetPwdTimeOutByMail(string mailAccount)
        {
            return LogHelper.OperateT(() =>
            {
                
                return _repository.Get<PwdTimeOutInfo>(r => r.MailAccount== mailAccount);

            }, "PwdTimeOutBLL_GetPwdTimeOutByMail");
        }



        /// <summary>
        /// isRunInTransaction is passed straight to LogHelper.OperateBool. The method returns true
        /// only when at least one MailAccount row was deleted, and false when none matched.
        /// </summary>
        public bool DeleteAllByMailAccount(string mailAccount,bool isRunInTransaction=false)
        {
            return LogHelper.OperateBool(() =>
            {
                return _repository.Delete<PwdTimeOutInfo>("MailAccount", mailAccount) > 0;

            }, "Certificate_DeleteAllByMailAccount",isRunInTransaction);
        }
    }
}
