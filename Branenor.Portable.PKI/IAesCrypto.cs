/*
 * Encryption and decryption contract with byte-array and string overloads for each direction.
 */
namespace Branenor.Portable.PKI
{
    public interface IAesCrypto
    {
        byte[] Encrypt(byte[] raws);
        string Encrypt(string text);
        string Decrypt(string text);
        byte[] Decrypt(byte[] raws);
    }
}
