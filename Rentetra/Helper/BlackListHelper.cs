/*
 * Creates or refreshes one upload record per mail account through the business layer and stamps it
 * with the current local time as the blacklist update time.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using System;

namespace Rentetra.Helper
{
    public class BlackListHelper
    {
        /// <summary>
        /// Compares only the year, month and day, ignoring time of day and DateTimeKind. For
        /// example, 23:59 and 00:01 of the next day give false.
        /// </summary>
        static bool IsSameDay(DateTime updateTime, DateTime nowTime)
        {
            return updateTime.Year == nowTime.Year &&
                   updateTime.Month == nowTime.Month &&
                   updateTime.Day == nowTime.Day;
        }


        public static void UpdateUpLoadModel(string mailAccount)
        {
            var business = BusinessFactory.GetInstance<ContactUploadBLL>();
            var blUpload = business.GetByMailAccount(mailAccount);
            // With no stored record a new one is added with an empty UpOrDownType; otherwise only
            // LastUpdateBlackList changes before Update.
            if (blUpload == null)
            {
                blUpload = new ContactUploadInfo
                {
                    CreateTime = DateTime.Now,
                    MailAccount = mailAccount,
                    LastUpdate = Convert.ToDateTime("2017-10-1"),
                    UpOrDownType = "",
                    LastUpdateBlackList = DateTime.Now
                };
                BusinessFactory.GetInstance<ContactUploadBLL>().Add(blUpload);
            }
            else
            {
                blUpload.LastUpdateBlackList = DateTime.Now;
                BusinessFactory.GetInstance<ContactUploadBLL>().Update(blUpload);
            }
        }
    }
}
