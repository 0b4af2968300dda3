/*
 * Reply to a random-number request, holding the returned random values as strings and, when
 * requested, the server's public key.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Request.RequestRandom
{
    public class RandomGetResponse : BaseResponse
    {
        /// <summary>
        /// 获取到的随机数（加密表示）
        /// </summary>
        public List<string> Randoms { get; set; }

        /// <summary>
        /// 服务端公钥
        /// </summary>
        public string ServerPublicKey { get; set; }
    }
}
