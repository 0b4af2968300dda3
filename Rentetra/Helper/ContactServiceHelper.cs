/*
 * Keeps each mail account's local contacts and groups in step with a server copy whose fields
 * travel encrypted under the account's certificate. A one-minute timer drives ContactOperation.
 * For each account that has a signing certificate and whose last sync is at least 30 minutes old,
 * it runs the paged download (decrypt, hash check, merge) and then uploads, in batches, the rows
 * changed since the last upload. A second timer, started on demand, fetches the groups queued in
 * GlobaVariable.ListDownloadGroup through DownloadGroup. Both paths share the per-account
 * ContactUploadInfo row, whose time stamps bound each run, and write groups and members through
 * the locked upserts AddGroup and AddGroupMember.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetra.Comm;
using Rentetra.SDK.Model.Group;
using Rentetra.SDK.Model;
using Rentetra.SDK.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.ComConst;
using Branenor.Portable.Model;
using System.Threading.Tasks;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Server.Service;
using Plugin.Connectivity.Abstractions;
using Branenor.Portable.Business;

namespace Rentetra.Helper
{
    /// <summary>
    /// 通讯录服务类
    /// </summary>
    public class ContactServiceHelper
    {
        /// <summary>
        /// 任务
        /// </summary>
        Task _taskCheck;
        /// <summary>
        /// 实例
        /// </summary>
        private static ContactServiceHelper _instance = null;

        /// <summary>
        /// Static, so shared by every instance. It is held only while StartDownloadGroupTimer tests
        /// and sets IsStart and creates or restarts the group timer, so two callers can't both get
        /// past the IsStart check.
        /// </summary>
        private static object DownloadGroupLock = new object();
        /// <summary>
        /// True from the moment StartDownloadGroupTimer schedules the group timer until the finally
        /// block of TimerDownloadGroup_Elapsed clears it. While it is set, further start requests
        /// only adjust the interval and return.
        /// </summary>
        private static bool IsStart = false;
        /// <summary>
        /// 定时器
        /// </summary>
        private Rentetra.Dependencies.IUserDefinedTimer timerContact;
        /// <summary>
        /// Null until the first StartDownloadGroupTimer call creates it. Later calls reuse and
        /// restart the same timer rather than building another, so its handler is attached only
        /// once.
        /// </summary>
        private Rentetra.Dependencies.IUserDefinedTimer timerDownloadGroup;
        /// <summary>
        /// 黑白名单任务
        /// </summary>
        SyncBlackListTask syncBlackListTask;
        /// <summary>
        /// 邮箱配置帮助
        /// </summary>
        private MailConfigHelper mailConfigHelper;
        /// <summary>
        /// 邮箱规则帮助类
        /// </summary>
        private SignatureHelper signatureHelper;
        /// <summary>
        /// 单例
        /// </summary>
        public static ContactServiceHelper Instance
        {
            get
            {
                // Built on first read and kept in the static field, so later reads return the same
                // object. Its timers, helpers and BLL fields therefore live as long as the
                // process.
                return _instance ?? (_instance = new ContactServiceHelper());
            }
        }

        /// <summary>
        /// 构建联系人同步定时器
        /// </summary>
        public void CreateContactServiceTimer()
        {
            //同步用户定时器
            timerContact = Rentetra.Dependencies.UserDefinedTimer.GetTimer();
            //1分钟执行一次
            timerContact.Interval = 60000;
            // The handler is attached before StartTimer, so no tick can fire without it.
            // TimerContact_TimerElapsed stops this same timer around each run and starts it again
            // afterwards.
            timerContact.TimerElapsed += TimerContact_TimerElapsed;
            timerContact.StartTimer();
            //新建黑名单任务
            syncBlackListTask = new SyncBlackListTask();
        }
        /// <summary>
        /// 开始下载群组数据
        /// </summary>
        /// <param name="immediately">是否立即下载</param>
        public void StartDownloadGroupTimer(bool immediately)
        {
            // TimerDownloadGroup_Elapsed also calls this method from its finally block, so the
            // lock keeps the IsStart test and the set together and only one caller schedules the
            // timer.
            lock (DownloadGroupLock)
            {
                if (IsStart)
                {
                    // When the timer is already scheduled or a run is under way, an immediate
                    // request only shortens the interval to 2 seconds and leaves everything else
                    // as it is. During a run, the finally block of TimerDownloadGroup_Elapsed sets
                    // the interval back to 300 seconds, so a request made mid-run does not carry
                    // over to the next cycle.
                    if (immediately)
                    {
                        timerDownloadGroup.Interval = 2000;
                    }
                    return;
                }
                IsStart = true;
                // On the first start this creates the timer, sets the 300-second period and
                // subscribes the handler. The else branch restarts the existing timer with the
                // same period and does not subscribe it a second time.
                if (timerDownloadGroup == null)
                {
                    timerDownloadGroup = Rentetra.Dependencies.UserDefinedTimer.GetTimer();
                    //300秒执行一次
                    timerDownloadGroup.Interval = 300000;
                    timerDownloadGroup.TimerElapsed += TimerDownloadGroup_Elapsed;
                    timerDownloadGroup.StartTimer();
                }
                else
                {
                    timerDownloadGroup.Interval = 300000;
                    timerDownloadGroup.StartTimer();
                }
                // A start with immediately = true keeps the setup above but replaces the
                // 300-second period with 2 seconds, so the first run comes soon. The run's finally
                // block later restores 300 seconds through StartDownloadGroupTimer(false).
                if (immediately)
                {
                    timerDownloadGroup.Interval = 2000;
                }
            }
        }
        /// <summary>
        /// 下载群组
        /// </summary>
        private void TimerDownloadGroup_Elapsed()
        {
            // The timer is stopped for the whole run so the next tick can't start a second
            // download while this one is slow. IsStart stays true meanwhile, so start requests
            // made during the run return early.
            timerDownloadGroup.StopTimer();
            try
            {
                // The queue is handled per account: each distinct email is processed once.
                // Accounts without a default signing certificate are skipped, and their entries
                // stay queued for a later run.
                if (GlobaVariable.ListDownloadGroup != null && GlobaVariable.ListDownloadGroup.Count > 0)
                {
                    //按邮箱号分组
                    var listEmail = GlobaVariable.ListDownloadGroup.Select(a => { return a.Email; }).Distinct().ToList();
                    foreach (var email in listEmail)
                    {
                        var certMod = bllCertificate.GetDefaultSignCert(email, CertAlgType.Sign);
                        if (certMod == null)
                        {
                            //没有安装证书不下载
                            continue;
                        }
                        // Collects every queued group id for this email, duplicates included.
                        // DownloadGroup removes duplicates itself and returns the ids it handled,
                        // or null when the list is empty.
                        List<string> listGroupIds = GlobaVariable.ListDownloadGroup.Where(a => a.Email == email)
                            .Select(a => { return a.GroupID; }).ToList();
                        //在后台下载群组
                        List<string> listDeleteIds = DownloadGroup(email, listGroupIds);
                        if (listDeleteIds != null && listDeleteIds.Count > 0)
                        {
                            // Only the handled ids leave the queue. Ids from batches the server
                            // didn't answer, or whose certificate wasn't found, stay queued and
                            // are tried again on the next run. Example: the queue holds A, B and C
                            // for one email and DownloadGroup returns A and C, so only B remains.
                            GlobaVariable.ListDownloadGroup.RemoveAll(a => a.Email == email && listDeleteIds.Contains(a.GroupID));
                        }
                    }
                }
            }
            catch (Exception)
            { }
            finally
            {
                // Any failure above is swallowed. IsStart is cleared before calling
                // StartDownloadGroupTimer(false) so that call takes the restart path, which sets
                // the period back to 300 seconds and starts the stopped timer again.
                IsStart = false;
                StartDownloadGroupTimer(false);
            }
        }
        /// <summary>
        /// 通讯录联系人定时器事件
        /// </summary>
        private void TimerContact_TimerElapsed()
        {
            // The timer is stopped while a run is dispatched and started again in finally, even
            // after an exception, so the one-minute cycle keeps going.
            timerContact.StopTimer();
            try
            {
                // Nothing is dispatched while offline; the next tick tries again. The work is
                // handed to MailSendInBackgroundTask.SendMail as the ContactOperation delegate of
                // the singleton instance, not of this object.
                if (CurrentApp.IsNetworkConnected)
                {
                    Rentetra.Dependencies.MailSendInBackgroundTask.SendMail(Instance.ContactOperation);
                        
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                timerContact.StartTimer();
            }
        }

        /// <summary> 
        /// 通讯录联系人同步
        /// </summary>
        public void ContactOperation()
        {
            // Rules and notices are synced first, outside the 30-minute check below. The helpers
            // are created here if missing, so the method still works when
            // CreateContactServiceTimer has not run on this instance.
            HandleOtherSync();
            if (syncBlackListTask == null)
            {
                syncBlackListTask = new SyncBlackListTask();
            }
            if (mailConfigHelper == null)
            {
                mailConfigHelper = new MailConfigHelper();
            }
            // Works on a copy of the account collection made by ToList, so accounts added during
            // the run wait for a later one.
            var mailAccList = CurrentApp.MailAccountModelCollection.ToList();
            if (mailAccList != null && mailAccList.Count > 0)
            {
                foreach (var item in mailAccList)
                {
                    try
                    {
                        // Each account has its own try, so a failure skips only the rest of that
                        // account's steps and the loop moves on to the next account.
                        var certMod = bllCertificate.GetDefaultSignCert(item.MailAccount, CertAlgType.Sign);
                        var uploadModel =  bllContactUpload.GetByMailAccount(item.MailAccount);
                    
                        // With no upload row, lastSyncTime is DateTime.MinValue, which makes
                        // syncMinutes very large and forces a sync. Example: LastUpdate 10:00 and
                        // now 10:29 gives 29 minutes, so the account is skipped; at 10:30 it gives
                        // 30 and the sync runs.
                        DateTime lastSyncTime = uploadModel?.LastUpdate ?? default(DateTime);
                        var syncMinutes = (DateTime.Now - lastSyncTime).TotalMinutes;
                        if (certMod != null && syncMinutes >= 30)
                        {
                            //尝试下载定时器任务
                            syncBlackListTask.CreateBlackListTask(item.MailAccount);
                            CertificateInfo certSNMod = null;
                            bool uploadSN = false;
                            bool isExchangeGroup = false;
                            // For Exchange accounts, the download is asked to include Exchange
                            // groups. A null receive server counts as non-Exchange.
                            if (item.ReceiveMailServer != null && item.ReceiveMailServer.ServerType == MailProtocolType.Exchange)
                            {
                                isExchangeGroup = true;
                            }
                            // The download must come first. It reports the certificate matching
                            // the server data (certSNMod) and whether that certificate's serial
                            // must be sent up (uploadSN). ContactUpload encrypts with that
                            // certificate and is skipped when none with raw bytes was found.
                            ContactDownload(item.MailAccount, isExchangeGroup, out certSNMod, out uploadSN);
                            if (certSNMod != null && certSNMod.Raw != null)
                            {
                                ContactUpload(item.MailAccount, certSNMod, uploadSN);
                            }
                            // The row is read again because ContactDownload and ContactUpload may
                            // have created or changed it. Passing its own DownloadTime back keeps
                            // that value, while UpdateSyncTime stamps LastUpdate, the value the
                            // 30-minute test reads. If the row is still missing, one is created
                            // with a default DownloadTime.
                            var updateModel = bllContactUpload.GetByMailAccount(item.MailAccount);
                            DateTime downloadTime = default(DateTime);
                            if (updateModel != null)
                            {
                                downloadTime = updateModel.DownloadTime;
                            }
                            UpdateSyncTime(updateModel, item.MailAccount, downloadTime);
                            //同步成功
                            CurrentApp.SyncContact = true;

                        }
                    }
                    catch (Exception)
                    { }
                }
                //证书执行后，执行eas更新设置
                //如果有sCore云证书
                if (bllCertificate.GetDefaultSignCert(CurrentApp.DefaultAccountModel?.MailAccount, CertAlgType.Sign) != null)
                {
                    // This part runs once per ContactOperation call, after the account loop, and
                    // depends on the default account's signing certificate rather than on any
                    // account in the loop.
                    if (CurrentApp.IsNetworkConnected)
                    {
                        // The certificate replacement below also needs CurrentApp.SyncContact,
                        // which the loop sets when an account gets through all its sync steps, and
                        // a Wi-Fi connection.
                        mailConfigHelper.UpdateMailConfig();
                        if (CurrentApp.SyncContact)
                        {
                            //联系人同步成功了 如果当前是WIFI 才更换证书
                            if (CurrentApp.NetworkType == ConnectionType.WiFi)
                            {
                                CertHelper.EncryptCertOperation();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理其他信息同步
        /// </summary>
        private void HandleOtherSync()
        {
            if (CurrentApp.MailAccountModelCollection.Count <= 0)
            {
                return;
            }
            if (signatureHelper == null)
            {
                signatureHelper = new SignatureHelper();
            }
            foreach (var item in CurrentApp.MailAccountModelCollection)
            {
                try
                {
                    // The certificate result is cached on the account item. Once it is true it is
                    // never looked up again, while false is checked again on every run.
                    if (!item.IsDefalltServerCertInstall)
                    {
                        item.IsDefalltServerCertInstall = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCertForNewsletter(item.MailAccount) != null;
                    }
                    //没有证书，不下载规则
                    if (!item.IsDefalltServerCertInstall)
                    {
                        return;
                    }
                    // Rules are synced into the account's own MRuleManager, then notices. A
                    // failure in either is swallowed by the catch below.
                    Branenor.Portable.Rule.MailRuleSynchronizer.GetInstance().SyncMailRule(item.MailAccount, item.MRuleManager);

                    //通知

                    NoticeMsgHelper.SyncNoticeMsgs(item.MailAccount);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// 联系人下载
        /// </summary>
        /// <param name="exchangeGroup">是否同步EXCHANGE群组</param>
        public void ContactDownload(string mailAccount, bool exchangeGroup, out CertificateInfo certMod, out bool uploadSN)
        {
            string serialNum = "";
            bool isDecrypt = false;
            certMod = null;
            uploadSN = false;//是否上传证书序列号
            // Both keys are loaded from the first page that yields a usable certificate and are
            // reused for later pages. pubKey is the key handed to every decrypt call below.
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter pubKey = null;
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter priKey = null;
            // Inside the try, lastDownloadTime is the stored DownloadTime plus one second, so rows
            // stamped exactly at the stored time are not fetched again. Example: a stored 10:00:00
            // requests from 10:00:01. With no row it is default(DateTime), so everything is
            // fetched.
            try
            {
                //上传下载表类
                var model_down_up = bllContactUpload.GetByMailAccount(mailAccount);
                //上次下载时间
                DateTime lastDownloadTime = model_down_up?.DownloadTime.AddSeconds(1)??default(DateTime);
                //需要操作的群组数据
                List<GroupInfoModel> listGroup = new List<GroupInfoModel>();
                //需要操作的群组成员
                List<GroupMemberInfoModel> listMember = new List<GroupMemberInfoModel>();
                //需要删除的联系人id
                List<string> listDeleteContactIds = new List<string>();
                //是否下载
                if (CurrentApp.IsDownloadContact)
                {
                    // The in-progress flag is set, so this call fetches nothing. certMod stays
                    // null, so ContactOperation skips its upload.
                    return;
                }
                CurrentApp.IsDownloadContact = true;
                //开始下载
                DateTime serverDownloadTime = default(DateTime);

                // pagenum is a row offset, not a page index: it grows by 200, the page size passed
                // to GetContactInfo. Example: 450 new rows arrive as pages at offsets 0, 200 and
                // 400. The third page returns 50 rows and ends the loop.
                int pagenum = 0;

                do
                {
                    //返回值检测
                    List<ContactInfoModel> listContact = UserService.GetContactInfo(mailAccount, lastDownloadTime, pagenum,200, exchangeGroup, ref listGroup, ref listMember, ref serialNum, ref isDecrypt)?.ToList();
                    // This block runs until a key is found. GetContactInfo reports a certificate
                    // serial through serialNum, and the local certificate with that serial is
                    // opened. Its subject name is the starting password, which GetPfxCertBytes
                    // takes by ref and may change before it is passed on.
                    if (certMod == null || pubKey == null)
                    {
                        if (!string.IsNullOrWhiteSpace(serialNum))
                        {

                            certMod = bllCertificate.GetBySerialNum(mailAccount, serialNum);
                            if (certMod != null)
                            {
                                string password = certMod.SubjectName;
                                Branenor.Portable.PKI.PKIHelper.GetKeyPairFromP12(Branenor.Portable.Dependencies.CertificatePCL.GetPfxCertBytes(mailAccount, certMod.SerialNumber, certMod.SubjectNumber, ref password), password, ref pubKey, ref priKey);

                            }

                        }
                        else
                        {
                            // The server reported no serial, so the old default encryption
                            // certificate is used instead. uploadSN tells ContactUpload to send
                            // that certificate's serial with its first batch.
                            uploadSN = true;
                            //服务器不存在证书使用旧证书解密 更新服务器证书 
                            certMod = bllCertificate.GetOldDefaultEncryCert(mailAccount);
                            if (certMod != null)
                            {
                                string password = certMod.SubjectName;
                                Branenor.Portable.PKI.PKIHelper.GetKeyPairFromP12(Branenor.Portable.Dependencies.CertificatePCL.GetPfxCertBytes(mailAccount, certMod.SerialNumber, certMod.SubjectNumber, ref password), password, ref pubKey, ref priKey);
                            }
                        }
                    }

                    // This can only happen on the first page, since pubKey is never reset once
                    // found. serverDownloadTime is still default here, so an existing row keeps
                    // its DownloadTime and only LastUpdate moves. A missing row is created, and
                    // then the method stops.
                    if (pubKey == null)
                    {
                        UpdateSyncTime(model_down_up, mailAccount, serverDownloadTime);
                        return;
                    }
                    // When GetContactInfo leaves isDecrypt false, the method returns without
                    // writing any stamp, so the next run starts again from the same DownloadTime.
                    if (!isDecrypt)
                    {
                        return;
                    }
                    //群组与群组成员进行容错处理
                    if (listGroup == null)
                    {
                        // The ref lists can come back null from the service. They are replaced so
                        // the group lookups and loops below need no null checks.
                        listGroup = new List<GroupInfoModel>();
                    }
                    if (listMember == null)
                    {
                        listMember = new List<GroupMemberInfoModel>();
                    }
                    if (listContact != null && listContact.Count > 0)
                    {
                        // Sorting newest first puts the page's latest UpdateTime at index 0, and
                        // that value later becomes the stored DownloadTime. Each page with rows
                        // overwrites it, so the final value comes from the last such page.
                        listContact = listContact.OrderByDescending(a => a.UpdateTime).ToList();
                        serverDownloadTime = listContact[0].UpdateTime;

                        foreach (var item in listContact)
                        {
                            try
                            {
                                // Each contact has its own try: a decrypt error or a hash mismatch
                                // throws, and the empty catch below skips only that contact.
                                item.MailAddress = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.MailAddress);
                                //如果地址解密成功 判断服务器数据是否合法了
                                if (!string.IsNullOrEmpty(item.MailAddress) || item.Type != (int)ContactInfoType.Group)
                                {
                                    // The SHA-256 of the decrypted address must equal ServerData,
                                    // the hash sent at upload time; a mismatch throws. The check
                                    // runs when the address is non-empty or the row is not a
                                    // group, so a group with an empty address skips it.
                                    if (Branenor.Portable.PKI.PKIHelper.ComputeHash(item.MailAddress, "sha_256") != item.ServerData)
                                    {
                                        throw new Exception("Decrypt failed," + item.MailAddress);
                                    }

                                }


                                //是否存在
                                ContactInfo contactMod = null;
                                // The existing local row is found by group id for groups, by
                                // lower-cased address for Exchange groups, and by lower-cased,
                                // trimmed address for everything else.
                                if (item.Type == (int)ContactInfoType.Group)
                                {
                                    contactMod = bllContact.GetByGroupId(mailAccount, item.RelationId);
                                }
                                else
                                    if (item.Type == (int)ContactInfoType.ExchangeGroup)
                                {
                                    contactMod = bllContact.GetExchangeGroupByMailAddress(mailAccount, item.MailAddress.ToLowerInvariant());
                                }
                                else
                                {
                                    contactMod = bllContact.GetByMailAddress(mailAccount, item.MailAddress.ToLowerInvariant().Trim());
                                }
                                // A group with this id in the current page's group list supplies
                                // the name used for the address, nickname and pinyin fields below.
                                var groupItem = listGroup.FirstOrDefault(a => a._id == item.RelationId);
                                string groupName = "";
                                if (groupItem != null)
                                {
                                    //如果联系人是群组 名字设置为群组名称
                                    groupName = groupItem.GroupName;
                                }
                                //添加联系人
                                int isAddNew = 0;
                                // isAddNew marks a row that did not exist. Such rows are saved
                                // through MailHelper.AddNewContact rather than Update.
                                if (contactMod == null)
                                {
                                    contactMod = new ContactInfo();
                                    contactMod.MailAccount = mailAccount;
                                    isAddNew = 1;
                                }
                                else
                                    if (contactMod.IsModify)
                                {
                                    // A locally modified row wins over the server copy. People and
                                    // organisations are skipped. Groups are skipped too unless the
                                    // server marks them deleted (Status -1), in which case the
                                    // deletion overwrites the local edit.
                                    if (item.Type != (int)ContactInfoType.Group) //个人或者组织
                                    {
                                        listDeleteContactIds.Add(item.RelationId);
                                        continue;
                                    }
                                    else
                                    {                                       
                                        if(item.Status != -1)
                                        {
                                            //本地已修改群组 服务器未删除 保留本地数据
                                            listDeleteContactIds.Add(item.RelationId);
                                            continue;
                                        }

                                    }

                                }


                                // A row with an empty decrypted address takes the group name when
                                // its group is in this page, so the non-empty checks before saving
                                // let it through.
                                contactMod.MailAddress = (string.IsNullOrEmpty(item.MailAddress) && groupItem != null) ? groupName : item.MailAddress;
                                // The nickname is left untouched when the contact's address equals
                                // the account itself.
                                if (contactMod.MailAddress != contactMod.MailAccount)
                                {
                                    contactMod.NickName = groupItem != null ? groupName : Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.NickName);
                                }
                                contactMod.PhoneNumber = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.PhoneNumber);
                                contactMod.Company = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Company);
                                contactMod.Department = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Department);
                                contactMod.Job = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Job);
                                contactMod.Address = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Address);
                                contactMod.ZipCode = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ZipCode);
                                contactMod.Website = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Website);
                                contactMod.PersonWebsite = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.PersonWebite);
                                contactMod.Remarks = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.Remarks);
                                // For a known group, the pinyin fields are derived from the group
                                // name and upper-cased. Otherwise NamePinYin is decrypted, while
                                // initials and first letter arrive in clear.
                                contactMod.NamePinYin = groupItem != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetPinyin(groupName).ToUpperInvariant() : Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.NamePinYin);
                                contactMod.NameInitials = groupItem != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetEachFirstPinyin(groupName).ToUpperInvariant() : item.NameInitials;
                                contactMod.NameFirstLetter = groupItem != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetFirstPinyin(groupName).ToUpperInvariant() : item.NameFirstLetter;
                                contactMod.Type = item.Type;
                                contactMod.RelationId = item.RelationId;
                                // IsModify is cleared because the row now matches the server copy,
                                // and IsDownload records that it came from a download.
                                contactMod.IsModify = false;
                                contactMod.IsDisplay = item.IsDisplay;
                                contactMod.Status = item.Status;
                                contactMod.IsDownload = true;
                                contactMod.ServerData = item.ServerData;
                                contactMod.RegTime = item.RegTime;
                                //如果联系人是群组 并且被删除
                                if (item.Status == -1)
                                {
                                    //删除群组
                                    contactMod.IsDisplay = false;
                                    // A server-side deletion hides the contact and marks the local
                                    // group record Status -1 through AddGroup. The contact row
                                    // itself is kept and saved below.
                                    BranenorGroupInfo groupMod = bllGroup.Get(contactMod.RelationId);

                                    if (groupMod != null)
                                    {
                                        groupMod.Status = -1;
                                        AddGroup(groupMod);
                                    }
                                }
                                //后台操作是否显示群成员时，不能影响前台在本地的修改 如果操作失败，会导致数据不能出现的问题
                                //首先会自动把对表类的默认值写上去，然后根据条件修改对表类（如果条件不符合的话，则不改表类）
                                if (isAddNew == 0)
                                {
                                    //email 有空的情况
                                    if (!string.IsNullOrEmpty(contactMod.MailAddress))
                                    {
                                        // An existing row is updated in place. Rows still lacking
                                        // an address after the steps above are not written at all,
                                        // whether new or existing.
                                        bllContact.Update(contactMod, false);
                                    }
                                }
                                else
                                {
                                    //email有空的情况
                                    if (!string.IsNullOrEmpty(contactMod.MailAddress))
                                    {
                                        MailHelper.AddNewContact(contactMod, 1);
                                    }
                                }
                            }
                            catch (Exception exx)
                            {

                            }
                        }
                    }

                    //添加群组与群组成员
                    if (listGroup != null && listGroup.Count > 0)
                    {
                        foreach (var item in listGroup)
                        {
                            // Groups from the page are upserted by id. Their names are decrypted
                            // with the Try variant of the decrypt call, and a new group starts
                            // with Status 1.
                            var groupMod = bllGroup.Get(item._id);
                            //存在即更新
                            if (groupMod != null)
                            {
                                groupMod.GroupCreateMailAccount = item.GroupCreateMailAccount;
                                groupMod.GroupCreateTime = item.GroupCreateTime;
                                groupMod.GroupName = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContactsTry(pubKey, item.GroupName);
                                groupMod.GroupVerSion = item.GroupVersion;

                                AddGroup(groupMod);
                            }
                            else//不存在即插入
                            {
                                AddGroup(new BranenorGroupInfo()
                                {
                                    GroupCreateMailAccount = item.GroupCreateMailAccount,
                                    GroupCreateTime = item.GroupCreateTime,
                                    GroupName = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContactsTry(pubKey, item.GroupName),
                                    GroupVerSion = item.GroupVersion,
                                    Id = item._id,
                                    Status = 1
                                });
                            }
                            //群组成员操作 逻辑遵循上面联系人更新
                            List<GroupMemberInfoModel> listGroupMember = listMember.Where(a => a.MailGroupId == item._id).ToList();
                            // Server members become local rows with IsUpload = 1, the same value
                            // ContactUpload gives members after a successful send.
                            if (listGroupMember != null && listGroupMember.Count > 0)
                            {
                                List<BranenorGroupMemberInfo> listMemberMod = listGroupMember.Select(a =>
                                {
                                    return new BranenorGroupMemberInfo()
                                    {
                                        MailAddress = a.MailAddress,
                                        NickName = a.NickName,
                                        MailGroupId = a.MailGroupId,
                                        ServerData = a.ServerData,
                                        IsUpload = 1,
                                        Status = a.Status
                                    };
                                }).ToList();

                                //本地群组成员 遵循群组id查询 保障数据条数不大
                                var localMemberList = bllGroupMember.GetByGroupId(item._id);
                                foreach (var memberMod in listMemberMod)
                                {
                                    // Members are matched by address within the group. A local
                                    // member whose IsUpload is not 1 is left untouched, so its
                                    // change is not overwritten. One with IsUpload 1 takes the
                                    // server values, and an unknown member is added.
                                    var localMemberMod = localMemberList.FirstOrDefault(a => a.MailAddress == memberMod.MailAddress);
                                    if (localMemberMod != null)
                                    {
                                        if (localMemberMod.IsUpload == 1)
                                        {
                                            localMemberMod.MailAddress = memberMod.MailAddress;
                                            localMemberMod.NickName = memberMod.NickName;
                                            localMemberMod.MailGroupId = memberMod.MailGroupId;
                                            localMemberMod.Status = memberMod.Status;
                                            localMemberMod.IsUpload = memberMod.IsUpload;
                                            AddGroupMember(localMemberMod);
                                        }
                                    }
                                    else//本地不存在这个成员则添加
                                    {
                                        AddGroupMember(memberMod);
                                    }
                                }
                            }
                        }
                    }
                    //当下载数量小于200的时候 跳出
                    if (listContact== null|| listContact?.Count <200)
                    {
                        // A null or short page ends paging, while a full page of 200 moves the
                        // offset on. A total that is an exact multiple of 200 costs one extra
                        // request that comes back short.
                        break;
                    }
                    // DownloadTime is advanced by UpdateSyncTime only after all pages are
                    // processed. A run that throws part-way leaves the old stamp, so the next run
                    // fetches those pages again.
                    pagenum +=200;
                } while (true);

                //时间标识下沉 保障数据同步完成
                UpdateSyncTime(model_down_up, mailAccount, serverDownloadTime);
            }
            catch (Exception er)
            {
            }
            finally
            {
                // The flag is cleared on every exit, including the early returns and swallowed
                // exceptions above.
                CurrentApp.IsDownloadContact = false;
            }
        }

        /// <summary>
        /// 更新同步 成功后刷新同步时间标识
        /// </summary>
        private void UpdateSyncTime(ContactUploadInfo downloadMod, string mailAccount, DateTime serverDownloadTime)
        {
            // With no row yet, one is created holding the given DownloadTime, even when that is
            // default. An existing row changes DownloadTime only when a real time is given, but it
            // gets LastUpdate = now on every call; LastUpdate is what ContactOperation's 30-minute
            // test reads.
            if (downloadMod == null)
            {
                bllContactUpload.Add(new ContactUploadInfo() { MailAccount = mailAccount, CreateTime = DateTime.Now, DownloadTime = serverDownloadTime, LastUpdate = DateTime.Now }, false);
                return;
            }
            if (serverDownloadTime != default(DateTime))
            {
                downloadMod.DownloadTime = serverDownloadTime;
            }
            downloadMod.LastUpdate = DateTime.Now;
            bllContactUpload.Update(downloadMod, false);
        }
        /// <summary>
        /// 联系人上传
        /// </summary>
        public void ContactUpload(string mailAccount, CertificateInfo certMod, bool uploadSN)
        {
            // Encryption uses the public key read from the certificate's raw bytes. certMod must
            // be non-null with Raw set, which ContactOperation checks before calling.
            string publicKey = InstallP12Helper.GetPublicKeyByByte(certMod.Raw);
            string serialNum = "";
            // The serial, upper-cased, is sent only when ContactDownload found no serial on the
            // server. It is cleared after the first successful batch, so later batches in this run
            // don't send it again.
            if (uploadSN)
            {
                serialNum = certMod.SerialNumber.ToUpperInvariant();
            }
            try
            {
                //上传下载表类
                var model_down_up = bllContactUpload.GetByMailAccount(mailAccount);
                //上次上传时间
                DateTime lastUploadTime = model_down_up?.UploadTime ?? default(DateTime);
                // lastDownloadTime goes by ref into SaveContactAndGroup, which may replace it. A
                // non-default result is stored as DownloadTime at the end.
                DateTime lastDownloadTime = model_down_up?.DownloadTime ?? default(DateTime);
                //获取联系人对象
                var contactList = bllContact.GetByLastUpdate(mailAccount, lastUploadTime);
                // The rows sent are those changed since the stored UploadTime; with no row,
                // default(DateTime) is used. isSuccess ends up holding the result of the last
                // batch attempted, and that result alone decides whether UploadTime moves.
                bool isSuccess = false;
                if (contactList != null && contactList.Count > 0)
                {
                    List<ContactInfoModel> addList = new List<ContactInfoModel>();
                    //需要添加的群组
                    List<GroupInfoModel> addGroupList = new List<GroupInfoModel>();
                    //需要添加的群组成员
                    List<GroupMemberInfoModel> addGroupMemberList = new List<GroupMemberInfoModel>();
                    // The local rows behind the batch being filled, marked uploaded only once it is sent.
                    List<ContactInfo> batchContacts = new List<ContactInfo>();
                    List<BranenorGroupMemberInfo> batchMembers = new List<BranenorGroupMemberInfo>();
                    // Each contact has its own try. A contact that throws is left out of the batch
                    // and is not marked uploaded.
                    foreach (var contactMod in contactList)
                    {
                        try
                        {
                            List<BranenorGroupMemberInfo> localMemberList = new List<BranenorGroupMemberInfo>();
                            // For a group contact, the group itself and its members awaiting
                            // upload join the batch, and each member's ServerData is the SHA-256
                            // of its address. If the group row no longer exists, only the contact
                            // is sent.
                            if (contactMod.Type == (int)ContactInfoType.Group)
                            {
                                var groupMod = bllGroup.Get(contactMod.RelationId);
                                //有可能被删除
                                if (groupMod != null)
                                {
                                    addGroupList.Add(new GroupInfoModel()
                                    {
                                        GroupCreateMailAccount = groupMod.GroupCreateMailAccount,
                                        GroupCreateTime = groupMod.GroupCreateTime,
                                        GroupName = groupMod.GroupName,
                                        GroupVersion = groupMod.GroupVerSion,
                                        _id = groupMod.Id,

                                    });
                                    localMemberList = bllGroupMember.GetNeedUpload(groupMod.Id);
                                    List<GroupMemberInfoModel> memberModListTemp = localMemberList.Select(a =>
                                    {
                                        return new GroupMemberInfoModel()
                                        {
                                            MailAddress = a.MailAddress,
                                            NickName = a.NickName,
                                            MailGroupId = a.MailGroupId,
                                            ServerData = Branenor.Portable.PKI.PKIHelper.ComputeHash(a.MailAddress, "sha_256"),
                                            Status = a.Status
                                        };
                                    }).ToList();
                                    addGroupMemberList.AddRange(memberModListTemp);
                                    batchMembers.AddRange(localMemberList);
                                }
                            }
                            else
                            {
                                //只保存小写邮箱
                                contactMod.MailAddress = contactMod.MailAddress.ToLowerInvariant().Trim();
                            }
                            // Non-group addresses were lower-cased and trimmed before hashing, the
                            // same form the download uses for lookups. Exchange groups are sent
                            // with an empty RelationId. Both changes are made on the local object,
                            // so they are saved with it after a successful batch.
                            if (contactMod.Type == (int)ContactInfoType.ExchangeGroup)
                            {
                                contactMod.RelationId = "";
                            }

                            //计算邮箱地址hash
                            string serverData = Branenor.Portable.PKI.PKIHelper.ComputeHash(contactMod.MailAddress, "sha_256");
                            // Every text field except the initials and first letter is encrypted
                            // with the certificate's public key. ServerData is the hash the
                            // download compares the decrypted address against.
                            addList.Add(new ContactInfoModel()
                            {
                                MailAccount = mailAccount,
                                MailAddress = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.MailAddress),
                                NickName = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.NickName),
                                PhoneNumber = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.PhoneNumber),
                                Company = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Company),
                                Department = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Department),
                                Job = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Job),
                                Address = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Address),
                                ZipCode = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.ZipCode),
                                Website = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Website),
                                PersonWebite = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.PersonWebsite),
                                Remarks = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.Remarks),
                                NamePinYin = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactMod.NamePinYin),
                                NameInitials = contactMod.NameInitials,
                                NameFirstLetter = contactMod.NameFirstLetter,
                                Type = contactMod.Type,
                                IsDisplay = contactMod.IsDisplay,
                                RelationId = contactMod.RelationId,
                                IsModify = false,
                                Status = contactMod.Status,
                                ServerData = serverData,
                                RegTime = contactMod.RegTime
                            });
                            batchContacts.Add(contactMod);

                            //判断是否满足上传200条 如果不满足 且不是最后一条 则弥补上传数据 直到满足200条后上传
                            if (contactMod == contactList[contactList.Count - 1] || addList.Count >= 200)
                            {
                                //如果添加成功
                                isSuccess = UserService.SaveContactAndGroup(mailAccount, addList, addGroupList, addGroupMemberList, serialNum, ref lastDownloadTime);

                                // A batch is sent when it reaches 200 rows or at the last row of
                                // the list. Example: 450 changed rows go as 200, 200 and 50. On
                                // success, rows get IsModify = false and members IsUpload = 1. On
                                // failure the loop stops, leaving this batch and later rows for
                                // the next run.
                                if (isSuccess)
                                {
                                    foreach (var item in batchContacts)
                                    {
                                        item.IsModify = false;
                                        bllContact.Update(item, false);
                                    }
                                    foreach (var item in batchMembers)
                                    {
                                        item.IsUpload = 1;
                                        AddGroupMember(item);
                                    }
                                    uploadSN = false;
                                    serialNum = "";
                                }
                                else
                                {
                                    // UploadTime must not pass this batch's changes: the rest are sent next time.
                                    break;
                                }
                                //在下一次上传前 清空添加列表
                                addList = new List<ContactInfoModel>();
                                addGroupList = new List<GroupInfoModel>();
                                addGroupMemberList = new List<GroupMemberInfoModel>();
                                batchContacts = new List<ContactInfo>();
                                batchMembers = new List<BranenorGroupMemberInfo>();
                            }

                        }
                        catch (Exception exx)
                        {
                        }
                    }
                }

                //在本地保存同步标识
                if (model_down_up == null)
                {
                    // First stamp row for this account. UploadTime is set to now only when the
                    // last batch succeeded, and DownloadTime takes the server's value whether it
                    // is default or not.
                    var mod = new ContactUploadInfo();
                    mod.MailAccount = mailAccount;
                    mod.CreateTime = DateTime.Now;
                    mod.LastUpdate = DateTime.Now;

                    //如果上传数据
                    if (isSuccess && contactList != null && contactList.Count > 0)
                    {
                        mod.UploadTime = DateTime.Now;
                    }
                    else
                    {
                        mod.UploadTime = default(DateTime);
                    }
                    //如果解密过 就更新
                    mod.DownloadTime = lastDownloadTime;
                    bllContactUpload.Add(mod, false);
                }
                else
                {

                    // Existing row. UploadTime moves to now only when the last batch succeeded,
                    // and DownloadTime changes only when the server returned a real time.
                    model_down_up.LastUpdate = DateTime.Now;
                    //如果上传数据
                    if (isSuccess && contactList != null && contactList.Count > 0)
                    {
                        model_down_up.UploadTime = DateTime.Now;
                    }
                    //如果解密过 就更新
                    if (lastDownloadTime != default(DateTime))
                    {
                        model_down_up.DownloadTime = lastDownloadTime;
                    }
                    bllContactUpload.Update(model_down_up, false);
                }

            }
            catch (Exception exs)
            {

            }
        }

        /// <summary>
        /// 群组联系人操作
        /// </summary>
        public bool GroupModify(string email, GroupModifyType modifyType, ContactInfo contactInfo, BranenorGroupInfo groupInfo,
            List<BranenorGroupMemberInfo> listMemberInfo)
        {
            try
            {
                //获取最新的安装BD证书
                var certMod = bllCertificate.GetOldDefaultEncryCert(email);
                string publicKey = "";
                if (certMod != null)
                {
                    publicKey = InstallP12Helper.GetPublicKeyByByte(certMod.Raw);
                }
                // Needs the old default encryption certificate of email. Without one, or with an
                // empty public key, the method returns false before any server call.
                if (string.IsNullOrEmpty(publicKey))
                {
                    return false;
                }
                // Contact fields are encrypted the same way as in ContactUpload, while the group
                // fields and members below are copied as they are.
                ContactInfoModel contactModel = new ContactInfoModel()
                {
                    MailAccount = contactInfo.MailAccount,
                    MailAddress = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.MailAddress),
                    NickName = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.NickName),
                    PhoneNumber = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.PhoneNumber),
                    Company = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Company),
                    Department = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Department),
                    Job = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Job),
                    Address = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Address),
                    ZipCode = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.ZipCode),
                    Website = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Website),
                    PersonWebite = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.PersonWebsite),
                    Remarks = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.Remarks),
                    NamePinYin = Branenor.Portable.PKI.Encypter.EncryptByCertificateForContacts(publicKey, contactInfo.NamePinYin),
                    NameInitials = contactInfo.NameInitials,
                    NameFirstLetter = contactInfo.NameFirstLetter,
                    Type = contactInfo.Type,
                    IsDisplay = contactInfo.IsDisplay,
                    RelationId = contactInfo.RelationId,
                    IsModify = false,
                    Status = contactInfo.Status,
                    RegTime = contactInfo.RegTime,
                    ServerData = contactInfo.ServerData
                };
                // A missing ServerData is computed as the SHA-256 of the plain address so the
                // download's hash check can match it. Members get the same fallback.
                if (string.IsNullOrEmpty(contactInfo.ServerData))
                {
                    contactModel.ServerData = Branenor.Portable.PKI.PKIHelper.ComputeHash(contactInfo.MailAddress, "sha_256");
                }

                GroupInfoModel groupModel = new GroupInfoModel()
                {
                    GroupCreateMailAccount = groupInfo.GroupCreateMailAccount,
                    GroupCreateTime = groupInfo.GroupCreateTime,
                    GroupName = groupInfo.GroupName,
                    GroupVersion = groupInfo.GroupVerSion,
                    _id = groupInfo.Id,
                };
                List<GroupMemberInfoModel> memberModel = listMemberInfo.Select(a =>
                {
                    return new GroupMemberInfoModel()
                    {
                        MailAddress = a.MailAddress,
                        NickName = a.NickName,
                        MailGroupId = a.MailGroupId,
                        ServerData = string.IsNullOrEmpty(a.ServerData) ? Branenor.Portable.PKI.PKIHelper.ComputeHash(a.MailAddress, "sha_256") : a.ServerData,
                        Status = a.Status
                    };
                }).ToList();

                GroupSaveModel saveModel = new GroupSaveModel()
                {
                    ContactMod = contactModel,
                    GroupMod = groupModel,
                    ListGroupMember = memberModel
                };

                // The contact, group and members are wrapped in one save model and sent under the
                // group's id with the requested change type. The call goes out under
                // contactInfo.MailAccount, while the certificate was looked up for email.
                GroupModifyModel modifyModel = new GroupModifyModel()
                {
                    GroupID = groupInfo.Id,
                    GroupModel = saveModel,
                    ModifyType = modifyType
                };
                // Only GroupModifyResultType.Success counts as success. Any other result, or an
                // exception, gives false.
                if (UserService.GroupModify(contactInfo.MailAccount, modifyModel) == GroupModifyResultType.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

        }


        /// <summary>
        /// 群操作
        /// </summary>
        public bool GroupAction(string email, string groupId, GroupModifyType modifyType)
        {
            try
            {
                // No group model is built: only the group id and change type go to the server,
                // under email.
                GroupModifyModel modifyModel = new GroupModifyModel()
                {
                    GroupID = groupId,
                    GroupModel = null,
                    ModifyType = modifyType
                };
                if (UserService.GroupModify(email, modifyModel) == GroupModifyResultType.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

        }

        /// <summary>
        /// 下载群组
        /// </summary>
        public List<string> DownloadGroup(string email, List<string> listIds)
        {
            //已经下载过的id列表
            List<string> downloadedIds = new List<string>();
            List<string> reqDownIds = new List<string>();
            try
            {
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter pubKey = null;
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter priKey = null;
                // Null or empty input returns null rather than an empty list, and
                // TimerDownloadGroup_Elapsed checks for both.
                if (listIds == null || listIds?.Count <= 0)
                {
                    return null;
                }
                //emil 去重
                listIds = listIds.Distinct().ToList();
                //向服务端拆分请求，一次请求50个
                int ItemCount = listIds.Count;
                // Ids go to the server in batches of 50. Example: 120 unique ids give batches of
                // 50, 50 and 20, with requestedCount reaching 50, 100 and then 120.
                int RequestCount = 50;
                int requestedCount = 0;
                //实际请求数
                int realRequest = RequestCount;
                do
                {
                    // realRequest is 50 or whatever remains. Once requestedCount reaches ItemCount
                    // it is 0, GetRange returns an empty list, and the check below ends the loop.
                    realRequest = (ItemCount - requestedCount > RequestCount) ? RequestCount : ItemCount - requestedCount;
                    List<string> listspace = listIds.GetRange(requestedCount, realRequest);

                    if (listspace == null || listspace?.Count == 0)
                    {
                        break;
                    }
                    reqDownIds.Clear();
                    // Ids whose group contact already exists locally and is not Deleted count as
                    // downloaded without a request. A lookup failure also counts as downloaded, so
                    // that id leaves the queue.
                    foreach (var item in listspace)
                    {
                        try
                        {
                            var contactMod = bllContact.GetByGroupId(email, item);
                            //数据存在，不处于删除状态下载了
                            if (contactMod != null && contactMod.Status != (int)ContactStatus.Deleted)
                            {
                                downloadedIds.Add(item);
                            }
                            else
                            {
                                reqDownIds.Add(item);
                            }
                        }
                        catch (Exception exs)
                        {
                            downloadedIds.Add(item);
                        }
                    }

                    // A missing answer or certificate serial skips the batch, and its requested
                    // ids stay out of downloadedIds. continue jumps to the while (true) test, so
                    // the next pass works out the remaining range.
                    var modGroup = UserService.GroupDownload(email, reqDownIds);
                    if (modGroup == null || string.IsNullOrEmpty(modGroup.CertSN))
                    {
                        requestedCount += realRequest;
                        continue;
                    }
                    // The key pair comes from the local certificate with the server's serial,
                    // opened as in ContactDownload. pubKey is declared outside the loop, so a key
                    // loaded for an earlier batch is still set when a later batch's certificate is
                    // not found.
                    var certMod = bllCertificate.GetBySerialNum(email, modGroup.CertSN);
                    if (certMod != null)
                    {
                        string password = certMod.SubjectName;
                        Branenor.Portable.PKI.PKIHelper.GetKeyPairFromP12(Branenor.Portable.Dependencies.CertificatePCL.GetPfxCertBytes(email, certMod.SerialNumber, certMod.SubjectNumber, ref password), password, ref pubKey, ref priKey);
                    }
                    if (pubKey == null)
                    {
                        requestedCount += realRequest;
                        continue;
                    }

                    foreach (var item in modGroup.ListGroupModel)
                    {
                        try
                        {
                            // Entries without a contact model are ignored.
                            if (item.ContactMod == null)
                            {
                                continue;
                            }

                            //群组已经被删除
                            if (item.ContactMod != null && item.ContactMod.Status == -1)
                            {
                                //设置联系人为删除状态
                                var havecontactMod = bllContact.GetByGroupId(email, item.ContactMod.RelationId);
                                // For a group deleted on the server, the local group contact is
                                // marked Deleted, hidden and modified. The account's own member
                                // row, looked up by group id and the account's email, gets Status
                                // -1 and IsUpload 0.
                                if (havecontactMod != null)
                                {
                                    havecontactMod.Status = (int)ContactStatus.Deleted;
                                    havecontactMod.IsDisplay = false;
                                    havecontactMod.IsModify = true;
                                    havecontactMod.IsDownload = true;
                                    bllContact.Update(havecontactMod, false);
                                }
                                //删除群组成员
                                var havememberMod = bllGroupMember.GetByEmail(item.ContactMod.RelationId, email);
                                if (havememberMod != null)
                                {
                                    havememberMod.Status = -1;
                                    havememberMod.IsUpload = 0;
                                    bllGroupMember.Update(havememberMod, false);

                                }
                                continue;
                            }

                            //decrypt
                            if (item.ContactMod != null && item.GroupMod != null)
                            {
                                // A live group needs both its contact and group models. Contact
                                // fields are decrypted as in ContactDownload, but the address and
                                // nickname take the group name.
                                ContactInfo contactMod = new ContactInfo();
                                contactMod.MailAccount = email;

                                contactMod.PhoneNumber = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.PhoneNumber);
                                contactMod.Company = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Company);
                                contactMod.Department = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Department);
                                contactMod.Job = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Job);
                                contactMod.Address = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Address);
                                contactMod.ZipCode = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.ZipCode);
                                contactMod.Website = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Website);
                                contactMod.PersonWebsite = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.PersonWebite);
                                contactMod.Remarks = Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.Remarks);
                                // item.GroupMod is non-null in this branch, so the pinyin fields
                                // always come from the group name.
                                contactMod.NamePinYin = item.GroupMod != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetPinyin(item.GroupMod.GroupName).ToUpperInvariant() : Branenor.Portable.PKI.Encypter.DecryptByCertificateForContacts(pubKey, item.ContactMod.NamePinYin);
                                contactMod.NameInitials = item.GroupMod != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetEachFirstPinyin(item.GroupMod.GroupName).ToUpperInvariant() : item.ContactMod.NameInitials;
                                contactMod.NameFirstLetter = item.GroupMod != null ? Branenor.Portable.Helper.HanziToPinyinHelper.GetFirstPinyin(item.GroupMod.GroupName).ToUpperInvariant() : item.ContactMod.NameFirstLetter;
                                contactMod.Type = item.ContactMod.Type;
                                contactMod.RelationId = item.ContactMod.RelationId;
                                contactMod.IsModify = false;
                                contactMod.IsDisplay = item.ContactMod.IsDisplay;
                                contactMod.Status = item.ContactMod.Status;
                                contactMod.IsDownload = true;
                                contactMod.ServerData = item.ContactMod.ServerData;
                                contactMod.RegTime = item.ContactMod.RegTime;
                                contactMod.NickName = item.GroupMod?.GroupName;
                                contactMod.MailAddress = item.GroupMod?.GroupName;

                                // The group row takes the contact's RelationId as its id and
                                // Status 1.
                                BranenorGroupInfo groupMod = new BranenorGroupInfo();
                                groupMod.GroupCreateMailAccount = item.GroupMod.GroupCreateMailAccount;
                                groupMod.GroupCreateTime = item.GroupMod.GroupCreateTime;
                                groupMod.GroupName = item.GroupMod.GroupName;
                                groupMod.GroupVerSion = item.GroupMod.GroupVersion;
                                groupMod.Id = item.ContactMod.RelationId;
                                groupMod.Status = 1;

                                List<BranenorGroupMemberInfo> listMember = item.ListGroupMember.Select(a =>
                                {
                                    return new BranenorGroupMemberInfo()
                                    {
                                        MailAddress = a.MailAddress,
                                        NickName = a.NickName,
                                        MailGroupId = a.MailGroupId,
                                        ServerData = a.ServerData,
                                        IsUpload = 1,
                                        Status = a.Status
                                    };
                                }).ToList();

                                //本地群组成员 遵循群组id查询 保障数据条数不大
                                var localMemberList = bllGroupMember.GetByGroupId(contactMod.RelationId);
                                // Members are merged by the same rule as in ContactDownload: local
                                // rows whose IsUpload is not 1 keep their change.
                                foreach (var memberMod in listMember)
                                {
                                    var localMemberMod = localMemberList.FirstOrDefault(a => a.MailAddress == memberMod.MailAddress);
                                    if (localMemberMod != null)
                                    {
                                        if (localMemberMod.IsUpload == 1)
                                        {
                                            localMemberMod.MailAddress = memberMod.MailAddress;
                                            localMemberMod.NickName = memberMod.NickName;
                                            localMemberMod.MailGroupId = memberMod.MailGroupId;
                                            localMemberMod.Status = memberMod.Status;
                                            localMemberMod.IsUpload = memberMod.IsUpload;
                                            AddGroupMember(localMemberMod);
                                        }
                                    }
                                    else//本地不存在这个成员则添加
                                    {
                                        AddGroupMember(memberMod);
                                    }
                                }
                                //保存到本地
                                MailHelper.AddNewContact(contactMod, 1);

                                // The contact is saved through AddNewContact, and the group is
                                // upserted after its members.
                                AddGroup(groupMod);

                            }
                        }
                        catch (Exception exc)
                        {

                        }
                    }
                    // Requested ids count as handled once the batch was answered and a key was
                    // available, even if some entries failed to save.
                    downloadedIds.AddRange(reqDownIds);
                    requestedCount += realRequest;
                    // The loop exits once every id has been covered by a batch.
                    if (requestedCount >= ItemCount)
                    {
                        break;
                    }
                }
                //在请求List结束前结束请求
                while (true);
            }
            catch (Exception exs)
            {

            }

            // Returns the ids found here already and those of the batches answered and opened. The
            // caller removes these from GlobaVariable.ListDownloadGroup.
            return downloadedIds;
        }

        /// <summary>
        /// 保证联系人提取的时候 数据库不被删除联系人
        /// </summary>
        public static void AddGroupMember(BranenorGroupMemberInfo mod)
        {
            // A new BLL instance is taken on each call. The static _lockMember makes the lookup
            // and write one step, so concurrent callers of this method can't both find a member
            // missing and insert it twice. Members are keyed by group id and address: an existing
            // pair is updated, otherwise inserted.
            BranenorGroupMemberBLL bll = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
            lock (_lockMember)
            {
                if (bll.GetByEmail(mod.MailGroupId, mod.MailAddress) != null)
                {
                    bll.Update(mod, false);
                }
                else
                {
                    bll.Add(mod, false);
                }
            }
        }

        /// <summary>
        /// 保证联系人提取的时候 数据库不被删除联系人
        /// </summary>
        public static void AddGroup(BranenorGroupInfo mod)
        {
            // Same pattern as AddGroupMember, keyed by group Id under _lockGroup: an existing
            // group is updated, otherwise inserted.
            BranenorGroupBLL bll = BusinessFactory.GetInstance<BranenorGroupBLL>();
            lock (_lockGroup)
            {
                if (bll.Get(mod.Id) != null)
                {
                    bll.Update(mod, false);
                }
                else
                {
                    bll.Add(mod, false);
                }
            }
        }

        /// <summary>
        /// 证书BLL
        /// </summary>
        private CertificateBLL bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
        /// <summary>
        /// 账户BLL
        /// </summary>
        private MailAccountBLL bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
        /// <summary>
        /// 联系人BLL
        /// </summary>
        private ContactBLL bllContact = BusinessFactory.GetInstance<ContactBLL>();

        /// <summary>
        /// These BLL instances are fetched from BusinessFactory when the object is built, so each
        /// instance keeps its own references.
        /// </summary>
        private BranenorGroupBLL bllGroup = BusinessFactory.GetInstance<BranenorGroupBLL>();
        private BranenorGroupMemberBLL bllGroupMember = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
        /// <summary>
        /// Public and static, so every caller of AddGroupMember and AddGroup shares the same two
        /// locks.
        /// </summary>
        public static object _lockMember = new object();
        public static object _lockGroup = new object();
        private ContactUploadBLL bllContactUpload = BusinessFactory.GetInstance<ContactUploadBLL>();
    }
}
