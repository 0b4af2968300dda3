using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.NewCert
{
	/// <summary>
	/// This routes to Cert/GetV1SignRSA and asks for a single certificate from csr rather than a
	/// list of them.
	/// </summary>
	public class V1SignRSAGetRequest : BaseRequest<V1SignRSAGetResponse>
	{
		public V1SignRSAGetRequest() : base("Cert", "GetV1SignRSA") { }
		/// <summary>
		/// 请求发送类型
		/// </summary>
		public string mode { get; set; }
		/// <summary>
		/// 签署人随机数，用来生成签章
		/// </summary>
		public string v_random { get; set; }
		/// <summary>
		/// 请求证书的用户名
		/// </summary>
		public string nickname { get; set; }
		/// <summary>
		/// 消息ID
		/// </summary>
		public string messageId { get; set; }
		/// <summary>
		/// 验证CODE，暂时无效
		/// </summary>
		public string authCode { get; set; }
		/// <summary>
		/// 证书请求,算法为HASH256
		/// </summary>
		public string csr { get; set; }
		/// <summary>
		/// Only the base checks run here. Fields such as mode, v_random and messageId are not
		/// checked.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
		}
	}

	/// <summary>
	/// Unlike the V1 cert responses, this one returns a single Cert and no error count.
	/// </summary>
	public class V1SignRSAGetResponse : BaseResponse
	{
		/// <summary>
		/// 证书获取的状态
		/// </summary>
		public CertSignStatusEnum Status { get; set; }
		/// <summary>
		/// 证书
		/// </summary>
		public CertPFXModel Cert { get; set; }
		/// <summary>
		/// 服务端签名Cert
		/// </summary>
		public string dbSignCert { get; set; }
	}
}
