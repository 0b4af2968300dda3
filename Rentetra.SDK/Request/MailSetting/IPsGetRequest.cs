/*
 * Calls the MailSetting area's GetIPs action with the mail setting text, its MailSettingType and
 * how the parameters are obtained; IsDetectAgain defaults to true.
 */
namespace Rentetra.SDK.Request.MailSetting
{
    /// <summary>
    /// 校验出口IP
    /// </summary>
    public class IPsGetRequest : BaseRequest<IPsGetResponse>
    {
        public IPsGetRequest() : base("MailSetting", "GetIPs") { }
        /// <summary>
        /// 是否需要重新探测
        /// </summary>
        public bool IsDetectAgain { get; set; } = true;
        public override void Validate()
        {
            base.Validate();
        }
        public string MailSetting { get; set; }

        public MailSettingType MailSettingType { get; set; }

        public MailGetParaType HowGetPara { get; set; }
    }

    /// <summary>
    /// Status starts at -1, outside the documented codes 0 to 3, so a response that never sets it
    /// can be told apart from one that reports no IP data.
    /// </summary>
    public class IPsGetResponse : BaseResponse
    {
        /// <summary>
        /// 状态
        /// 0=无IP数据
        /// 1=网关正确
        /// 2=端口错误
        /// 3=SPF没有配置
        /// </summary>
        public int Status { get; set; } = -1;
    }
}
