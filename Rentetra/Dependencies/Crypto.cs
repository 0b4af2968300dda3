/*
 * A singleton that derives an AES key and IV once from the device ID and hands them to the
 * platform ICrypto implementation, which encrypts and decrypts strings and byte arrays.
 */
using Xamarin.Forms;
using Branenor.Portable.Crypto;
using Rentetra.Certificate;
using Branenor.Portable.PKI;

namespace Rentetra.Dependencies
{
	public class Crypto
	{
		/// <summary>
		/// Creating this static instance runs the private constructor once, and that constructor
		/// fills the static Key and IV that every method passes to the platform.
		/// </summary>
		private static readonly Crypto Instance = new Crypto();

		public static Crypto GetInstance()
		{
			return Instance;
		}

		private static byte[] Key { get; set; }
		private static byte[] IV { get; set; }

		/// <summary>
		/// 初始化静态（广义）密钥
		/// </summary>
		private Crypto()
		{
			var generator = new PasswordGenerator(DeviceInfo.GetDeviceId());
			IV = generator.GlobalIV;
			Key = generator.GlobalKey;
		}

		/// <summary>
		/// 使用静态（广义）密钥进行AES加密
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public string AesEncrypt(string text)
		{
			// When the platform call throws, both string methods and byte decryption return their
			// input unchanged, while byte encryption rethrows the exception to the caller.
			try
			{
				return DependencyService.Get<ICrypto>().AESEncrypt(text, Key, IV);
			}
			catch
			{
				return text;
			}
		}

		public string AesDecrypt(string text)
		{
			try
			{
				return DependencyService.Get<ICrypto>().AESDecrypt(text, Key, IV);
			}
			catch
			{
				return text;
			}
		}

		/// <summary>
		/// 使用静态（广义）密钥进行AES加密
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public byte[] AesEncrypt(byte[] bytes)
		{
			try
			{
				return DependencyService.Get<ICrypto>().AESEncrypt(bytes, Key, IV);
			}
			catch
			{
				throw;
			}
		}

		public byte[] AesDecrypt(byte[] cipherBytes)
		{
			try
			{
				return DependencyService.Get<ICrypto>().AESDecrypt(cipherBytes, Key, IV);
			}
			catch
			{
				return cipherBytes;
			}
		}
	}
}
