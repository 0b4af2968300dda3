/*
 * Fetches the UpLoadAccountInfo record for a mail account through the inherited _repository,
 * running the lookup inside LogHelper.OperateT under an operation key.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// This is the business class for UpLoadAccountInfo, built on BaseBLL, which supplies
    /// _repository.
    /// </summary>
    public class UpLoadAccountBLL : BaseBLL<UpLoadAccountInfo>
    {
        /// <summary>
        /// 根据账号获取数据
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public UpLoadAccountInfo GetByAccount(string mailAccount)
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<UpLoadAccountInfo>(r => r.MailAccount == mailAccount);
            }, "UpLoadAccountBLL_GetByAccount");
        }
    }
}
