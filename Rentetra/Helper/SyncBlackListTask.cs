/*
 * Synchronizes one mail account's black and white lists between local storage, reached through
 * business objects, and the remote BlackListService. CreateBlackListTask runs four steps in a
 * fixed order: download the whitelist, download the blacklist, upload local blacklist entries,
 * then upload local whitelist entries. Downloads therefore finish before local changes are sent.
 * Each step catches its own exceptions, so one failing step does not stop those after it.
 * Downloads pass a ticks-based sync point by ref to the service, starting from
 * DateTime.MinValue.Ticks when there are no local rows. Uploads set isUpload to 1 only after the
 * service reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Server.Service;
using Rentetra.Mail;
using Rentetra.SDK.Model;

namespace Rentetra.Helper
{
    public class SyncBlackListTask
    {
        private Task _taskCheck;
        /// <summary>
        /// Business objects are fetched once, when the task object is built, and reused by every
        /// step.
        /// </summary>
        private BlackEmaillistBLL BlackEmaillistBLL = BusinessFactory.GetInstance<BlackEmaillistBLL>();
        private BlackIPListBLL BlackIPListBLL = BusinessFactory.GetInstance<BlackIPListBLL>();
        private WhiteListBLL WhiteListBLL = BusinessFactory.GetInstance<WhiteListBLL>();
        private MailAccountBLL MailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
        private List<MailAccountInfo> accountList = new List<MailAccountInfo>();

        /// <summary>
        ///     Creates the black list task.
        /// </summary>
        /// <param name="mailAccount">The mail account.</param>
        public void CreateBlackListTask(string mailAccount)
        {
            try
            {
                //黑白名单同步
                DownWhitelist(mailAccount);
                DownBlackEmailListByService(mailAccount);
                UploadServiceBalckList(mailAccount);
                UploadWhitelst(mailAccount);
            }
            catch (Exception ex)
            {
            }
        }

        public void UploadServiceBalckList(string mailAccount)
        {
            try
            {
                var uploadModelList = new List<BlackModel>();
                // Each entry is sent with the target type matching its local key type, and any
                // type other than SoftRecord maps to HandleRecord.
                var localBlackList = BlackEmaillistBLL.GetUpLoadBlackList(mailAccount);
                if (localBlackList != null && localBlackList.Count > 0)
                {
                    foreach (var item in localBlackList)
                    {
                        // IsGlobal is stored as an int, so only 1 becomes true; 0 or any other
                        // value uploads as false.
                        var uploadModel = new BlackModel
                        {
                            BlackType = ToTargetType(item.KeyType),
                            IsGlobal = item.IsGlobal == 1,
                            Key = item.Key,
                            Type = item.Type == ConstraintType.SoftRecord ? SDK.Enum.ConstraintType.SoftRecord : SDK.Enum.ConstraintType.HandleRecord,
                            Status = item.Status
                        };
                        uploadModelList.Add(uploadModel);
                    }
                    if (uploadModelList.Count > 0)
                    {
                        // All entries go in one batch call; if it returns false, no local row is
                        // marked as uploaded.
                        if (BlackListService.UpLoadBalckListByService(mailAccount, uploadModelList))
                        {
                            foreach (var item in localBlackList)
                            {
                                item.isUpload = 1;
                                BlackEmaillistBLL.Update(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps local key types to service target types; Keyword and any other unlisted type become
        /// Keywords.
        /// </summary>
        private static SDK.Enum.BlacklistTargetType ToTargetType(BlackKeyType keyType)
        {
            if (keyType == BlackKeyType.EmailAddress) return SDK.Enum.BlacklistTargetType.Emailaddress;
            if (keyType == BlackKeyType.Domain) return SDK.Enum.BlacklistTargetType.Domain;
            if (keyType == BlackKeyType.IP) return SDK.Enum.BlacklistTargetType.IP;
            return SDK.Enum.BlacklistTargetType.Keywords;
        }

        //down
        private void DownBlackEmailListByService(string mailAccount)
        {
            try
            {
                var localBlack = BlackEmaillistBLL.GetUploaBlackListByOK(mailAccount);
                var localTime = DateTime.MinValue.Ticks;
                var globalTime = DateTime.MinValue.Ticks;
                if (localBlack != null && localBlack.Count > 0)
                {
                    // GlobalTime is taken from the first row, while localTime is the largest
                    // LoaclTime of all rows; for rows with 100, 300 and 200, localTime is 300.
                    globalTime = localBlack[0].GlobalTime;
                    localTime = localBlack.OrderByDescending(a => a.LoaclTime).ToList()[0].LoaclTime;
                }

                // Both sync points go by ref, so values the service writes back are the ones
                // stamped on newly added rows below.
                var globalList = BlackListService.GetBlackType(mailAccount, ref localTime, ref globalTime);
                //不存在，跳出
                if (globalList != null && globalList.Count > 0)
                {
                    foreach (var item in globalList)
                    {
                        // Remote entries with Status 0 are skipped entirely: they neither update
                        // nor create local rows.
                        if (item.Status != 0)
                        {
                            // The reverse of ToTargetType; any target type other than
                            // Emailaddress, Domain or IP is looked up as Keyword.
                            var localModel = BlackEmaillistBLL.BlackEmaillistType(mailAccount, item.Key,item.BlackType == SDK.Enum.BlacklistTargetType.Emailaddress ? BlackKeyType.EmailAddress : item.BlackType == SDK.Enum.BlacklistTargetType.Domain ? BlackKeyType.Domain : item.BlackType == SDK.Enum.BlacklistTargetType.IP ? BlackKeyType.IP :  BlackKeyType.Keyword);
                            //存在，修改
                            if (localModel != null)
                            {
                                // A local row takes the remote status only if it was already
                                // uploaded and its own status is not -1. A row with isUpload 0,
                                // still waiting to be uploaded, keeps its local status.
                                if (localModel.isUpload != 0 && localModel.Status != -1)
                                {
                                    if (localModel.Status != item.Status)
                                    {
                                        localModel.Status = item.Status;
                                        BlackEmaillistBLL.Update(localModel);
                                    }
                                }
                            }
                            else
                            {
                                // A remote entry marked -1 with no local row is not created
                                // locally.
                                if (item.Status == -1)
                                {
                                    continue;
                                }
                                var downModel = new BlackEmaillist
                                {
                                    MailAccount = mailAccount.Trim().ToLowerInvariant(),
                                    Status = item.Status,
                                    AddTime = DateTime.Now,
                                    IsGlobal = item.IsGlobal ? 1 : 0,
                                    KeyType = item.BlackType == SDK.Enum.BlacklistTargetType.Emailaddress ? BlackKeyType.EmailAddress : item.BlackType == SDK.Enum.BlacklistTargetType.Domain ? BlackKeyType.Domain : item.BlackType == SDK.Enum.BlacklistTargetType.IP ? BlackKeyType.IP :  BlackKeyType.Keyword,
                                    Type = item.Type == SDK.Enum.ConstraintType.SoftRecord ? ConstraintType.SoftRecord : ConstraintType.HandleRecord,
                                    Key = item.Key,
                                    isUpload = 1,
                                    LoaclTime = localTime,
                                    GlobalTime = globalTime,
                                };
                                BlackEmaillistBLL.Add(downModel);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void DownWhitelist(string mailAccount)
        {
            try
            {
                var localList = WhiteListBLL.GetWhiteListByisUpload(mailAccount);
                var localTime = DateTime.MinValue.Ticks;
                if (localList != null && localList.Count > 0)
                {
                    // The sync point is the first row's UploadTime, not the largest across rows.
                    localTime = localList[0].UploadTime;
                }

                var globalList = BlackListService.DownLoadWhiteMail(mailAccount, ref localTime);
                if (globalList != null && globalList.Count > 0)
                {
                    foreach (var item in globalList)
                    {
                        var Model = WhiteListBLL.GetWhiteListModel(mailAccount, item.Key);
                        
                        if (Model != null)
                        {
                            // As with the blacklist, only rows already uploaded take the remote
                            // status; rows with local changes pending keep theirs.
                            if (Model.isUpload != 0)
                            {
                            if (Model.Status != item.Status)
                            {
                                Model.Status = item.Status;
                                WhiteListBLL.Update(Model);
                            }
                        }
                        }
                        else
                        {
                            var localModel = new WhiteList
                            {
                                AddTime = DateTime.Now,
                                WhiteName = item.Key,
                                whiteEnum = item.KeyType == SDK.Enum.WhiteKeyType.Email ? WhiteEnum.email : WhiteEnum.Domain,
                                MailAccount = mailAccount,
                                Status = item.Status==0? 1: item.Status,
                                UploadTime = localTime
                            };
                            WhiteListBLL.Add(localModel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends every entry GetAllNoUpload returns in one batch, mapping email entries to Email
        /// and all others to Domain, and marks them uploaded only when the call succeeds.
        /// </summary>
        private void UploadWhitelst(string mailAccount)
        {
            try
            {
                var uploadModelList = new List<WhiteModel>();
                var localWhiteList = WhiteListBLL.GetAllNoUpload(mailAccount);
                if (localWhiteList != null && localWhiteList.Count > 0)
                {
                    foreach (var item in localWhiteList)
                    {
                        var uploadModel = new WhiteModel
                        {
                            Key = item.WhiteName,
                            KeyType = item.whiteEnum == WhiteEnum.email ? SDK.Enum.WhiteKeyType.Email : SDK.Enum.WhiteKeyType.Domain,
                            Status = item.Status
                        };
                        uploadModelList.Add(uploadModel);
                    }
                    if (uploadModelList.Count > 0)
                    {
                        if (BlackListService.UpLoadWhiteMail(mailAccount, uploadModelList))
                        {
                            foreach (var item in localWhiteList)
                            {
                                item.isUpload = 1;
                                WhiteListBLL.Update(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

    }
}
