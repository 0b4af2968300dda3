/*
 * Reply to the trust-root synchronisation, holding its result entity.
 */
namespace Rentetra.SDK.Request
{
    public class TrustRootSynDataResponse : BaseResponse
    {
        /// <summary>
        /// 接口返回业务数据实体对象
        /// </summary>
        public Rentetra.SDK.Model.Result.TrustRootSynDataResult result { get; set; }
    }
}
