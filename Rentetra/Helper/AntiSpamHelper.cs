/*
 * Manages each account's whitelist, blacklist and keyword block list through the WhiteListBLL and
 * BlackEmaillistBLL business objects. One more method removes an entry found by the cloud
 * blacklist lookup. Every list follows the same cycle: validate the key, soft-delete the record
 * being edited, then revive, localise or add the record for the new key. Removal is marked with
 * Status -1 rather than by deleting rows. The Update methods look up the record for the old key,
 * set isUpload to 0 and pass it to the matching Save method. Validation failures show a HUD
 * message, and exceptions end in false, with a HUD message only in the Update and Delete methods.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Rentetra.Dependencies;
using Branenor.Portable.Res;

namespace Rentetra.Helper
{
    /// <summary>
    /// All members are static and keep no state of their own, so every call goes to the business
    /// layer afresh.
    /// </summary>
    public class AntiSpamHelper
    {
        #region 白名单
        /// <summary>
        /// 通过用户账户获取WhiteList列表
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static List<WhiteList> GetWhiteListByAccount(string mailAccount)
        {
            // A null result from the business layer becomes an empty list, so callers can
            // enumerate without a null check.
            var result = BusinessFactory.CreateInstance<WhiteListBLL>().GetLocalEmails(mailAccount);
            return result ?? new List<WhiteList>();
        }

        /// <summary>
        /// Returns true both when a record is written and when nothing needed writing. Returns
        /// false on a bad key or on any exception, which is caught here without a HUD message.
        /// whiteListInfo is the record being edited, or null when adding a new key.
        /// </summary>
        public static bool SaveWhiteList(string mailAccount, string key, WhiteList whiteListInfo)
        {
            try
            {
                // WhiteListCheckKeyFormat shows its own HUD message, so a failure only returns
                // here.
                if (!WhiteListCheckKeyFormat(key))
                {
                    return false;
                }
                // A bare domain gets a leading @, so "example.com" becomes "@example.com". Both
                // the comparison with the edited record and the WhiteEnum choice below use this
                // normalized form.
                if (StringFormatHelper.CheckDomain(key))
                {
                    key = "@" + key;
                }
                //如果选择修改 那么将 原有的数据 status改为删除状态
                var needsSave = true;
                // When editing, an unchanged key means there is nothing to save. A changed key
                // soft-deletes the old record before the new key is stored, and the result of that
                // Update is not checked.
                if (whiteListInfo != null)
                {
                    // Because the key is already normalized, editing "@example.com" and submitting
                    // "example.com" counts as unchanged.
                    if (whiteListInfo.WhiteName == key)
                    {
                        needsSave = false;
                    }
                    else
                    {
                        whiteListInfo.Status = -1;
                        BusinessFactory.GetInstance<WhiteListBLL>().Update(whiteListInfo);
                    }
                }
                if (!needsSave)
                {
                    return true;
                }
                //查询邮箱是否存在数据库中，存在着数据库中 status为1 则更新时间  status为-1 则更改status为1
                var thisEmail = BusinessFactory.GetInstance<WhiteListBLL>().GetLocalEmail(mailAccount, key);

                if (thisEmail != null)
                {
                    // A soft-deleted row for the same key is reused rather than added again; it is
                    // made non-global, and the Update result becomes the method's result.
                    if (thisEmail.Status == -1)
                    {
                        thisEmail.Status = 1;
                        thisEmail.IsGlobal = 0; //新加的用户设置 非全局
                        return BusinessFactory.GetInstance<WhiteListBLL>().Update(thisEmail);
                    }
                    // A global entry that the user enters by hand is turned into a local, active
                    // one.
                    if (thisEmail.IsGlobal == 1) //全局数据的时候 修改为非全局
                    {
                        thisEmail.IsGlobal = 0;
                        thisEmail.Status = 1;
                        return BusinessFactory.GetInstance<WhiteListBLL>().Update(thisEmail);
                    }
                    // An active, non-global row already holds this key, so nothing is written and
                    // the call still counts as success.
                    HUD.Instance.Show(AppResource.已在列表中);
                    return true;
                }
                // Keys starting with @ become domain entries and all others become address
                // entries, so a wildcard key such as "a@*.com" is stored as an address.
                var whiteListInfoAdd = new WhiteList
                {
                    AddTime = DateTime.Now,
                    MailAccount = mailAccount,
                    Status = 1,
                    WhiteName = key,
                    whiteEnum = key.StartsWith("@") ? WhiteEnum.域名 : WhiteEnum.地址
                };
                // The result of Add is returned as the method's result.
                return BusinessFactory.GetInstance<WhiteListBLL>().Add(whiteListInfoAdd);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 修改显示名称
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="whiteKey"></param>
        /// <param name="oldKey"></param>
        /// <returns></returns>
        public static bool UpdateWhiteList(string mailAccount, string whiteKey, string oldKey)
        {
            try
            {
                // Throws if no row exists for oldKey, and the catch then shows the save-failed
                // message.
                var thisEmail = BusinessFactory.GetInstance<WhiteListBLL>().GetLocalEmail(mailAccount, oldKey);
                //将需要上传修改 标志该邮件修改
                thisEmail.isUpload = 0;
                // isUpload 0 is set only on the object in memory. It reaches storage only if
                // SaveWhiteList updates this row, which happens only when the key changed; an
                // unchanged key writes nothing.
                return SaveWhiteList(mailAccount, whiteKey, thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.保存失败);
                return false;
            }
        }

        //删除白名单
        public static bool DeltedWhiteList(string mailAccount, string whiteKey)
        {
            try
            {
                // Soft delete: Status -1 keeps the row, and isUpload is reset to 0 as in
                // UpdateWhiteList. A key with no row throws, and the catch shows the delete-failed
                // message.
                var thisEmail = BusinessFactory.GetInstance<WhiteListBLL>().GetLocalEmail(mailAccount, whiteKey);
                thisEmail.Status = -1;
                thisEmail.isUpload = 0;
                return BusinessFactory.GetInstance<WhiteListBLL>().Update(thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.删除失败);
                return false;
            }
        }

        private static bool WhiteListCheckKeyFormat(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                HUD.Instance.Show(AppResource.请填写内容);
                return false;
            }
            if (!StringFormatHelper.CheckDomain(key) &&
                !StringFormatHelper.IsEmailAddress(key))
            {
                if (key.StartsWith("@"))
                {
                    if (!StringFormatHelper.IsEmailAddress("abc" + key))
                    {
                        HUD.Instance.Show(AppResource.格式不正确);
                        return false;
                    }
                }
                else if (key.Contains("@*."))
                {
                    if (!StringFormatHelper.IsEmailAddress(key.Replace("@*.", "@test.")))
                    {
                        HUD.Instance.Show(AppResource.格式不正确);
                        return false;
                    }
                }
                else
                {
                    HUD.Instance.Show(AppResource.格式不正确);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 黑名单

        /// <summary>
        /// 通过用户账户获取BlackEmaillist列表
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static List<BlackEmaillist> GetBlackEmailListByAccount(string mailAccount)
        {
            // Same null-to-empty rule as the whitelist getter.
            var result = BusinessFactory.CreateInstance<BlackEmaillistBLL>().GetLocalEmails(mailAccount);
            return result ?? new List<BlackEmaillist>();
        }

        public static List<BlackEmaillist> GetCloudBlackEmailListByAccount(string mailAccount)
        {
            // Uses GetCloudBlackList instead of GetLocalEmails, and null again becomes an empty
            // list.
            var result = BusinessFactory.CreateInstance<BlackEmaillistBLL>().GetCloudBlackList(mailAccount);
            return result ?? new List<BlackEmaillist>();
        }

        /// <summary>
        /// Same flow as SaveWhiteList, keyed on BlackEmaillist.Key, with two differences.
        /// Validation does not accept the "@*." wildcard. When the key already exists, any revive
        /// or localise Update result is ignored and true is returned.
        /// </summary>
        public static bool SaveBlackList(string mailAccount, string key, BlackEmaillist blackEmaillistInfo)
        {
            try
            {
                if (!BlackListCheckKeyFormat(key))
                {
                    return false;
                }
                if (StringFormatHelper.CheckDomain(key))
                {
                    key = "@" + key;
                }
                var needsSave = true;
                if (blackEmaillistInfo != null)
                {
                    if (blackEmaillistInfo.Key == key)
                    {
                        needsSave = false;
                    }
                    else
                    {
                        blackEmaillistInfo.Status = -1;
                        BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(blackEmaillistInfo);
                    }
                }
                if (!needsSave)
                {
                    return true;
                }
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalEmail(mailAccount, key);
                if (thisEmail != null)
                {
                    if (thisEmail.Status == -1)
                    {
                        thisEmail.Status = 1;
                        thisEmail.IsGlobal = 0; //新加的用户设置 非全局
                        BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
                    }
                    else
                    {
                        if (thisEmail.IsGlobal == 1) //全局数据的时候 修改为非全局
                        {
                            thisEmail.IsGlobal = 0;
                            thisEmail.Status = 1;
                            BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
                        }
                    }
                    // Shown for every existing row, including one just revived or localised, and
                    // the method returns true whatever the Updates above returned.
                    HUD.Instance.Show(AppResource.已在列表中);
                    return true;
                }
                // New entries are mail constraints whose KeyType follows the @ prefix; for
                // example, "example.com" is normalized to "@example.com" and gets BlackKeyType.域名.
                var blackEmaillist = new BlackEmaillist
                {
                    AddTime = DateTime.Now,
                    Key = key,
                    KeyType = key.StartsWith("@") ? BlackKeyType.域名 : BlackKeyType.地址,
                    MailAccount = mailAccount,
                    Status = 1,
                    Type = ConstraintType.邮件
                };
                return BusinessFactory.GetInstance<BlackEmaillistBLL>().Add(blackEmaillist);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool UpdateBlackList(string mailAccount, string blackKey, string oldKey)
        {
            try
            {
                // As in UpdateWhiteList, a missing oldKey throws into the save-failed message, and
                // isUpload 0 is stored only if the key changed.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalEmail(mailAccount, oldKey);
                thisEmail.isUpload = 0;
                return SaveBlackList(mailAccount, blackKey, thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.保存失败);
                return false;
            }
        }

        public static bool DeltedBlackList(string mailAccount, string blackKey)
        {
            try
            {
                // Same soft delete as DeltedWhiteList, against the blacklist store.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalEmail(mailAccount, blackKey);
                thisEmail.Status = -1;
                thisEmail.isUpload = 0;
                return BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.删除失败);
                return false;
            }
        }

        /// <summary>
        /// The whitelist check without its wildcard branch: a key that is neither a domain nor an
        /// address and does not start with @ is refused.
        /// </summary>
        private static bool BlackListCheckKeyFormat(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                HUD.Instance.Show(AppResource.请填写内容);
                return false;
            }
            if (!StringFormatHelper.CheckDomain(key) &&
                !StringFormatHelper.IsEmailAddress(key))
            {
                if (key.StartsWith("@"))
                {
                    if (!StringFormatHelper.IsEmailAddress("abc" + key))
                    {
                        HUD.Instance.Show(AppResource.格式不正确);
                        return false;
                    }
                }
                else
                {
                    HUD.Instance.Show(AppResource.格式不正确);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 关键字

        /// <summary>
        /// 通过用户账户获取关键字列表
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static List<BlackEmaillist> GetKeywordsListByAccount(string mailAccount)
        {
            // Keywords share the BlackEmaillist store and are read through GetLocalKeywords.
            var result = BusinessFactory.CreateInstance<BlackEmaillistBLL>().GetLocalKeywords(mailAccount);
            return result ?? new List<BlackEmaillist>();
        }

        /// <summary>
        /// Keywords get no format check beyond being non-empty and are stored exactly as typed,
        /// with no @ normalization. Otherwise this follows SaveBlackList, including ignoring the
        /// Update results for existing rows.
        /// </summary>
        public static bool SaveKeywords(string mailAccount, string key, BlackEmaillist blackKeywordsInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    HUD.Instance.Show(AppResource.请填写内容);
                    return false;
                }
                var needsSave = true;
                if (blackKeywordsInfo != null)
                {
                    if (blackKeywordsInfo.Key == key)
                    {
                        needsSave = false;
                    }
                    else
                    {
                        blackKeywordsInfo.Status = -1;
                        BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(blackKeywordsInfo);
                    }
                }
                if (!needsSave)
                {
                    return true;
                }
                // Uses GetLocalKeyword rather than GetLocalEmail to find an existing row.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalKeyword(mailAccount, key);
                if (thisEmail != null)
                {
                    if (thisEmail.Status == -1)
                    {
                        thisEmail.Status = 1;
                        thisEmail.IsGlobal = 0; //新加的用户设置 非全局
                        BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
                    }
                    else
                    {
                        if (thisEmail.IsGlobal == 1) //全局数据的时候 修改为非全局
                        {
                            thisEmail.Status = 1;
                            thisEmail.IsGlobal = 0;
                            BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
                        }
                    }
                    HUD.Instance.Show(AppResource.已在列表中);
                    return true;
                }
                // New keyword rows use BlackKeyType.邮件关键字 and ConstraintType.关键字, unlike the mail
                // entries made by SaveBlackList.
                var blackKeywords = new BlackEmaillist
                {
                    AddTime = DateTime.Now,
                    Key = key,
                    KeyType = BlackKeyType.邮件关键字,
                    MailAccount = mailAccount,
                    Status = 1,
                    Type = ConstraintType.关键字
                };
                return BusinessFactory.GetInstance<BlackEmaillistBLL>().Add(blackKeywords);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool UpdateKeywords(string mailAccount, string keywords, string oldKey)
        {
            try
            {
                // A missing oldKey throws into the save-failed message; otherwise the old row goes
                // to SaveKeywords as in the other Update methods.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalKeyword(mailAccount, oldKey);
                thisEmail.isUpload = 0;
                return SaveKeywords(mailAccount, keywords, thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.保存失败);
                return false;
            }
        }

        public static bool DeltedKeywords(string mailAccount, string Keywords)
        {
            try
            {
                // Soft delete through the keyword lookup; a missing keyword throws into the
                // delete-failed message.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetLocalKeyword(mailAccount, Keywords);
                thisEmail.Status = -1;
                thisEmail.isUpload = 0;
                return BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.删除失败);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 删除云端 黑白名单
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="blackKey"></param>
        /// <returns></returns>
        public static bool DeleteCloulBalck(string mailAccount, string blackKey)
        {
            try
            {
                // Soft-deletes an entry found through GetCloudBlackListBykey. Unlike the local
                // delete methods, it leaves isUpload untouched. A key with no entry throws, and
                // the catch shows the delete-failed message.
                var thisEmail = BusinessFactory.GetInstance<BlackEmaillistBLL>().GetCloudBlackListBykey(mailAccount, blackKey);
                thisEmail.Status = -1;
                
                return BusinessFactory.GetInstance<BlackEmaillistBLL>().Update(thisEmail);
            }
            catch (Exception)
            {
                HUD.Instance.Show(AppResource.删除失败);
                return false;
            }
        }
    }
}
