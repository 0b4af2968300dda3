/*
 * Caches two kinds of certificate-request parameters in memory and through RequestCertParamBLL,
 * AES-encrypting the stored values. One is the VS system public key and key id, held as a single
 * shared record. The other is a per-account PKI record holding v_random and pin. GetVSPublicKey
 * and GetTokenFromVS try the cache first and otherwise call CertService or PKIService, check the
 * response and save it. All access to the static cache goes through one lock object, and
 * RemovePKIRecordParam clears a cached account record so the next GetTokenFromVS contacts the
 * service again.
 */
using System;
using System.Collections.Generic;
using Rentetra.Dependencies;
using Rentetra.SDK.Request.Cert;

using Branenor.Portable.Model;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Server.Service;
using Branenor.Server.PKI;

namespace Rentetra.Certificate
{
    public class VerifyServerParamHandler : LogBuilder
    {
        /// <summary>
        /// This single lock guards both vsPublicKey and pkiRecordDict, including the storage calls
        /// made while it is held.
        /// </summary>
        private static object _paramLockObj = new object();
        /// <summary>
        /// This is the in-memory copy of the public-key record. It is loaded from storage on first
        /// use or created by SaveLocalVSPublicKey.
        /// </summary>
        private static RequestCertParam vsPublicKey = null;
        /// <summary>
        /// Maps an account to its PKI record. Entries are added when loaded from storage or saved
        /// after a successful VS record call.
        /// </summary>
        static readonly Dictionary<string, RequestCertParam> pkiRecordDict = new Dictionary<string, RequestCertParam>();

        public static void RemovePKIRecordParam(string mailAccount)
        {
            lock (_paramLockObj)
            {
                // Only an account already held in memory is removed from both the dictionary and
                // storage. Otherwise nothing happens.
                if (pkiRecordDict.ContainsKey(mailAccount))
                {
                    var record = pkiRecordDict[mailAccount];
                    pkiRecordDict.Remove(mailAccount);
                    var bll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                    bll.Delete(record.Id, false);
                }
            }
        }

        #region 本地
        /// <summary>
        /// Loads the stored record once and keeps it. Every call then decrypts Content as the key
        /// and Content1 as the kid, and fails if either is empty before or after decryption.
        /// </summary>
        static bool GetLocalVSPublicKey(ref string key, ref string kid)
        {
            lock (_paramLockObj)
            {
                if (vsPublicKey == null)
                {
                    var bll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                    var requestCertParam = bll.GetVSPublicKey();
                    if (requestCertParam == null)
                    {
                        // A missing stored record is not cached as null, so the next call queries
                        // storage again.
                        return false;
                    }
                    vsPublicKey = requestCertParam;
                }
                if (string.IsNullOrEmpty(vsPublicKey.Content) || string.IsNullOrEmpty(vsPublicKey.Content1))
                {
                    return false;
                }
                key = Crypto.GetInstance().AesDecrypt(vsPublicKey.Content);
                kid = Crypto.GetInstance().AesDecrypt(vsPublicKey.Content1);
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(kid))
                {
                    return false;
                }
                return true;
            }
        }

        static void SaveLocalVSPublicKey(string key, string kid, DateTime dt)
        {
            lock (_paramLockObj)
            {
                var bll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                if (vsPublicKey == null)
                {
                    vsPublicKey = new RequestCertParam
                    {
                        CreateTime = dt,
                        MailAccount = string.Empty,
                        ParamType = ReqeustCertParamType.VSPublicKey,
                        Content = Crypto.GetInstance().AesEncrypt(key),
                        Content1 = Crypto.GetInstance().AesEncrypt(kid)
                    };
                }

                // A record with Id 0 takes the add path, and any other Id takes the update path.
                if (vsPublicKey.Id == 0)
                {
                    bll.Add(vsPublicKey, false);
                }
                else
                {
                    bll.Update(vsPublicKey, false);
                }
            }
        }

        /// <summary>
        /// Checks the dictionary first, then storage. A record found in storage is cached for later
        /// calls, while a missing one is not, so storage is queried again next time.
        /// </summary>
        static RequestCertParam GetPKIRecordParam(string mailAccount)
        {
            lock (_paramLockObj)
            {
                if (pkiRecordDict.ContainsKey(mailAccount))
                {
                    return pkiRecordDict[mailAccount];
                }
                var bll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                var requestCertParam = bll.GetRequestRecordToken(mailAccount);
                if (requestCertParam == null)
                {
                    return null;
                }
                pkiRecordDict.Add(mailAccount, requestCertParam);
                return requestCertParam;
            }
        }

        static void AddPKIRecordParam(string mailAccount, PKIRecord pkiRecord)
        {
            lock (_paramLockObj)
            {
                RequestCertParam requestCertParam = null;
                // An existing entry is updated in place, so the cached object and the stored row
                // receive the new encrypted values together.
                if (pkiRecordDict.ContainsKey(mailAccount))
                {
                    requestCertParam = pkiRecordDict[mailAccount];
                    requestCertParam.Content = Crypto.GetInstance().AesEncrypt(pkiRecord.v_random);
                    requestCertParam.Content1 = Crypto.GetInstance().AesEncrypt(pkiRecord.pin);
                }
                else
                {
                    requestCertParam = new RequestCertParam
                    {
                        MailAccount = mailAccount,
                        Content = Crypto.GetInstance().AesEncrypt(pkiRecord.v_random),
                        Content1 = Crypto.GetInstance().AesEncrypt(pkiRecord.pin),
                        ParamType = ReqeustCertParamType.PKIRecord,
                    };
                    pkiRecordDict.Add(mailAccount, requestCertParam);
                }
                var bll = BusinessFactory.GetInstance<RequestCertParamBLL>();
                // Uses the same rule as the public key: Id 0 is added and any other Id is updated.
                if (requestCertParam.Id == 0)
                {
                    bll.Add(requestCertParam, false);
                }
                else
                {
                    bll.Update(requestCertParam, false);
                }
            }
        }
        #endregion

        #region 网络
        /// <summary>
        /// Returns the cached key and kid when available. Otherwise it requests them, saves them
        /// and returns true. On failure key and kid stay empty.
        /// </summary>
        public bool GetVSPublicKey(string mailAccount, out string key, out string kid)
        {
            key = string.Empty;
            kid = string.Empty;
            AddLog($"正在请求VS系统公钥; 账号:{mailAccount}");

            if (GetLocalVSPublicKey(ref key, ref kid))
            {
                return true;
            }
            var request = new EncryptCertKeyGetRequest { Connect = { Email = mailAccount } };
            var response = CertService.GetEncryptCertKey(request);
            if (response == null)
            {
                // A null response gets exactly one retry with the same request.
                response = CertService.GetEncryptCertKey(request);
            }

            if (response == null)
            {
                AddLog("获取VS系统公钥失败;");
                return false;
            }

            if (response.Result == null)
            {
                AddLog("获取VS系统公钥失败; Result为空");
                return false;
            }

            // Each missing field is logged on its own before failing, so both can appear in one
            // run.
            if (string.IsNullOrEmpty(response.Result.Key) || string.IsNullOrEmpty(response.Result.Kid))
            {
                if (string.IsNullOrEmpty(response.Result.Key))
                {
                    AddLog("获取VS系统公钥失败; key为空");
                }
                if (string.IsNullOrEmpty(response.Result.Kid))
                {
                    AddLog("获取VS系统公钥失败; kid为空");
                }
                return false;
            }

            key = response.Result.Key;
            kid = response.Result.Kid;
            // The server's Date becomes the CreateTime when a new record is created.
            SaveLocalVSPublicKey(response.Result.Key, response.Result.Kid, response.Result.Date);
            AddLog("请求VS系统公钥成功;");

            return true;
        }

        /// <summary>
        /// Returns a cached token without contacting VS, wrapped as a record with status "0". If
        /// the cache is empty or decrypts to empty values, it calls PKIService and stores a
        /// successful result.
        /// </summary>
        public PKIRecord GetTokenFromVS(string mailAccount, string key, string kid)
        {
            AddLog($"正在向VS系统备案; 账号:{mailAccount}");


            var requestCertParam = GetPKIRecordParam(mailAccount);
            if (requestCertParam != null)
            {
                var v_random = Crypto.GetInstance().AesDecrypt(requestCertParam.Content);
                var pin = Crypto.GetInstance().AesDecrypt(requestCertParam.Content1);
                if (!string.IsNullOrEmpty(v_random) && !string.IsNullOrEmpty(pin))
                {
                    return new PKIRecord { status = "0", v_random = v_random, pin = pin };
                }
            }

            var errmsg = string.Empty;
            // errmsg is only logged, and only when the call returns null.
            var result = PKIService.GoToPKIForRecord(mailAccount, key, kid, out errmsg);
            if (result == null)
            {
                AddLog("VS备案失败; 结果为为空");
                if (!string.IsNullOrEmpty(errmsg))
                {
                    AddLog($"VS备案失败;错误信息：{errmsg};");
                }
                return null;
            }
            // Any status other than "0" counts as a failed VS record call.
            if (result.status != "0")
            {
                AddLog($"VS备案失败; 错误码:{result.status}");
                return null;
            }

            // Only null is rejected here. An empty v_random or pin would be stored, but on a later
            // call GetTokenFromVS would ignore that cached entry and call the service again.
            if (result.v_random == null || result.pin == null)
            {
                if (result.v_random == null)
                {
                    AddLog("VS备案失败; v_random为空");
                }
                if (result.pin == null)
                {
                    AddLog("VS备案失败; Pin为空");
                }
                return null;
            }

            // Saves the encrypted v_random and pin so later calls for this account skip the
            // network.
            AddPKIRecordParam(mailAccount, result);
            AddLog("向VS系统备案成功;");
            return result;
        }

        #endregion
    }
}
