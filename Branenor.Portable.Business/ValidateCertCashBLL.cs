/*
 * Caches certificate-validation outcomes keyed by hash. AddVaildateCash reuses a row that already
 * has the same hash, or otherwise builds a new one stamped with local time. GetValidateCashList
 * returns only rows whose CreateTime falls within the last day, so older entries stop being
 * returned without being deleted. Writes and reads run inside LogHelper under a tag, while
 * DeleteAll calls the repository directly and returns its row count.
 */
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 验签证书缓存
    /// </summary>
    public class ValidateCertCashBLL : BaseBLL<ValidateCertCacheInfo>
    {
        #region 增,改,删,查

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="hash">散列值</param>
        /// <param name="isTrust">是否信任</param>
        /// <param name="result">结果</param>
        /// <param name="selectType">选择类型</param>
        /// <returns>是否成功</returns>
        public bool AddVaildateCash(string hash, bool isTrust, LoginStatus result, int selectType)
        {
            var existing = this._repository.GetList<ValidateCertCacheInfo>(p => p.Hash == hash);
            if (existing != null && existing.Count > 0)
            {
                // Only the first row with this hash is used, and its CreateTime is not touched, so
                // adding the same hash again does not extend its one-day window.
                var model = existing[0];
                model.Hash = hash;
                model.IsTrust = isTrust;
                model.Result = result;
                model.SelectType = selectType;

                return LogHelper.OperateBool(() =>
                {
                    return this._repository.Add(model) > 0;
                }, typeof(ValidateCertCacheInfo).Name + "_AddValidateCash", false);
            }
            else
            {
                var validateInfo = new ValidateCertCacheInfo
                {
                    Hash = hash,
                    IsTrust = isTrust,
                    Result = result,
                    SelectType = selectType,
                    CreateTime = DateTime.Now
                };

                return LogHelper.OperateBool(() =>
                {
                    return this._repository.Add(validateInfo) > 0;
                }, typeof(ValidateCertCacheInfo).Name + "_AddValidateCash", false);
            }
        }

        /// <summary>
        /// 获取验证缓存文件
        /// </summary>
        /// <returns>验证对象</returns>
        public List<ValidateCertCacheInfo> GetValidateCashList()
        {
            // The cutoff is exactly 24 hours ago: at 10:00, a row created at 09:59 yesterday is
            // excluded and one created at 10:01 is kept.
            var dt = DateTime.Now.AddDays(-1);
            return LogHelper.OperateList(() =>
            {
                return this._repository.GetList<ValidateCertCacheInfo>(o => o.CreateTime > dt);
            }, typeof(ValidateCertCacheInfo).Name + "_GetValidateCashList", false);
        }

        /// <summary>
        /// 删除所有
        /// </summary>
        /// <returns>影响行数</returns>
        public int DeleteAll()
        {
            return this._repository.DeleteAll<ValidateCertCacheInfo>();
        }

        #endregion 增,改,删,查
    }
}
