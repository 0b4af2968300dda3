using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.NewCert
{
	/// <summary>
	/// 预生成证书
	/// </summary>
	public class V1CertGetRequest : BaseRequest<V1CertGetResponse>
	{
		/// <summary>
		/// This routes to Cert/GetV1Cert. Validate checks none of the fields below, so the service
		/// must reject missing values such as csr or password.
		/// </summary>
		public V1CertGetRequest() : base("Cert", "GetV1Cert") { }
		/// <summary>
		/// 请求发送的Email
		/// </summary>
		public string sign { get; set; }
		/// <summary>
		/// 请求发送的Email
		/// </summary>
		public string mergeSign { get; set; }
		/// <summary>
		/// MeSign或者签章SN码
		/// </summary>
		public string signsn { get; set; }
		/// <summary>
		/// Me-Sign密码或短信验证码
		/// </summary>
		public string password { get; set; }
		/// <summary>
		/// PFX证书的密码
		/// </summary>
		public string pfxPassword { get; set; }

		/// <summary>
		/// 证书类型是RSA2048、SM2
		/// </summary>
		public string algorithm { get; set; }

		/// <summary>
		/// 证书请求,算法为HASH256
		/// </summary>
		public string csr { get; set; }

		/// <summary>
		/// Validate only runs the base checks, so every field, including the secrets, may go out
		/// null.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
		}
	}

	/// <summary>
	/// Status and StatusType share one enum type. Certs holds the returned certificates, and
	/// ErrorNum counts failed attempts.
	/// </summary>
	public class V1CertGetResponse : BaseResponse
	{
		/// <summary>
		/// 证书获取的状态
		/// </summary>
		public CertSignStatusEnum Status { get; set; }
		/// <summary>
		/// 证书，如果获取成功，将会返回成功的证书
		/// </summary>
		public IList<CertPFXModel> Certs { get; set; }
		/// <summary>
		/// 返回错误信息
		/// </summary>
		public CertSignStatusEnum StatusType { get; set; }
		/// <summary>
		///错误次数
		/// </summary>
		public int ErrorNum { get; set; }
		/// <summary>
		/// 服务端签名Cert
		/// </summary>
		public string dbSignCert { get; set; }
		/// <summary>
		/// 服务端Cert
		/// </summary>
		public string dbCerts { get; set; }
	}
}
