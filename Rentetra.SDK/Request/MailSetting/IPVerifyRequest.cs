using System.Collections.Generic;

namespace Rentetra.SDK.Request.MailSetting
{
	/// <summary>
	/// IP验证，检测提交IP与实际访问IP是否一致（通常发现邮件不能发送的问题。希望此接口提交给mAster服务器的IP与实际服务器IP一致。
	/// </summary>
	public class IPVerifyRequest : BaseRequest<IPVerifyResponse>
	{
		/// <summary>
		/// This routes to MailSetting/IPVerify. Neither IP list is checked, so both may go out
		/// null.
		/// </summary>
		public IPVerifyRequest() : base("MailSetting", "IPVerify") { }
		/// <summary>
		/// ipv4地址列表
		/// </summary>
		public List<string> IPV4List { get; set; }
		/// <summary>
		/// ipv6地址列表
		/// </summary>
		public List<string> IPV6List { get; set; }
		/// <summary>
		/// 邮件服务器类型代码，默认AWS
		/// </summary>
		public MailServerType MailType { get; set; }

		public override void Validate()
		{
			base.Validate();
		}
	}

	/// <summary>
	/// Result is true only when the service accepts the IPs that were submitted.
	/// </summary>
	public class IPVerifyResponse : BaseResponse
	{
		/// <summary>
		/// 是否通过验证
		/// </summary>
		public bool Result { get; set; }
	}
}
