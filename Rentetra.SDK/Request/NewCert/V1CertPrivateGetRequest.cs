using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.NewCert;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.NewCert
{
	/// <summary>
	/// 预生成证书
	/// </summary>
	public class V1CertPrivateGetRequest : BaseRequest<V1CertPrivateGetResponse>
	{
		/// <summary>
		/// This routes to Cert/GetPrivateV1Cert. Unlike V1CertGetRequest, it has no algorithm or
		/// csr field and takes its certificate requests from needCerts instead.
		/// </summary>
		public V1CertPrivateGetRequest() : base("Cert", "GetPrivateV1Cert") { }

		/// <summary>
		/// 授权号
		/// </summary>
		public string licenseId { get; set; }

		/// <summary>
		/// 请求发送的Email
		/// </summary>
		public string sign { get; set; }
		/// <summary>
		/// MeSign或者签章SN码
		/// </summary>
		public string signsn { get; set; }
		/// <summary>
		/// 请求发送的Email
		/// </summary>
		public string mergeSign { get; set; }
		/// <summary>
		/// Me-Sign密码或短信验证码
		/// </summary>
		public string password { get; set; }
		/// <summary>
		/// PFX证书的密码
		/// </summary>
		public string pfxPassword { get; set; }
		/// <summary>
		/// 证书请求信息
		/// </summary>
		public List<NeedCertModel> needCerts { get; set; }
		/// <summary>
		/// Nothing is checked here, so a null or empty needCerts is passed on to the service as it
		/// is.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
		}
	}

	/// <summary>
	/// The members match V1CertGetResponse, so any code that reads one response can read the other.
	/// </summary>
	public class V1CertPrivateGetResponse : BaseResponse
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
