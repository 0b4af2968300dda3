/*
 * Helpers for certificate work: make a key pair with a CSR, sign the certificate's subject key ID
 * plus the mail account with the private key from a PFX, make random PFX passwords and map SDK
 * certificate status to the portable type. The signing methods share one flow: read the subject
 * key ID with BouncyCastle, fetch PFX bytes, then build a raw SHA256withRSA signature, a PKCS#7
 * signature or both, encoded as Base64.
 */
using System;
using Xamarin.Forms;
namespace Rentetra.Certificate
{
	using Branenor.Portable.Common.Enum;
	using Branenor.Portable.Dependencies;
	using Branenor.Portable.PKI;
	using Branenor.Portable.ViewModel;
	using Rentetra.Dependencies;
	using Rentetra.Helper;
	using System;
	using System.Text;

	public static class ServerCertUtil
	{
		public static KeyPairGeneraterModel GenerateKeyPairModel(CertAlgType algType = CertAlgType.RSA)
		{
			try
			{
				// ECC selects EncryptionAg.DSA; every other algorithm type keeps RSA.
				var cryptoMode = EncryptionAg.RSA;
				if (algType == CertAlgType.ECC)
				{
					cryptoMode = EncryptionAg.DSA;
				}
				string privateKey = "", publicKey = "", csr = "";
				var b = PKIHelper.GenerateKeyPair(ref privateKey, ref publicKey, ref csr, cryptoMode);
				if (b)
				{
					// A model is returned only when generation succeeded and both the CSR and the
					// private key are non-empty; any other outcome, including an exception, gives
					// null.
					if (string.IsNullOrEmpty(csr) || string.IsNullOrEmpty(privateKey))
					{
						return null;
					}
					return new KeyPairGeneraterModel()
					{
						PrivateKey = privateKey,
						PublickKey = publicKey,
						CSR = csr
					};
				}
			}
			catch (Exception)
			{

			}
			return null;
		}

		/// <summary>
		/// 生成签名字符串
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <param name="v1RsaSignCert"></param>
		/// <returns></returns>
		public static string GenerateSignData(string mailAccount, Branenor.Portable.Model.CertificateInfo v1RsaSignCert)
		{
			var p = new Org.BouncyCastle.X509.X509CertificateParser();
			var id = CertificateUtil.GetSubjectKeyID(p.ReadCertificate(v1RsaSignCert.Raw));

			var subjectName = v1RsaSignCert.SubjectName;
			// The PFX is looked up by the certificate's own CertAccount, and subjectName may be
			// replaced by the lookup before the key is read.
			var pfxBytes = CertificatePCL.GetPfxCertBytes(v1RsaSignCert.CertAccount, v1RsaSignCert.SerialNumber, v1RsaSignCert.SubjectNumber, ref subjectName);

			var key = InstallP12Helper.AnalysisKey(pfxBytes, subjectName);

			// The signed text is the subject key ID followed directly by the mail account, with no
			// separator.
			var signatureBytes = Signer.GenerateSignature(key, id + mailAccount, "SHA256WITHRSA");

			return Convert.ToBase64String(signatureBytes);
		}

		public static bool GenerateSignData(string mailAccount, Branenor.Portable.Model.CertificateInfo v1RsaSignCert, out string signData, out string signDataWithPfx)
		{
			signData = string.Empty;
			signDataWithPfx = string.Empty;
			try
			{
				var p = new Org.BouncyCastle.X509.X509CertificateParser();
				var id = CertificateUtil.GetSubjectKeyID(p.ReadCertificate(v1RsaSignCert.Raw));


				var subjectName = v1RsaSignCert.SubjectName;

				// This overload looks the PFX up by the mailAccount argument.
				var pfxBytes = CertificatePCL.GetPfxCertBytes(mailAccount, v1RsaSignCert.SerialNumber, v1RsaSignCert.SubjectNumber, ref subjectName);

				// The PKCS#7 signature covers the UTF-8 bytes of the same ID-plus-account text
				// that the raw signature signs.
				var pkcs7Bytes = Signer.GeneratePKCS7Signature(pfxBytes, subjectName, System.Text.Encoding.UTF8.GetBytes(id + mailAccount));

				signDataWithPfx = Convert.ToBase64String(pkcs7Bytes);

				var key = InstallP12Helper.AnalysisKey(pfxBytes, subjectName);

				var signatureBytes = Signer.GenerateSignature(key, id + mailAccount, "SHA256WITHRSA");

				signData = Convert.ToBase64String(signatureBytes);
			}
			catch (Exception)
			{
				// Any exception returns false; outputs set before it stay as they are, so
				// signDataWithPfx may be filled while signData is empty.
				return false;
			}
			return true;
		}

		public static string GenerateKMSignData(string mailAccount, Branenor.Portable.Model.CertificateInfo v1RsaSignCert)
		{
			try
			{
				var p = new Org.BouncyCastle.X509.X509CertificateParser();
				var id = CertificateUtil.GetSubjectKeyID(p.ReadCertificate(v1RsaSignCert.Raw));


				var subjectName = v1RsaSignCert.SubjectName;

				var pfxBytes = CertificatePCL.GetPfxCertBytes(mailAccount, v1RsaSignCert.SerialNumber, v1RsaSignCert.SubjectNumber, ref subjectName);

				var pkcs7Bytes = Signer.GeneratePKCS7Signature(pfxBytes, subjectName, System.Text.Encoding.UTF8.GetBytes(id + mailAccount));

				// Returns the Base64 PKCS#7 signature only, or null on any exception.
				return Convert.ToBase64String(pkcs7Bytes);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		///原始API 生成16位密码 增加参数length=>如果为0，那么返回全长
		///Certificate.GeneratePfxPassword
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string GeneratePfxPassword(int length = 16)
		{
			// The hash of a new GUID is the random source. Length 0 returns the whole hash; any
			// other value returns its first 16 characters, or all of it when it is 16 characters
			// or fewer.
			var hash = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
			if (length == 0)
			{
				return hash;
			}
			if (hash.Length <= 16)
			{
				return hash;
			}
			return hash.Substring(0, 16);
		}

		/// <summary>
		/// SDK CertStatus to Portable CertStatusType
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static CertStatusType GetStatusType(Rentetra.SDK.Enum.CertStatus status)
		{
			// V2RSA, V2ECC and 正常 map to the portable values of the same name.
			if (status == SDK.Enum.CertStatus.V2RSA)
			{
				return CertStatusType.V2RSA;
			}
			if (status == SDK.Enum.CertStatus.V2ECC)
			{
				return CertStatusType.V2ECC;
			}
			if (status == SDK.Enum.CertStatus.正常)
			{
				return CertStatusType.正常;
			}
			// Any other status maps to None.
			return CertStatusType.None;
		}

		public static string GeneratePrivateKMSignData(string mailAccount, Branenor.Portable.Model.CertificateInfo v1RsaSignCert, string signData, out string errMsg)
		{
			errMsg = "";
			try
			{
				var p = new Org.BouncyCastle.X509.X509CertificateParser();

				var subjectName = v1RsaSignCert.SubjectName;

				var pfxBytes = CertificatePCL.GetPfxCertBytes(mailAccount, v1RsaSignCert.SerialNumber, v1RsaSignCert.SubjectNumber, ref subjectName);

				// Unlike the other signers, this signs the caller's signData string as given,
				// without the subject key ID.
				var pkcs7Bytes = Signer.GeneratePKCS7Signature(pfxBytes, subjectName, System.Text.Encoding.UTF8.GetBytes(signData));

				return Convert.ToBase64String(pkcs7Bytes);
			}
			catch (Exception ex)
			{
				// The full exception text goes to errMsg and null is returned; on success errMsg
				// stays empty.
				errMsg = ex.ToString();
				return null;
			}
		}
	}
}
