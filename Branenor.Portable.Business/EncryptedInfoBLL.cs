/*
 * Reads every encrypted-info record, or only how many there are, through the inherited repository.
 * Both calls are wrapped by LogHelper.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 加密信息业务逻辑类
    /// </summary>
    public class EncryptedInfoBLL : BaseBLL<EncryptedInfo>
    {
        /// <summary>
        /// 查询所有的加密信息
        /// </summary>
        /// <returns></returns>
        public List<EncryptedInfo> GetEncryptedInfoList()
        {
            return LogHelper.OperateList<EncryptedInfo>(() =>
            {
                // No filter is applied, so the whole table is loaded.
                return _repository.GetAll<EncryptedInfo>();
            }, "EncryptedInfo_GetEncryptedInfoByAccount");
        }
        /// <summary>
        /// 获取加密数据的总个数
        /// </summary>
        /// <returns></returns>
        public int GetEncryptedInfoCount()
        {
            return LogHelper.OperateInt(() =>
            {
                // Counts all rows without a predicate.
                return _repository.GetCount<EncryptedInfo>();
            }, "EncryptedInfo_GetEncryptedInfoCount");
        }
    }
}
