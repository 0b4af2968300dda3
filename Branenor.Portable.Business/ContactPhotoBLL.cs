/*
 * Looks up and removes contact photo records by mail address through the repository inherited from
 * BaseBLL. Each call is wrapped by LogHelper under its own operation name.
 */
using Branenor.Portable.Model;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    public class ContactPhotoBLL: BaseBLL<ContactPhotoInfo>
    {
        public ContactPhotoInfo GetByMailAddress(string mailAddress)
        {
            return LogHelper.OperateT<ContactPhotoInfo>(() =>
            {
                return _repository.Get<ContactPhotoInfo>(r => r.MailAddress == mailAddress);
            }, "ContactPhoto_GetByMailAddress");
        }
        public bool DeleteByMailAddress(string mailAddress, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                // The address is matched against the MailAddress column, and the result is true
                // only when at least one row was removed. isRunInTransaction is passed on to
                // LogHelper.
                return _repository.Delete<ContactPhotoInfo>("MailAddress", mailAddress) > 0;
            }, "ContactPhoto_DeleteByMailAddress", isRunInTransaction);
        }
    }
}
