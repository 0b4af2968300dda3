using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// Group lookups over BranenorGroupInfo; errors come back as null.
    /// </summary>
    public class BranenorGroupBLL : BaseBLL<BranenorGroupInfo>
    {
        /// <summary>
        /// 根据id获取群
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public BranenorGroupInfo GetById(string Id)
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<BranenorGroupInfo>(r => r.Id == Id);
            }, "BranenorGroup_GetById");
        }
    }
}
