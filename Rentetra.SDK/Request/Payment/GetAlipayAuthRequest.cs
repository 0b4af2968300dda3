/*
 * Asks the Payment area's GetAlipayAuthInfo action for the Alipay authorization of the person
 * given in requestEmail. The response returns an integer Status and an AuthInfo string.
 */
namespace Rentetra.SDK.Request.Payment

{
    // 获取支付宝授权信息
    public class GetAlipayAuthRequest : BaseRequest<GetAlipayAuthResponse>
    {
        public GetAlipayAuthRequest() : base("Payment", "GetAlipayAuthInfo") { }

        /// <summary>
        /// 授权人
        /// </summary>
        public string requestEmail { get; set; }

        public override void Validate()    
        {
            base.Validate();
        }
    }
    public class GetAlipayAuthResponse : BaseResponse
    {
        /// <summary>
        /// 授权状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 授权信息
        /// </summary>
        public string AuthInfo { get; set; }
    }
}
