/*
 * Sends SDK requests to the server through one shared pipeline and turns most failures into a new,
 * default-valued response built by Activator.CreateInstance. Execute stamps the version fields and
 * calls DoExecute. On ApiServerDisableException it first retries after a short delay. A later
 * failure calls Client.ChangeServer and retries again when that returns true. DoExecute fills the
 * device, header and connection fields: it takes a per-request random from Runtime.randoms through
 * GetRandomNew, signs it with the user's private key or, for whitelisted request types, attaches a
 * device-certificate signature, and computes a token. Signed responses are checked against
 * Runtime.ServerSignPublicKey, and randoms the response returns are fed back into Runtime. The
 * retry counter, the locks and the whitelist are static and shared by every caller and thread.
 */
using System;
using Branenor.Server.Common;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Model.Result;
using System.Linq;
using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.RequestRandom;
using Rentetra.SDK.Request.Security;
using Rentetra.SDK.Request.Server;
using Rentetra.SDK.Request.Cert;
using Rentetra.SDK.Request.MailSetting;
using Rentetra.SDK.Request.Email;
using Rentetra.SDK.Request.BugReport;
using Branenor.Portable.PKI;
using Branenor.Portable.Common;
using Rentetra.SDK.Request.NewCert;
using Rentetra.SDK.Request.Identity;
using Rentetra.SDK.Request.Login;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.Encoders;

namespace Branenor.Server.Service
{
    /// <summary>
    /// Has only static members; UserService derives from it and calls Execute, sharing its counter,
    /// locks and whitelists.
    /// </summary>
    public class BaseService
    {
        #region 常量 静态.
        /// <summary>
        /// 锁.
        /// </summary>
        private static object ServerDisableLock = new object();

        /// <summary>
        /// 服务端禁用状态计次器.
        /// </summary>
        private static int ServerDisableCount = 0;

        /// <summary>
        /// lock object
        /// </summary>
        private static readonly object randomLock = new object();

        /// <summary>
        /// AppVersion
        /// </summary>
        public static string AppVersion { get; set; }

        /// <summary>
        /// 执行请求.
        /// </summary>
        /// <returns>The execute.</returns>
        /// <param name="request">Request.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        internal static T Execute<T>(BaseRequest<T> request, Connect connect = null, ExecuteRequestModel executeRequest = null)
        {
            // A null AppVersion is sent as an empty string, and ServerVersion is fixed at 4 on
            // every request, including each retry.
            request.Connect.Version = AppVersion ?? string.Empty;
            request.Connect.ServerVersion = 4;
            try
            {
                // Inside its own try, DoExecute turns everything except ApiServerDisableException
                // into a default result. Exceptions thrown before that try, for example while
                // signing, reach the general catch below.
                var result = DoExecute(request, connect, executeRequest);
                // Client.ChangedAddress is cleared only when a call returns without throwing.
                Branenor.Server.Common.Client.ChangedAddress = null;
                return result;
            }
            catch (ApiServerDisableException ex)
            {
                // Security check requests never retry or change server; they get an empty response
                // at once.
                if (request is SecurityCheckRequest || request is SecurityCheckUrlRequest)
                {
                    return Activator.CreateInstance<T>();
                }

                // ServerDisableCount picks the branch. At 0 the request is retried on the same
                // connection after a delay and the count becomes 1. At 1 or more
                // Client.ChangeServer is tried. Example: the first disable error gives count 1 and
                // a retry, and a second one goes to ChangeServer.
                if (BaseService.ServerDisableCount >= 1) // maybe when server is correct, an AccountNotActive error accour, so when enter the server check twice, then check server online stat.
                {
                    bool isGetServerResult = false;
                    // ChangeServer runs under ServerDisableLock, so concurrent failing requests do
                    // not run it at the same time.
                    lock (BaseService.ServerDisableLock)
                    {
                        isGetServerResult = Branenor.Server.Common.Client.ChangeServer();
                    }

                    // If ChangeServer returns false, control falls to the default response at the
                    // end. The counter stays at 1 or more, so the next disable error goes straight
                    // to ChangeServer again.
                    if (isGetServerResult)
                    {
                        lock (BaseService.ServerDisableLock)
                        {
                            BaseService.ServerDisableCount = 0;
                        }

                        // Stored randoms are dropped before the retry. Passing no connect makes
                        // DoExecute build a fresh random, signature and token.
                        Branenor.Server.Common.Runtime.RemoveRequestRandom();
                        return Execute<T>(request, null);
                    }
                }
                else
                {
                    // Waits about 200 ms by blocking the calling thread on the task result.
                    bool isContinue = Task.Delay(200).ContinueWith(t => { return true; }).Result;
                    BaseService.ServerDisableCount += 1;
                    // Passing request.Connect as retryConnect lets DoExecute skip rebuilding the
                    // connection fields when a Random is already present, so the same random,
                    // signature and token are sent again.
                    return Execute<T>(request, request.Connect);
                }
            }
            catch (Exception ex)
            {
                // Any other exception gives a new default T instead of propagating to the caller.
                return Activator.CreateInstance<T>();
            }

            return Activator.CreateInstance<T>();
        }

        /// <summary>
        /// 执行请求.
        /// </summary>
        /// <returns>The execute.</returns>
        /// <param name="request">Request.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        internal static T DoExecute<T>(BaseRequest<T> request, Connect retryConnect, ExecuteRequestModel executeRequest = null)
        {
            // A new Client is created for every call, retries included.
            var client = new Branenor.Server.Common.Client();
            // With no Runtime.Device nothing is sent. IsReallyRequested = false tells a caller
            // that passed a model that the server was never contacted.
            if (Runtime.Device == null)
            {
                if (executeRequest != null)
                {
                    executeRequest.IsReallyRequested = false;
                }

                return Activator.CreateInstance<T>();
            }

            request.Device = Runtime.Device;
            request.Header = new BaseDictionary();
            // user may be null. Then no serial number or user signature is set, and the request
            // goes out only if its type is whitelisted or Connect.Signed was already filled.
            var user = ActionUser.GetUser(request.Connect.Email);
            T result;

            // Connection fields are built on the first attempt, or when the retry connect has no
            // Random; otherwise the values already on request.Connect are reused.
            if (retryConnect == null || retryConnect.Random == null)
            {
                // Random-fetching request types skip taking a stored random.
                if (!(request is RandomGetRequest || request is RandomsGetRequest))
                {
                    // When no stored random matches, SecurityService.GetRandoms is called under
                    // randomLock for this email, and the lookup is tried once more.
                    var oldRandom = GetRandomNew(request);
                    if (string.IsNullOrEmpty(oldRandom))
                    {
                        lock (BaseService.randomLock)
                        {
                            SecurityService.GetRandoms(request.Connect.Email);
                        }

                        oldRandom = GetRandomNew(request);
                    }

                    // If the lookup still finds nothing, a new GUID string is used as the random,
                    // so signing and token generation always get input.
                    request.Connect.Random = string.IsNullOrEmpty(oldRandom) ? Guid.NewGuid().ToString() : oldRandom;
                }

                if (user != null)
                {
                    request.Connect.SerialNumber = user.SerialNumber;
                    // The random text is signed with SHA256withRSA using the user's private key,
                    // and the Base64 signature goes into Connect.Signed.
                    if (!string.IsNullOrWhiteSpace(request.Connect.Random) && !string.IsNullOrWhiteSpace(user.PrivateKey))
                    {
                        var privateKey = user.PrivateKey;
                        var signedBytes = Signer.GenerateSignature(privateKey, request.Connect.Random, "SHA256WITHRSA");
                        request.Connect.Signed = Convert.ToBase64String(signedBytes);
                    }
                }

                // A request that is not whitelisted must carry a user signature. Without one it
                // ends locally with a default response and IsReallyRequested set to false.
                if (string.IsNullOrEmpty(request.Connect.Signed) && 
                    !SignWhitelist.Contains(request.GetType()))
                {
                    if (executeRequest != null)
                        executeRequest.IsReallyRequested = false;
                    return Activator.CreateInstance<T>();
                }

                // Whitelisted requests also carry a PKCS#7 signature of the device number. If
                // DeviceCertSign cannot produce one, the request is not sent.
                if (SignWhitelist.Contains(request.GetType()))
                {
                    request.Connect.DeviceCertSigned = DeviceCertSign(request.Device.DeviceNo);
                    if (string.IsNullOrEmpty(request.Connect.DeviceCertSigned))
                    {
                        if (executeRequest != null)
                            executeRequest.IsReallyRequested = false;
                        return Activator.CreateInstance<T>();
                    }
                }

                // The security token comes from the platform, the random and the device number.
                request.Connect.SecurityKey = GetGenerateToken(request.Device.Platform, request.Connect.Random, request.Device.DeviceNo);
            }

            try
            {
                // Validate runs inside the try, so a failed validation also becomes a default
                // response.
                request.Validate();
                result = client.Execute<T>(request);

                // The result is read as a BaseResponse. Any exception from here on, including a
                // failed signature check, is caught below and replaced by a default T.
                var baseResponse = result as Rentetra.SDK.BaseResponse;
                if (baseResponse.Connect.Random != null)
                {
                    Runtime.AddRequestRandom(baseResponse.Connect.Random);
                }

                string responseSigned = baseResponse.Connect.Signed;
                // A signed response is accepted only when its email and serial number equal the
                // local user's and the signature over its random verifies with
                // Runtime.ServerSignPublicKey. Otherwise ApiException turns the result into a
                // default T.
                if (responseSigned != null)
                {
                    bool isSignatureValid = false;
                    if (baseResponse.Connect.Email.Equals(user.Email) && baseResponse.Connect.SerialNumber.Equals(user.SerialNumber))
                    {
                        byte[] signBytes = Convert.FromBase64String(responseSigned);
                        isSignatureValid = Signer.VerifySignature(Runtime.ServerSignPublicKey, signBytes, baseResponse.Connect.Random, "SHA256WITHRSA");
                    }

                    if (!isSignatureValid)
                    {
                        throw new ApiException($"Response connection is Deny. (Signed)");
                    }
                }

                if (!string.IsNullOrWhiteSpace(baseResponse.Connect.Random))
                {
                    Runtime.AddRequestRandom(baseResponse.Connect.Random);
                }
            }
            catch (ApiServerDisableException e)
            {
                throw e;
            }
#pragma warning disable CS0168 // 声明了变量“ex”，但从未使用过
            catch (ApiException ex)
#pragma warning restore CS0168 // 声明了变量“ex”，但从未使用过
            {
                result = Activator.CreateInstance<T>();
            }
            catch (Exception ex)
            {
                result = Activator.CreateInstance<T>();
            }

            // A null from client.Execute is replaced by a new T, so callers can read response
            // flags without a null check.
            if (result == null)
            {
                result = Activator.CreateInstance<T>();
            }
            return result;
        }

        /// <summary>
        /// 允许传递服务端登录证书的接口列表.
        /// </summary>
        private static IList<Type> SignWhitelist { get; } = new List<Type>
        {
            typeof(RandomGetRequest),
            typeof(RandomsGetRequest),
            typeof(EmailSendPKIRequest),
            typeof(CertSignGetRequest),
            typeof(SecurityAllowRequest),
            typeof(CertCheckRequest),
            typeof(MailConfigAuditGetRequest),
            typeof(EncryptCertKeyGetRequest),
            typeof(DomainIPGetRequest),
            typeof(IPVerifyRequest),
            typeof(IPsGetRequest),
            typeof(EmailSendNewRequest),
            typeof(BugReportAddRequest),
            typeof(V1SignRSAGetRequest)
        };

        /// <summary>
        /// CDNAPI，添加了agent header的请求.
        /// </summary>
        public static IList<Type> CDNApiList { get; } = new List<Type>
        {
            typeof(EmailSendPKIRequest),
            typeof(EmailSendNewRequest),
            typeof(CertCheckRequest),
            typeof(CertSignGetRequest),
            typeof(EncryptCertKeyGetRequest),
            typeof(V1SignRSAGetRequest),
            typeof(V1CertGetRequest),
            typeof(IdentityCertCheckRequest),
            typeof(IdentityCertGetRequest),
            typeof(CertPublicKeyGetRequest)
        };

        /// <summary>
        /// 获取服务端随机字符串.
        /// random string
        /// 20151129
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        private static string GetRandom<T>(Branenor.Server.Common.Client client, BaseRequest<T> request)
        {
            // Sends a RandomGetRequest for the target request's device and email, signed with the
            // device certificate. Returns null when that signature cannot be made, and an empty
            // string when the target is itself a RandomGetRequest.
            string ret = string.Empty;

            try
            {
                RandomGetRequest randomRequest = new RandomGetRequest();
                // ret is still empty at this point, so only the request type decides whether
                // anything is sent.
                if (string.IsNullOrWhiteSpace(ret)
                    && request.GetType() != typeof(RandomGetRequest))
                {
                    randomRequest.Device = request.Device;
                    randomRequest.RequestID = randomRequest.Device.DeviceNo;
                    randomRequest.Connect.Email = request.Connect.Email;

                    // The token is built from randomRequest.Connect.Random, which this method does
                    // not set.
                    randomRequest.Connect.SecurityKey = GetGenerateToken(randomRequest.Device.Platform, randomRequest.Connect.Random, randomRequest.Device.DeviceNo);

                    randomRequest.Connect.DeviceCertSigned = DeviceCertSign(request.Device.DeviceNo);
                    if (string.IsNullOrEmpty(randomRequest.Connect.DeviceCertSigned))
                        return null;

                    // When no server public key is cached yet, the request asks the server to
                    // return one.
                    if (string.IsNullOrWhiteSpace(Runtime.ServerSignPublicKey))
                    {
                        randomRequest.IsGetPublicKey = true;
                    }

                    var randomResponse = client.Execute<RandomGetResponse>(randomRequest);

                    if (randomResponse.IsSuccess && randomResponse.IsSuccessExecute && randomResponse.Randoms != null)
                    {
                        // The returned randoms are stored in Runtime, and one is read back from
                        // there as the result.
                        Runtime.AddRequestRandom(randomResponse.Randoms);
                        ret = Runtime.GetRequestRandom();

                        if (randomRequest.IsGetPublicKey && !string.IsNullOrWhiteSpace(randomResponse.ServerPublicKey))
                        {
                            //将X509证书写入runtimeSign.
                            Runtime.ServerSignPublicKey = randomResponse.ServerPublicKey;
                            // The returned key text is UTF-8 encoded and parsed as an X.509
                            // certificate. Its serial becomes uppercase hex and its NotAfter the
                            // stored expiry. ToByteArray is two's complement, so serial 0x80 gives
                            // bytes 00 80 and the hex "0080".
                            X509Certificate authenticationCert = new X509CertificateParser().ReadCertificate(Encoding.UTF8.GetBytes(Runtime.ServerSignPublicKey));
                            Runtime.ServerSignPublicSerailNo = Hex.ToHexString(authenticationCert.SerialNumber.ToByteArray()).ToUpperInvariant();
                            Runtime.ServerSignPublicExpiryDate = authenticationCert.NotAfter;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including certificate parsing, propagates to the caller.
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// 生成Token.
        /// </summary>
        /// <param name="platform"></param>
        /// <param name="random"></param>
        /// <param name="deviceNo"></param>
        /// <returns></returns>
        private static string GetGenerateToken(Rentetra.SDK.Enum.Platform platform, string random, string deviceNo)
        {
            // A new TokenGenerater is built for each call from the random, the device number and
            // the platform.
            var tokenGenerater = new TokenGenerater(random, deviceNo, platform);
            return tokenGenerater.Generate();
        }

        /// <summary>
        /// 使用证书对指定数据签名.
        /// </summary>
        /// <param name="deviceNo"></param>
        /// <returns></returns>
        private static string DeviceCertSign(string deviceNo)
        {
            try
            {
				// Returns null when the device certificate bytes or password are missing; callers
				// then do not send the request.
				if (Branenor.Portable.Common.DeviceCert.DeviceCertRaw == null || string.IsNullOrEmpty(Branenor.Portable.Common.DeviceCert.DeviceCertPassword))
					return null;

				var raw = Branenor.Portable.Common.DeviceCert.DeviceCertRaw;
                var password = Branenor.Portable.Common.DeviceCert.DeviceCertPassword;

				// The device number is UTF-8 encoded, signed as PKCS#7 with the certificate and
				// its password, and the signature is returned as Base64.
				var bytes = System.Text.Encoding.UTF8.GetBytes(deviceNo);

				var sigBytes = Signer.GeneratePKCS7Signature(raw, password, bytes);

				var sig = Convert.ToBase64String(sigBytes);

                return sig;
            }
            catch (Exception ex)
            {
                // A signing failure also returns null, so callers handle it like a missing
                // certificate.
                return null;
            }
        }

        /// <summary>
        /// 服务端随机Key.
        /// </summary>
        /// <returns></returns>
        /// <param name="targetRequest">Target request.</param>
        private static string GetRandomNew<T>(BaseRequest<T> targetRequest)
        {
            // Picks the first stored random matching the request type, email and device number. A
            // null Runtime.randoms gives null.
            RandomModel model = Runtime.randoms?.FirstOrDefault(a => a.Type == targetRequest.RequestType && a.email == targetRequest.Connect.Email && a.deviceNo == targetRequest.Device.DeviceNo);

            if (model == null)
                return null;

            // Each use increments Sum on the shared model, so successive requests get different
            // values. Example: device "D1" with Sum 4 yields "D15", then "D16". The model's random
            // text itself is not part of the result.
            model.Sum += 1;
            return string.Concat(targetRequest.Device.DeviceNo, model.Sum.ToString());
        }

        #endregion
    }
}
