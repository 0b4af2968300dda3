namespace Rentetra.SDK.Request.RequestRandom
{
    /// <summary>
    /// 获取随机数Request
    /// </summary>
    public class RandomGetRequest : BaseRequest<RandomGetResponse>
    {
        /// <summary>
        /// Service path is "RequestRandom/GetRandom". It is also exempt from the Random check.
        /// </summary>
        public RandomGetRequest() : base("RequestRandom", "GetRandom")
        {
        }

        /// <summary>
        /// 申请到的随机数请求ID
        /// </summary>
        public string RequestID { get; set; }

        /// <summary>
        /// 随机数个数
        /// </summary>
        public int Sum { get; set; } = 10;

        /// <summary>
        /// 是否获取公钥：true - 获取，false - 不获取
        /// </summary>
        public bool IsGetPublicKey { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            // RequestID is the ID returned by an earlier random-number request; Sum defaults to
            // 10.
            base.Validate();
            Validator.Required(nameof(RequestID), RequestID);
        }
    }
}
