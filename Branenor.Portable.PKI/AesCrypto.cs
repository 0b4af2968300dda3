/*
 * Wraps the platform's AES implementation, resolved on every call through Xamarin.Forms
 * DependencyService as IAesCrypto, with string and byte-array overloads for encrypting and
 * decrypting. CryptoContext holds three static byte arrays.
 */
using System;
using Xamarin.Forms;
namespace Branenor.Portable.PKI
{

    public class AesCrypto
    {
      

        public string Encrypt(string text)
        {
            string rs = "";
            try
            {
                rs =  DependencyService.Get<IAesCrypto>().Encrypt(text);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rs;
        }
        public byte[] Encrypt(byte[] raw)
        {
            try
            {
                return DependencyService.Get<IAesCrypto>().Encrypt(raw);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Decrypt(string text)
        {
            var result = "";
            try
            {
                result=  DependencyService.Get<IAesCrypto>().Decrypt(text);

            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Unlike the other three methods, this one swallows any exception and returns null, so
        /// callers must treat null as a failed decryption.
        /// </summary>
        public byte[] Decrypt(byte[] raw)
        {
            try
            {
                return DependencyService.Get<IAesCrypto>().Decrypt(raw);
            }
            catch (Exception)
            {
            }
            return null;
        }


    }


    /// <summary>
    /// IV, Key and P12 are static, so every user within the process shares one value of each.
    /// </summary>
    public class CryptoContext
    {
        public static byte[] IV { get; set; }
        public static byte[] Key { get; set; }

        public static byte[] P12 { get; set; }
    }
    
}
