/*
 * Hands key-pair and CSR creation to the platform IKeyPairGenerater, passing all three strings by
 * reference so the platform can fill them in.
 */
using Rentetra.Dependencies;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public static class KeyPairGenerater
	{
		/// <summary>
		/// 生成RSA公私钥对
		/// </summary>
		/// <param name="PrivateKey">私钥</param>
		/// <param name="PublicKey">公钥</param>
		/// <param name="csr">签发申请文件。CSR是PKCS#10认证申请的一种格式，而PKCS10是公钥认证标准。
		/// 客户端提交这个文件，认证中心收到后，进行签发，完成认证。
		/// 重要性：产生了CSR之后，CA认证只需通过接受CSR文件，经过CA的签发就可以生成
		/// </param>
		/// <returns></returns>
		public static bool GenerateKeyPair( ref string privateKey, ref string publicKey, ref string csr )
		{
			// The bool comes straight from the platform. When it is false, the ref strings hold
			// whatever the platform left in them, so check the result before using them.
			return DependencyService.Get<IKeyPairGenerater>().GenerateKeyPair(ref privateKey, ref publicKey, ref csr);
		}
	}
}
