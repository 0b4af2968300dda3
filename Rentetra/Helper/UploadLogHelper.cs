/*
 * Sends locally stored log entries to the bug-report service. CheckAndUpload runs in the
 * background: it groups all entries older than today by day, uploads them under the default
 * account, and deletes each day's entries that the service marks "delete". Upload sends one
 * message at once and, if the service returns nothing, stores it through LogBLL, which
 * CheckAndUpload reads.
 */
using Branenor.Portable.Business;
using Branenor.Server.Service;
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Branenor.Portable.Model;

namespace Rentetra.Helper
{
    public  class UploadLogHelper
    {
        /// <summary>
        /// Fire-and-forget: the Task is not returned, so callers cannot wait for it or see its
        /// errors.
        /// </summary>
        public static void CheckAndUpload()
        {
            Task.Run(() =>
            {
                try
                {
                    //mailAccount
                    var defaultAccount = string.Empty;
                    //获取MailAccounts
                    var accounts = BusinessFactory.GetInstance<MailAccountBLL>().GetAll();
                    var accountStr = string.Empty;
                    // Every account is listed, each followed by ';', but the upload is keyed by
                    // the default one. With no default account nothing is sent.
                    foreach (var account in accounts)
                    {
                        accountStr += account.MailAccount + ";";
                        if (account.IsDefault)
                            defaultAccount = account.MailAccount;
                    }
                    if (string.IsNullOrEmpty(defaultAccount))
                        return;

                    var logBLL = BusinessFactory.GetInstance<LogBLL>();

                    //获取LogInfo
                    var logs = logBLL.GetListBefore(DateTime.Today);
                    if (logs.Count == 0)
                        return;

                    //分成每天Group
                    var bugModel = new BugModel { Account = accountStr };
                    bugModel.BugList = new List<BugList>();
                    // Each calendar day becomes one BugList, with its entries joined by "||"
                    // delimiters.
                    foreach (var itemLogs in logs.GroupBy(log => log.Time.Date, log => log))
                    {
                        BugList bugList = new BugList();
                        bugList.BugTime = itemLogs.Key.Date;
                        var sb = new StringBuilder();
                        foreach (var log in itemLogs.ToList())
                        {
                            sb.Append("时间：" + log.Time.ToString() + ", " + log.Content);
                            sb.Append("||");
                        }
                        bugList.Content = sb.ToString();
                        bugModel.BugList.Add(bugList);
                    }
                    
                    //上传
                    var result=BugService.UploadBugReport(defaultAccount, bugModel);
                    if (result == null || result.Count == 0)
                        return;
                    
                    //删除返回值中状态为delete的记录
                    foreach (var bugModelItem in result)
                    {
                        // The status is compared case-insensitively. Only days the service
                        // acknowledges with "delete" are removed locally; other days are sent
                        // again on the next run.
                        if (bugModelItem.Status.ToLowerInvariant() == "delete")
                        {
                            logBLL.DeleteByDate(bugModelItem.BugTime);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            });

        }

        /// <summary>
        /// Sends a single entry stamped with the current time. A null or empty reply keeps the
        /// message as a local error log for a later CheckAndUpload. Exceptions are swallowed.
        /// </summary>
        public static void Upload(string mailAccount,string message)
        {
            try
            {
                var bugModel = new BugModel() { Account = mailAccount ,BugList=new List<BugList>()};
                bugModel.BugList.Add(new BugList() {Content=message,BugTime=DateTime.Now,Status=string.Empty });
                var result=BugService.UploadBugReport(mailAccount, bugModel);
                if (result == null || result.Count == 0)
                    BusinessFactory.GetInstance<LogBLL>().AddErrorLog(message);
            }
            catch (Exception ex)
            {
            }
          
        }
    }
}
