/*
 * Returns the cached intermediate certificates refreshed within the last thirty days.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 中间证书缓存
    /// </summary>
    public class IntermediaCertificateCacheBLL : BaseBLL<IntermediaCertificateCache>
    {
        public List<IntermediaCertificateCache> GetThrityDayList()
        {
            // The cutoff is local time, taken once before the query; called at noon it keeps
            // entries updated strictly after noon thirty days earlier.
            var since = DateTime.Now.AddDays(-30);
            return LogHelper.OperateList(() => _repository.GetList<IntermediaCertificateCache>(c => c.LastUpdate > since), "IntermediaCertificateCacheBLL_GetThrityDayList");
        }
    }
}
