/*
 * Declares AES encryption and decryption over both byte arrays and strings, each call taking an
 * explicit key and IV.
 */
namespace Rentetra.Dependencies
{
	public interface ICrypto
	{

		byte[] AESEncrypt(byte[] raws, byte[] key, byte[] iv);

		string AESEncrypt(string text, byte[] key, byte[] iv);

		string AESDecrypt(string text, byte[] key, byte[] iv);

		byte[] AESDecrypt(byte[] raws, byte[] key, byte[] iv);
	}
}
