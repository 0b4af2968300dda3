/*
 * Keeps a table that maps each domain to an IP address, tagged with a DomainIPType, through the
 * inherited repository. The lookups filter by type or by domain. UpdateByDomain inserts a row when
 * the domain is unknown and otherwise rewrites the existing one, and every call is wrapped by
 * LogHelper.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 域名IP映射业务逻辑类
    /// </summary>
    public class DomainIPBLL : BaseBLL<DomainIPInfo>
    {
        /// <summary>
        /// 通过DomainIPType查询列表
        /// </summary>
        /// <param name="domainIpType"></param>
        /// <returns></returns>
        public List<DomainIPInfo> GetByDomainIpType(DomainIPType domainIpType)
        {
            return LogHelper.OperateT<List<DomainIPInfo>>(() =>
            {
                // Returns every row tagged with the given type, not just the first.
                return _repository.GetList<DomainIPInfo>(r => r.DomainIPType == domainIpType);
            }, "DomainIPInfo_GetByMailServerFlag");
        }

        /// <summary>
        /// 通过域名查询对象
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public DomainIPInfo GetByDomain(string domain)
        {
            return LogHelper.OperateT<DomainIPInfo>(() =>
            {
                return _repository.Get<DomainIPInfo>(r => r.Domain == domain);
            }, "DomainIPInfo_GetByDomain");
        }

        /// <summary>
        /// 修改或添加域名映射
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public bool UpdateByDomain(string domain, string ipAddress, DomainIPType domainIpType = DomainIPType.Unknow)
        {
            return LogHelper.OperateBool(() =>
            {
                // The existing row for the domain decides whether the mapping is inserted or
                // updated.
                var info = _repository.Get<DomainIPInfo>(r => r.Domain == domain);
                if (info == null)
                {
                    return _repository.Add<DomainIPInfo>(new DomainIPInfo { Domain = domain, IP = ipAddress, DomainIPType = domainIpType, UpdateTime = DateTime.Now }) > 0;
                }
                else
                {
                    // For an existing row, only IP and UpdateTime change, and the stored
                    // DomainIPType stays as it was.
                    info.IP = ipAddress;
                    info.UpdateTime = DateTime.Now;
                }
                return _repository.Update<DomainIPInfo>(info) > 0;
            }, "DomainIPInfo_GetByDomain");
        }

    }
}
