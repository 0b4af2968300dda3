/*
 * Wraps certificate calls to the Rentetra service: signing-certificate issuance, public-key lookup
 * and upload, status checks and encryption-key retrieval. Each method follows the same path: build
 * an SDK request, set Connect.Email, take the RequestType from a new RandomHelper, pass the
 * request to the inherited Execute, and read its IsSuccess and IsSuccessExecute flags. The SDK
 * response is then turned into the project's own models, a bool, or null. The methods share no
 * state and need no call order.
 */
using Branenor.Portable.Common.Enum;
using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.Cert;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Server.Service
{
    public class CertService : BaseService
    {
        /// <param name="authCode">激活码</param>
        /// <param name="pfxPassword">PFX加密密码</param>
        /// <param name="mode">km|local</param>
        public static CertApplyResponse GetCertSign(string email, string authCode, string certPassword, string pfxPassword, string bussionId, string signCSR, string nickName = "", string mode = "")
        {
            // The request's CertPassword gets pfxPassword, while the certPassword argument goes
            // only into UserModel.CertPassWord below.
            var apply = new CertSignGetRequest()
            {
                BusinessId = bussionId,
                Email = email,
                AuthCode = authCode,
                CertPassword = pfxPassword
            };
            apply.Connect.Email = email;
            apply.SignCSR = signCSR;
            apply.Mode = mode;
            // Gives this call a 55-second client timeout instead of leaving the request's default
            // in place.
            apply.ClientRequestTimeout = new TimeSpan(0, 0, 55);
            var user = new UserModel()
            {
                CertPassWord = certPassword,
                MailAccount = email,
                NickName = nickName,
            };
            apply.User = user;
            var help = new RandomHelper();
            apply.RequestType = help.GetCertSign;
            var response = Execute<CertSignGetResponse>(apply);
            CertApplyResponse result = new CertApplyResponse();
            result.status = -1;
            // Both success flags and a Success status type are needed; flags that are true with
            // any other StatusType fall into the failure branch below.
            if (response.IsSuccess && response.IsSuccessExecute && response.StatusType == CertSignStatusEnum.Success)
            {
                if (response.Certs != null && response.Certs.Count > 0)
                {
                    List<ServiceCertinFo> Infos = new List<ServiceCertinFo>();
                    foreach (var item in response.Certs)
                    {
                        ServiceCertinFo info = new ServiceCertinFo();
                        info.serial = item.SerialNo;
                        info.PFX = item.PFX;
                        info.beginTime = item.NotBefore;
                        info.endTime = item.NotAfter;
                        info.status = item.Status;
                        info.PinCode = item.Pin;
                        // Every certificate starts as Encrypt and becomes Signature only when the
                        // SDK marks it as a sign certificate, so each entry ends up with one of
                        // these two values.
                        info.CertUsableType = CertUsableType.Encrypt;
                        if (item.IsSignCert)
                        {
                            info.CertUsableType = CertUsableType.Signature;
                        }
                       
                        Infos.Add(info);
                    }
                    // Status 1 and the SecondPassword are set only when there is at least one
                    // certificate.
                    result.status = 1;
                    result.SecondPassword = response.SecondPassword;
                    result.data = Infos;

                }
                else
                {
                    //无可用证书
                    result.status = 0;
                    // A successful call that returns no certificates reports status 0 with error
                    // 401, the same code as MailError below.
                    result.errorCode = 401;

                }

            }
            else
            {
                //认证失败
                if (response.StatusType == CertSignStatusEnum.Auth)
                {
                    // Each known failure status gives status 0 with its own code: Auth 400,
                    // MailError 401, MessageError 402, ExecuteError 403.
                    result.status = 0;
                    result.errorCode = 400;

                }
                else if (response.StatusType == CertSignStatusEnum.MailError)
                {
                    result.status = 0;
                    result.errorCode = 401;

                }
                else if (response.StatusType == CertSignStatusEnum.MessageError)
                {
                    result.status = 0;
                    result.errorCode = 402;

                }
                else if (response.StatusType == CertSignStatusEnum.ExecuteError)
                {
                    result.status = 0;
                    result.errorCode = 403;
                }

            }
            // Status is still -1 only when no branch above set it, meaning a failed call whose
            // StatusType matched none of the four known values. For example, a failure with an
            // unlisted status type comes back as status -1 and errorCode -1, not the default
            // errorCode 0.
            if (result.status < 0)
            {
                result.status = -1;
                result.errorCode = -1;
            }
            return result;
        }
        /// <summary>
        /// Status stays at its default 0 unless the call succeeds and PublicKeys is non-null.
        /// CloseMails is copied on any successful call, even when there are no keys.
        /// </summary>
        public static CertPublicKeyResponse GetPublicKey(CertPublicKeyRequset param,bool hasPreset=true)
        {
            var request = new CertPublicKeyGetRequest()
            {
                Email = param.email,
                Emails = param.RequestEmail,
                HasPreset = hasPreset
            };
            request.Connect.Email = param.email;

            var help = new RandomHelper();
            request.RequestType = help.GetPublicKeyOnMail;
            var response = Execute<CertPublicKeyGetResponse>(request);
            CertPublicKeyResponse result = new CertPublicKeyResponse();
            // data is never null, so on failure the caller gets an empty list with status 0.
            result.data = new List<PublicKeyinfo>();
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                result.CloseMails = response.CloseMails;
                if (response.PublicKeys != null)
                {
                    foreach (var item in response.PublicKeys)
                    {
                        PublicKeyinfo info = new PublicKeyinfo();
                        info.RequestEmail = item.Email;
                        info.IsPre = item.IsPre;
                        info.CertContent = item.PublicKey;
                        info.SerialNo = item.SerailNo;
                        info.NotAfter = item.NotAfter;
                        // The ToLower comparison is case-insensitive, and a null KmMode yields
                        // null, which is not equal to "private", so IsPrivateKM becomes false.
                        info.IsPrivateKM = item.KmMode?.ToLower() == "private";
                        // Enable is true only when the SDK value is exactly 0; any other number
                        // means disabled.
                        info.Enable = item.Enable == 0 ? true : false;
                        result.data.Add(info);
                    }
                    result.status = 1;
                }
            }
            return result;
        }


        /// <summary>
        /// Returns the SDK models unchanged except for certSourceType. errMsg is "" on success, and
        /// on failure the method returns null with errMsg describing which flag failed.
        /// </summary>
        public static List<PublicKeyModel> GetPublicKey(CertPublicKeyRequset param, out string errMsg)
        {
            var request = new CertPublicKeyGetRequest();
            errMsg = "";

            request.Email = param.email;
            request.Emails = param.RequestEmail;
            request.Connect.Email = param.email;

            var help = new RandomHelper();
            // Uses GetPublicKeyOnContact, while the other two GetPublicKey overloads use
            // GetPublicKeyOnMail.
            request.RequestType = help.GetPublicKeyOnContact;
            var response = Execute<CertPublicKeyGetResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                if (response.PublicKeys != null)
                {
                    foreach (var item in response.PublicKeys)
                    {
                        // Narrows each key's source type in place to Certificate or Signature.
                        item.certSourceType=GetSourceType(item.certSourceType);
                    }
                }

                // A successful response with null PublicKeys gives an empty list.
                return response.PublicKeys?.ToList() ?? new List<PublicKeyModel>();
            }
            else
            {
                var info = "";
                // The case where both flags are false is checked first, so the message names both
                // failures instead of only the first one found.
                if (!response.IsSuccess && !response.IsSuccessExecute)
                {
                    info = "【5秒获取公钥】调用失败,执行失败,"+ param.email+"," + response.ErrorMessage;
                }
                else if (!response.IsSuccess)
                {
                    info = "【5秒获取公钥】调用失败," + param.email + "," + response.ErrorMessage;
                }
                else if (!response.IsSuccessExecute)
                {
                    info = "【5秒获取公钥】执行失败," + param.email + "," + response.ErrorMessage;
                }
                errMsg = info;
                return null;
            }
        }

        /// <summary>
        /// A paged lookup: LastUpdate, SkipNum and TakeNum come from the caller. listCloseEmail
        /// starts as an empty list and is replaced on success by response.CloseMails, which may be
        /// null. The method returns null on failure and gives no error text.
        /// </summary>
        public static List<PublicKeyModel> GetPublicKey(CertPublicKeyRequset param,out List<string> listCloseEmail)
        {
            var request = new CertPublicKeysGetRequest();
            listCloseEmail = new List<string>();
            request.Email = param.email;
            request.Emails = param.RequestEmail;
            request.LastUpdate = param.LastUpdate;
            request.SkipNum = param.SkipNum;
            request.TakeNum = param.TakeNum;
            request.Connect.Email = param.email;

            var help = new RandomHelper();
            request.RequestType = help.GetPublicKeyOnMail;
            var response = Execute<CertPublicKeysGetResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                // Overwrites the empty list set at entry, so a caller should not assume a non-null
                // list after a successful call.
                listCloseEmail = response.CloseMails;
                if (response.PublicKeys != null)
                {
                    foreach (var item in response.PublicKeys)
                    {
                        item.certSourceType = GetSourceType(item.certSourceType);
                    }
                }


                // As in the overload above, null PublicKeys on success gives an empty list.
                return response.PublicKeys?.ToList() ?? new List<PublicKeyModel>();
            }
            return null;
        }
        /// <summary>
        /// Any value other than Certificate becomes Signature. For example, a key whose source type
        /// is neither value is reported as a signature key.
        /// </summary>
        static CertSourceType GetSourceType(CertSourceType type)
        {
            if (type == CertSourceType.Certificate)
            {
                return CertSourceType.Certificate;
            }
            return CertSourceType.Signature;
        }

        /// <summary>
        /// Returns true only when both success flags are set; the response body is not inspected.
        /// </summary>
        public static bool AddPublicKey(string email, IList<PublicKeyModel> keys)
        {
            var request = new CertPublicKeyAddRequest()
            {
                PublicKeys = keys,
            };
            request.Connect.Email = email;

            var help = new RandomHelper();
            request.RequestType = help.AddPublicKey;
            var response = Execute<CertPublicKeyAddResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return true;
            }
            return false;


        }
        /// <summary>
        /// 证书状态查询
        /// </summary>
        public static CertCheckResponse CheckCertStatus(List<CertCheckModel> certList, string email, string alg = "rsa")
        {
            // The algorithm defaults to "rsa". The full SDK response is returned on success, and
            // null on any failure.
            var request = new CertCheckRequest()
            {
                CertList = certList,
                algorithm = alg
            };
            request.Connect.Email = email;
            
            var help = new RandomHelper();
            request.RequestType = help.CheckCertStatus;
            var response = Execute<CertCheckResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response;
            }
            return null;
        }


        /// <summary>
        /// The caller builds and fills the request. This method sets only RequestType and does not
        /// set Connect.Email, then returns the response on success and null otherwise.
        /// </summary>
        public static EncryptCertKeyGetResponse GetEncryptCertKey(EncryptCertKeyGetRequest model_get)
        {
            var help = new RandomHelper();
            model_get.RequestType = help.GetEncryptCertKey;
            var response = Execute<EncryptCertKeyGetResponse>(model_get);

            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response;
            }
            return null;
        }
    }
}
