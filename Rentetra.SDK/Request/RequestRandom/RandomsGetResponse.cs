/*
 * Reply to RandomsGetRequest, which is exempt from the random check, holding its result and an
 * optional server public key.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.RequestRandom
{
    public class RandomsGetResponse : BaseResponse
    {
        /// <summary>
        /// 获取申请随机数的client响应数据
        /// </summary>
        public RandomsGetResult Result { get; set; }

        /// <summary>
        /// 获取公钥时返回的服务端公钥。
        /// </summary>
        public string ServerPublicKey { get; set; }
    }
}
