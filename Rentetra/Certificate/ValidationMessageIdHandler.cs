/*
 * Keeps per-account verification message IDs through VerificationMessageBLL. AddMessageId records
 * each attempt with its success flag and local creation time. CheckLocalMessageIds and
 * GetLocalMessageIds return the IDs created within the last seven days, and the check version
 * refuses once an account has 100 or more failed sends.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Business;
using System.Collections.Generic;
using Branenor.Portable.Model;
using System.Linq;

namespace Rentetra.Certificate
{
    public class ValidationMessageIdHandler
    {
        /// <summary>
        /// 校验messageId是否可用
        /// </summary>
        /// <returns></returns>
        public static bool CheckLocalMessageIds(string mailAccount, out List<string> messageIdList)
        {
            // The output list starts empty, so a false return or a null store result gives the
            // caller an empty list. A null result still returns true.
            messageIdList = new List<string>();
            List<VerificationMessageInfo> messageIdInfoList = BusinessFactory.GetInstance<VerificationMessageBLL>().GetListByMailAccount(mailAccount);
            if ( messageIdInfoList != null)
            {
                // Failed sends are counted across all stored records regardless of age. Once there
                // are 100 failures this returns false until RemoveAllMessageId clears them.
                if (messageIdInfoList.Where(o => !o.SendSuccess).Count() >= 100)
                {
                    return false;
                }
                // Seven-day window: a record created eight days ago is dropped, while one from six
                // days ago is kept.
                messageIdInfoList = messageIdInfoList.Where(o => o.CreateTime > DateTime.Now.AddDays(-7)).ToList();
                if (messageIdInfoList.Count > 0)
                {
                    foreach (VerificationMessageInfo item in messageIdInfoList)
                    {
                        // Duplicate IDs are skipped here. GetLocalMessageIds below keeps
                        // duplicates and applies no failure limit.
                        if (!messageIdList.Contains(item.CertMessageId))
                        {
                            messageIdList.Add(item.CertMessageId);
                        }
                    }
                }
            }
            return true;
        }

        public static List<string> GetLocalMessageIds(string mailAccount)
        {
            List<string> messageIdList = new List<string>();
            List<VerificationMessageInfo> messageIdInfoList = BusinessFactory.GetInstance<VerificationMessageBLL>().GetListByMailAccount(mailAccount);
            if (messageIdInfoList != null)
            {
                messageIdInfoList = messageIdInfoList.Where(o =>o.CreateTime > DateTime.Now.AddDays(-7)).ToList();
                if (messageIdInfoList.Count > 0)
                {
                    foreach (VerificationMessageInfo item in messageIdInfoList)
                    {
                        messageIdList.Add(item.CertMessageId);
                    }
                }
            }
            return messageIdList;
        }

        /// <summary>
        /// 根据Id删除本地
        /// </summary>
        /// <param name="messageId"></param>
        public static void RemoveMessageId(string messageId)
        {
            // Null or empty IDs are ignored rather than passed to the delete call.
            if (string.IsNullOrEmpty(messageId))
            {
                return;
            }
            BusinessFactory.GetInstance<VerificationMessageBLL>().DeleteByCertMessageId(messageId);
        }

        /// <summary>
        /// 删除此账号的所有messageId
        /// </summary>
        /// <param name="mailAccount"></param>
        public static void RemoveAllMessageId(string mailAccount)
        {
            // Deletes every record for the account, including failed sends, which also resets the
            // 100-failure count used by CheckLocalMessageIds.
            BusinessFactory.GetInstance<VerificationMessageBLL>().DeleteByMailAccount(mailAccount);
        }

        /// <summary>
        /// 添加messageId已备下次使用
        /// </summary>
        /// <param name="messageId"></param>
        public static bool AddMessageId(string mailAccount, string messageId, bool isSuccess)
        {
            // CreateTime uses local DateTime.Now, matching the local-time seven-day comparisons
            // above. SendServerType is always Local here.
            VerificationMessageInfo messageInfo = new VerificationMessageInfo()
            {
                MailAccount = mailAccount,
                CertMessageId = messageId,
                SendSuccess = isSuccess,
                CreateTime = DateTime.Now,
                SendServerType = MailServerType.Local
            };
            VerificationMessageBLL messageBLL = BusinessFactory.GetInstance<VerificationMessageBLL>();
            return messageBLL.Add(messageInfo, false);
        }
    }
}
