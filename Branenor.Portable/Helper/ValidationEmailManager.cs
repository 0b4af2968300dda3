/*
 * Keeps per-account records of recent welcome mails through ValidationMailBLL. A mail is recorded
 * only for accounts without a default RSA signing certificate. That check uses a static
 * per-account cache filled from CertificateBLL on the first query, which ChangeHasServerCertStatus
 * can update only after the entry exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Helper
{
    public class ValidationEmailManager
    {
        /// <summary>
        /// Maps an account to whether a default RSA signing certificate was found; entries are
        /// added only by HasDefaultServerCert.
        /// </summary>
        private static Dictionary<string, bool> hasDefaultServerCert
            = new Dictionary<string, bool>();

        #region Public Methods
        /// <summary>
        /// 删除的邮件里面如果有邮箱验证邮件, 则删除标识
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="mailId"></param>
        public static void Remove(string mailAccount, int mailId)
        {
            BusinessFactory.GetInstance<ValidationMailBLL>().DeleteByMailId(mailAccount, mailId);
        }

        /// <summary>
        /// 删除某个账号的验证记录
        /// </summary>
        /// <param name="mailAccount"></param>
        public static void RemoveAccount(string mailAccount)
        {
            BusinessFactory.GetInstance<ValidationMailBLL>().DeleteByMailAccount(mailAccount, false);
        }

        public static List<int> GetByMailAccount(string mailAccount)
        {
            var validateMails = BusinessFactory.GetInstance<ValidationMailBLL>().GetByMailAccount(mailAccount);
            // Returns an empty list instead of null when nothing is stored.
            if (validateMails == null || validateMails.Count == 0)
            {
                return new List<int>();
            }
            return validateMails.Select(m => m.MailId).ToList();
        }

        public static void IsValidVerificationEmail(string mailAccount, MailInfo mailInfo)
        {
            if (HasDefaultServerCert(mailAccount))
            {
                return;
            }

            // A mail qualifies when its date is within 7 days before DateTime.UtcNow and its
            // subject contains "welcome" in any letter case.
            if (mailInfo.MailDate > DateTime.UtcNow.AddDays(-7)
                && !string.IsNullOrEmpty(mailInfo.Subject)
                && mailInfo.Subject.ToLowerInvariant().Contains("welcome"))
            {
                BusinessFactory.GetInstance<ValidationMailBLL>().Add(new ValidationMailInfo() { MailAccount = mailAccount, MailId = mailInfo.Id }, false);
            }
        }

        public static void ChangeHasServerCertStatus(string mailAccount, bool exsit)
        {
            // Unknown accounts are ignored, so the value changes only after HasDefaultServerCert
            // has cached the account.
            if (hasDefaultServerCert.ContainsKey(mailAccount))
            {
                hasDefaultServerCert[mailAccount] = exsit;
            }
        }

        public static bool HasDefaultServerCert(string mailAccount)
        {
            if (hasDefaultServerCert.ContainsKey(mailAccount))
            {
                return hasDefaultServerCert[mailAccount];
            }

            // The first query per account reads the certificate store; the result is cached and
            // reused until ChangeHasServerCertStatus alters it.
            var cert = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(mailAccount, CertAlgType.RSA);
            hasDefaultServerCert.Add(mailAccount, cert != null);

            return hasDefaultServerCert[mailAccount];
        }
        #endregion

        #region Private Methods
        #endregion
    }
}
