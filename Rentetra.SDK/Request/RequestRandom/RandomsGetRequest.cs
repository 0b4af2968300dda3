namespace Rentetra.SDK.Request.RequestRandom
{
    /// <summary>
    /// 申请随机数Request
    /// </summary>
    public class RandomsGetRequest : BaseRequest<RandomsGetResponse>
    {
        /// <summary>
        /// Service path is "RequestRandom/GetRandoms". Base.Validate skips the Random check for
        /// this type.
        /// </summary>
        public RandomsGetRequest() : base("RequestRandom", "GetRandoms")
        {
        }

        /// <summary>
        /// 是否获取公钥：true - 获取，false - 不获取
        /// </summary>
        public bool IsGetPublicKey { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            // No field is checked here.
            base.Validate();
        }
    }
}
