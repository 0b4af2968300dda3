/*
 * Resolves domain names to IP addresses through DNSHepler and keeps the results both in
 * DomainIPBLL storage and in the DomainIPManager in-memory cache. ResolveMailServer handles a
 * single mail-server lookup: it uses the cached value first and resolves and records the domain
 * only on a miss. InitDomainIP loads all stored records once and re-resolves those that
 * WithinRange judges older than 24 hours. It then pushes the addresses into DomainIPManager for
 * mail servers, web APIs, the TSA domain and the CCSP domain. Both methods pick the DNS source
 * from the machine's local UTC offset.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Rentetra.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.Helper
{
    public class DomainResolutionHelper
    {

        /// <summary>
        /// One resolver instance, shared by both public methods.
        /// </summary>
        private static DNSHepler _dnsHelper = new DNSHepler();

        /// <summary>
        /// Returns an empty string for null or empty input; otherwise returns the cached address or
        /// a newly resolved one.
        /// </summary>
        public static string ResolveMailServer(string mailServerDomain)
        {
            if (string.IsNullOrEmpty(mailServerDomain))
                return string.Empty;

            // A cached value equal to the domain itself counts as a miss, so the domain is
            // resolved again instead of being returned as it is.
            var ip = DomainIPManager.GetMailServerIP(mailServerDomain);
            if (!string.IsNullOrEmpty(ip) && mailServerDomain != ip)
            {
                return ip;
            }

            // Uses DNSLocal.China when the local base UTC offset is exactly 8 whole hours and
            // DNSLocal.PuBu otherwise; because BaseUtcOffset is used, daylight saving does not
            // change the choice.
            var dnsLocal = TimeZoneInfo.Local.BaseUtcOffset.Hours == 8 ? DNSLocal.China : DNSLocal.PuBu;
            var newIp = _dnsHelper.GetIP(mailServerDomain, dnsLocal);

            var domainIPBLL = BusinessFactory.GetInstance<DomainIPBLL>();
            // The new result is stored with type MailServer before it is cached, so a later
            // InitDomainIP run finds it among the mail-server records.
            domainIPBLL.Add(new DomainIPInfo
            {
                Domain = mailServerDomain,
                IP = newIp,
                DomainIPType = DomainIPType.MailServer,
                UpdateTime = DateTime.Now
            }, false);
            DomainIPManager.SetMailServerIP(mailServerDomain, newIp);

            return newIp;
        }


        /// <summary>
        /// Fills DomainIPManager from storage; records updated within the last 24 hours are cached
        /// as stored, without a DNS query.
        /// </summary>
        public static void InitDomainIP()
        {
            var domainIPBLL = BusinessFactory.GetInstance<DomainIPBLL>();

            var dnsLocal = TimeZoneInfo.Local.BaseUtcOffset.Hours == 8 ? DNSLocal.China : DNSLocal.PuBu;
            // Loaded once and reused by every section below, so records written later in this
            // method by UpdateByDomain are not seen again during the same run.
            var allDomainIPs = domainIPBLL.GetAll();

            foreach (var domainIP in allDomainIPs.Where(d => d.DomainIPType == DomainIPType.MailServer))
            {
                if (!WithinRange(domainIP.UpdateTime))// 如果距离上次更新时间大于24小时则刷新一次数据
                {
                    var ip = _dnsHelper.GetIP(domainIP.Domain, dnsLocal);
                    domainIP.IP = ip;
                    domainIP.UpdateTime = DateTime.Now;
                    domainIPBLL.Update(domainIP, false);
                }
                // Runs whether or not the record was refreshed, so every stored mail-server record
                // ends up in DomainIPManager.
                DomainIPManager.SetMailServerIP(domainIP.Domain, domainIP.IP);
            }


            var webApis = allDomainIPs.Where(d => d.DomainIPType == DomainIPType.WebApi);

            foreach (var domainIP in webApis)
            {
                if (!WithinRange(domainIP.UpdateTime))// 如果距离上次更新时间大于24小时则刷新一次数据
                {
                    var ip = _dnsHelper.GetIP(domainIP.Domain, dnsLocal);
                    domainIP.IP = ip;
                    domainIP.UpdateTime = DateTime.Now;
                    domainIPBLL.Update(domainIP, false);
                }
                DomainIPManager.SetWebApiIP(domainIP.Domain,domainIP.IP);
            }

            // The default web API domain is resolved and stored only when no stored WebApi record
            // matches it; an existing record was already handled by the loop above.
            if (webApis.FirstOrDefault(d => d.Domain == DomainIPManager.DefaultWebApiDomain) == null)
            {
                var webApiIp = _dnsHelper.GetIP(DomainIPManager.DefaultWebApiDomain, dnsLocal);
                domainIPBLL.UpdateByDomain(DomainIPManager.DefaultWebApiDomain, webApiIp, DomainIPType.WebApi);
                DomainIPManager.SetWebApiIP(DomainIPManager.DefaultWebApiDomain, webApiIp);
            }

            // TSA and CCSP are matched by domain whatever their type; when the record is missing
            // or stale, a fresh result is written with type CA, otherwise the stored IP is cached.
            var tsaDomain = allDomainIPs.FirstOrDefault(r => r.Domain == DomainIPManager.TsaDomain);

            if (tsaDomain == null || !WithinRange(tsaDomain.UpdateTime))// 如果距离上次更新时间大于24小时则刷新一次数据
            {
                var ip = _dnsHelper.GetIP(DomainIPManager.TsaDomain, dnsLocal);
                domainIPBLL.UpdateByDomain(DomainIPManager.TsaDomain, ip, DomainIPType.CA);
                DomainIPManager.SetTsaIP(ip);
            }
            else
            {
                DomainIPManager.SetTsaIP(tsaDomain.IP);
            }

            var ccspDomain = allDomainIPs.FirstOrDefault(r => r.Domain == DomainIPManager.CcspDomain);

            if (ccspDomain == null || !WithinRange(ccspDomain.UpdateTime))// 如果距离上次更新时间大于24小时则刷新一次数据
            {
                var ip = _dnsHelper.GetIP(DomainIPManager.CcspDomain, dnsLocal);
                domainIPBLL.UpdateByDomain(DomainIPManager.CcspDomain, ip, DomainIPType.CA);
                DomainIPManager.SetCcspIP(ip);
            }
            else
            {
                DomainIPManager.SetCcspIP(ccspDomain.IP);
            }
            var webApiDomainList = new List<string>()
            {
            };
            // Empty entries and domains already in storage are skipped; any other listed domain is
            // resolved, stored as WebApi and cached.
            foreach (var webApi in webApiDomainList)
            {
                if(!string.IsNullOrEmpty(webApi)&&!allDomainIPs.Any(d => d.Domain == webApi))
                {
                    var newIp = _dnsHelper.GetIP(webApi, dnsLocal);
                    domainIPBLL.UpdateByDomain(webApi, newIp, DomainIPType.WebApi);
                    DomainIPManager.SetWebApiIP(webApi, newIp);
                }
            }
        }



        /// <summary>
        /// True when dt lies within the given hours of now in either direction. Example: an update
        /// 30 hours ago gives a span of 30 h, which exceeds 24 h, so the result is false and the
        /// caller refreshes the record; a timestamp 2 hours in the future gives -2 h, which is
        /// still true.
        /// </summary>
        private static bool WithinRange(DateTime dt, int hours = 24)
        {
            var span = DateTime.Now - dt;
            if (span > TimeSpan.FromHours(hours))
                return false;
            if (span < TimeSpan.FromHours(hours * -1))
                return false;
            return true;
        }


    }



}
