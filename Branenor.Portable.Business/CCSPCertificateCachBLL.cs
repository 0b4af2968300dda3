/*
 * Lists certificate status cache entries refreshed within the last seven days.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 证书状态查询缓存
    /// </summary>
    public class CCSPCertificateCachBLL : BaseBLL<CCSPCertificateCache>
    {
        public List<CCSPCertificateCache> GetSevenDayList()
        {
            // The cutoff comes from the local clock and the test is strict, so an entry updated
            // exactly seven days ago is left out.
            var since = DateTime.Now.AddDays(-7);
            return LogHelper.OperateList(() => _repository.GetList<CCSPCertificateCache>(c => c.LastUpdate > since), "CCSPCertificateCachBLL_GetSevenDayList");
        }
    }
}
