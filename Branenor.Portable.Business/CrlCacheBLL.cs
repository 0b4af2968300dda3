/*
 * Reads cached CRL entries, which are identified by their Url, through the inherited repository.
 * Each query is wrapped by LogHelper under an operation name, and the checks compare the Url
 * exactly.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// CRL  缓存 业务
    /// </summary>
    public class CrlCacheBLL : BaseBLL<CrlCache>
    {
        /// <summary>
        /// 得到CRL列表
        /// </summary>
        /// <returns></returns>
        public List<CrlCache> GetCRLCacheList()
        {
            return LogHelper.OperateList<CrlCache>(() =>
            {
                return _repository.GetAll<CrlCache>();
            }, "CRLCache_GetList");
        }

        public bool IsExist(string crlPath)
        {
            return LogHelper.OperateBool(() =>
            {
                // Counts rows instead of loading one, so any count above zero, including several
                // rows with the same Url, gives true.
                return _repository.GetCount<CrlCache>(r => r.Url == crlPath) > 0;
            }, "CRLCache_IsExist");
        }

        /// <summary>
        /// 根据url得到缓存
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public CrlCache GetCRLCacheByCRLPath(string url)
        {
            return LogHelper.OperateT<CrlCache>(() =>
            {
                // Returns the single record whose Url equals the given url. The result when
                // several rows match depends on the repository's Get.
                return _repository.Get<CrlCache>(r => r.Url == url);
            }, "IntermediaCertificateCache_GetCCSPCertificateCach");
        }
    }
}
