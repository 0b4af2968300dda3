/*
 * Sends links and attachments to the security service for checking and reports the ones it marks
 * as not secure. Each scan method wraps its input in CheckResourceModel entries and makes one
 * SecurityService call. It then walks the returned list for items whose IsSecure is false. The
 * bool result says only whether the scan completed: a null reply or any exception gives false,
 * while empty input gives true without a service call. Out values are set before any check, so
 * callers never get a null list. ScanLinkAsync runs the single-link scan on a task and folds both
 * results into a SecurityScanStatus. GetAttachmentsScanInfo returns stored AttachmentsScanInfo
 * records, the type the hash-based scan accepts.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Threading.Tasks;
using Branenor.Server.Service;
using System.IO;
using Rentetra.SDK.Model;
using Newtonsoft.Json.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Newtonsoft.Json;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// 安全信任中心的中心接口服务调用辅助类
    /// </summary>
    public class SecurityScanHelper
    {
        /// <summary>
        /// Runs the blocking ScanLink on a separate task through Task.Factory.StartNew. A failed
        /// scan becomes FailUnknown; otherwise isSecured chooses between the secure status and the
        /// unsecured status.
        /// </summary>
        public static async Task<SecurityScanStatus> ScanLinkAsync(string mailAccount, string linkurl)
        {
            return await Task.Factory.StartNew<SecurityScanStatus>(() =>
            {
                bool isSecured;

                if (!ScanLink(mailAccount, linkurl, out isSecured))
                {
                    return SecurityScanStatus.FailUnknown;
                }
                else
                {
                    return isSecured ? SecurityScanStatus.SucceedExistSecureFiles : SecurityScanStatus.WarnningExistUnsecuredFiles;
                }
            });
        }

        /// <summary>
        /// 扫描链接
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <param name="linkurl">链接</param>
        /// <param name="isSecured">是否安全</param>
        /// <returns>扫描成功与否</returns>
        public static bool ScanLink(string mailAccount, string linkurl, out bool isSecured)
        {

            // Set first so that every early return, including the catch, leaves isSecured false;
            // only the final path sets it to true.
            isSecured = false;

            try
            {
                // A null or empty link returns success without calling the service, and isSecured
                // stays false.
                if (string.IsNullOrEmpty(linkurl))
                {
                    return true;
                }

                var checkModel = new CheckResourceModel()
                {
                    Link = linkurl
                };

                List<CheckResourceModel> list = new List<CheckResourceModel>();
                list.Add(checkModel);

                // The service gets a one-item list, and its reply is read the same way as in the
                // multi-link scan.
                var dataList = SecurityService.CheckSecureResources(mailAccount, list);

                if (dataList == null)
                {
                    return false;
                }

                // The first item that is not secure and has a non-empty Link ends the scan as
                // completed but not secured. Items with an empty Link are ignored, so a reply made
                // only of such items counts as secure.
                foreach (var item in dataList)
                {
                    if (!item.IsSecure && !string.IsNullOrEmpty(item.Link))
                    {
                        return true;
                    }
                }


            }
            catch (Exception)
            {

                return false;
            }

            // Reached only when no flagged item with a link came back, which includes an empty
            // reply list.
            isSecured = true;
            return true;
        }

        /// <summary>
        /// 扫描Html里的所有超链接
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <param name="htmlContent">Html内容</param>
        /// <param name="unsecuredLinks">不安全的链接列表</param>
        /// <returns>扫描成功与否</returns>
        public static bool ScanLinksInHtml(string mailAccount, string htmlContent, out List<string> unsecuredLinks)
        {
            // Created before the try, so the caller gets a list even when the scan fails or
            // throws.
            unsecuredLinks = new List<string>();

            try
            {
                if (string.IsNullOrEmpty(htmlContent))
                {
                    return true;
                }

                HtmlDocument htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(htmlContent);

                // HtmlDocHelper pulls the hyperlinks out of the parsed document. When it finds
                // none, the service call is skipped and the method returns true with an empty
                // list.
                List<string> links = HtmlDocHelper.GetAllHyperlink(htmlDoc);

                if (links.Count > 0)
                {

                    var checkModelList = new List<CheckResourceModel>();

                    foreach (var url in links)
                    {
                        CheckResourceModel checkResourceModel = new CheckResourceModel()
                        {
                            Link = url
                        };

                        // Duplicates are dropped by exact string match, so each URL is checked
                        // once. For example, 12 links containing 3 repeats give 9 entries.
                        if (!checkModelList.Exists(model => model.Link == url))
                        {
                            checkModelList.Add(checkResourceModel);
                        }
                    }

                    // More than 10 distinct links makes the scan fail before the service is
                    // called; exactly 10 still goes through.
                    if (checkModelList.Count > 10)
                    {
                        return false;
                    }

                    var dataList = SecurityService.CheckSecureResources(mailAccount, checkModelList);

                    if (dataList == null)
                    {
                        return false;
                    }

                    foreach (var item in dataList)
                    {
                        // Only flagged items with a non-empty Link are collected, so a flagged
                        // entry without a link is not reported.
                        if (!item.IsSecure && !string.IsNullOrEmpty(item.Link))
                        {
                            unsecuredLinks.Add(item.Link);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// 扫描附件
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <param name="attachments">附件</param>
        /// <param name="unsecuredAttaches">不安全的附件</param>
        /// <returns>扫描成功与否</returns>
        public static bool ScanAttachments(string mailAccount, List<AttachmentViewModel> attachments, out List<string> unsecuredAttaches)
        {
            unsecuredAttaches = new List<string>();

            try
            {
                // A null or empty attachment list counts as a completed scan with nothing
                // unsecured.
                if (attachments == null || attachments.Count == 0)
                {
                    return true;
                }

                var checkModelList = new List<CheckResourceModel>();

                foreach (var attachment in attachments)
                {
                    // Each attachment is sent with its name as ID together with its raw bytes, so
                    // unsecured results come back as attachment names. Two attachments with the
                    // same name cannot be told apart in the result.
                    checkModelList.Add(new CheckResourceModel() 
                    {
                        ID = attachment.AttachmentName,
                        File = attachment.Bytes
                    });
                }

                var dataList = SecurityService.CheckSecureResources(mailAccount, checkModelList);

                if (dataList == null)
                {
                    return false;
                }

                foreach (var item in dataList)
                {
                    // Unlike the link scans, IDs are added here without checking for empty values.
                    if (!item.IsSecure)
                    {
                        unsecuredAttaches.Add(item.ID);
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }

            return true;

        }

        /// <summary>
        /// 扫描附件
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <param name="attachmentsHashList">附件</param>
        /// <param name="unsecuredAttaches">不安全的附件</param>
        /// <returns>扫描成功与否</returns>
        public static bool ScanAttachments(string mailAccount, List<AttachmentsScanInfo> attachmentsHashList, out List<string> unsecuredAttaches)
        {
            unsecuredAttaches = new List<string>();

            try
            {
                // Only null short-circuits here; an empty list still goes to the service.
                if (attachmentsHashList == null)
                {
                    return true;
                }

                var checkModelList = new List<CheckResourceModel>();

                foreach (var attachmentInfo in attachmentsHashList)
                {
                    // The hash doubles as the ID, so unsecured entries are reported by hash rather
                    // than by file name.
                    checkModelList.Add(new CheckResourceModel()
                    {
                        Hash = attachmentInfo.AttachmentHash,
                        ID = attachmentInfo.AttachmentHash
                    });
                }

                // Uses the hash-based service call; the entries carry only Hash and ID, not file
                // bytes.
                var dataList = SecurityService.CheckSecureResourcesHash(mailAccount, checkModelList);

                if (dataList == null)
                {
                    return false;
                }

                foreach (var item in dataList)
                {
                    if (!item.IsSecure)
                    {
                        unsecuredAttaches.Add(item.ID);
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }

            return true;

        }

        /// <summary>
        /// 获取附件扫描信息
        /// </summary>
        /// <param name="mailAccount">邮箱帐号</param>
        /// <param name="mailId">邮件Id</param>
        /// <returns>不安全附件的扫描信息</returns>
        public static List<AttachmentsScanInfo> GetAttachmentsScanInfo(string mailAccount, int mailId)
        {
            // Takes the AttachmentsScanInfoBLL instance from BusinessFactory and returns its
            // result without further filtering.
            return BusinessFactory.GetInstance<AttachmentsScanInfoBLL>().GetUnsafeListByAccount(mailAccount, mailId);
        }

    }
}
