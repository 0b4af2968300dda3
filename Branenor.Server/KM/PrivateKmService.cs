using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Branenor.Server.Common;
using Newtonsoft.Json;

namespace Branenor.Server.KM
{
    /// <summary>
    /// 私有KM(密钥管理系统)通讯: each call posts JSON to the license's KM address and returns
    /// the parsed answer, or null with the error message set.
    /// </summary>
    public class PrivateKmService
    {
        static readonly IHttpClientHelper httpClientHelper = new HttpClientHelper();

        /// <summary>
        /// 向KM请求私钥
        /// </summary>
        public static PrivateKmResponse GetPrivateKeyInfoFromKM(string url, PrivateKmRequest request, out string errorMsg)
        {
            errorMsg = string.Empty;
            return Parse<PrivateKmResponse>(httpClientHelper.PostToKM(url, request, ref errorMsg));
        }

        /// <summary>
        /// 向KM请求CSR
        /// </summary>
        public static PrivateKmCsrResponse GetCsr(PrivateKmCsrRequest request, ref string errorMsg)
        {
            return Parse<PrivateKmCsrResponse>(httpClientHelper.PostToPrivateKM<PrivateKmCsrResponse>(request.km_url, request, ref errorMsg));
        }

        /// <summary>
        /// KM合成PFX
        /// </summary>
        public static PrivateKmPfxResponse CompositePfx(PrivateKmPfxRequest request, string uuid, ref string errorMsg)
        {
            request.uuid = uuid;
            return Parse<PrivateKmPfxResponse>(httpClientHelper.PostToPrivateKM<PrivateKmPfxResponse>(request.km_url, request, ref errorMsg));
        }

        static T Parse<T>(string json) where T : class
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>
    /// 私钥请求: op_type 1 create, 2 update, 4 get.
    /// </summary>
    public class PrivateKmRequest
    {
        public string email { get; set; }
        public string key_type { get; set; }
        public string uuid { get; set; }
        public int op_type { get; set; }
        public string kvc { get; set; }
        public string verify_data { get; set; }
    }

    /// <summary>
    /// 私钥返回: status "0" is success.
    /// </summary>
    public class PrivateKmResponse
    {
        public string status { get; set; }
        public string msg { get; set; }
        public List<PrivateKeyInfo> Keys { get; set; }
    }

    /// <summary>
    /// KM保管的一个密钥
    /// </summary>
    public class PrivateKeyInfo
    {
        public string kid { get; set; }
        public string csr { get; set; }
        /// <summary>
        /// 加密的私钥: base64 of a 16-byte IV followed by AES-CBC ciphertext under SHA256(kvc)
        /// </summary>
        public string sk { get; set; }

        /// <summary>
        /// 用kvc解密私钥
        /// </summary>
        public string DecryptPrivateKey(string kvc)
        {
            var data = Convert.FromBase64String(sk);
            using (var sha = SHA256.Create())
            using (var aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(kvc));
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
        }
    }

    /// <summary>
    /// CSR请求
    /// </summary>
    public class PrivateKmCsrRequest : PrivateKmRequest
    {
        [JsonIgnore]
        public string km_url { get; set; }
        public string callerSerialNumber { get; set; }
        /// <summary>
        /// 调用者签名私钥 (stays on this side)
        /// </summary>
        [JsonIgnore]
        public string callerSignPrivateKey { get; set; }
    }

    /// <summary>
    /// CSR返回: code 0 is success.
    /// </summary>
    public class PrivateKmCsrResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public PrivateKmCsrData data { get; set; }
    }

    /// <summary>
    /// CSR与密钥ID
    /// </summary>
    public class PrivateKmCsrData
    {
        public string csr { get; set; }
        public string kid { get; set; }
    }

    /// <summary>
    /// 合成PFX请求
    /// </summary>
    public class PrivateKmPfxRequest
    {
        public string email { get; set; }
        [JsonIgnore]
        public string km_url { get; set; }
        public string uuid { get; set; }
        public string publickey { get; set; }
        public string pfxPassword { get; set; }
        public string kid { get; set; }
        public string kvc { get; set; }
        public string signedData { get; set; }
        public string callerSerialNumber { get; set; }
        /// <summary>
        /// 调用者签名私钥 (stays on this side)
        /// </summary>
        [JsonIgnore]
        public string callerSignPrivateKey { get; set; }
    }

    /// <summary>
    /// 合成PFX返回: data is the merged PFX in base64.
    /// </summary>
    public class PrivateKmPfxResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public string data { get; set; }
    }
}
