/*
 * Encrypts and decrypts whole byte arrays with AES in CFB mode through BouncyCastle's
 * CipherStream, either by pushing data into a write-side stream or by pulling it from a read-side
 * one. GenerateCipher creates a fresh random 256-bit key and IV for each encryption and returns
 * them through out parameters. InitCipher rebuilds the same cipher from a stored key and IV, so
 * the decrypt methods recover data only with the pair returned at encryption. EncryptByRead takes
 * any cipher the caller has already prepared. No state is kept between calls.
 */
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.IO;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Branenor.Portable.PKI
{
    public class CipherStreamProvider
    {
        public static byte[] encryptOnWrite(byte[] dataBytes, out byte[] key, out byte[] iv)
        {
            using (var processedData = new MemoryStream())
            {
                IBufferedCipher inCipher = GenerateCipher(true, out key, out iv);
                var cipherStream = new CipherStream(processedData, null, inCipher);

                cipherStream.Write(dataBytes, 0, dataBytes.Length);
                // Disposing the cipher stream finishes the cipher and writes the bytes still
                // buffered, so it has to come before ToArray; MemoryStream.ToArray still works
                // after the stream is closed.
                cipherStream.Dispose();

                byte[] retData = processedData.ToArray();
                return retData;
            }
        }

        public static byte[] encryptOnRead(byte[] dataBytes, out byte[] key, out byte[] iv)
        {
            var dataInputStream = new MemoryStream(dataBytes, false);
            using (var processedData = new MemoryStream())
            {
                IBufferedCipher inCipher = GenerateCipher(true, out key, out iv);
                var cipherStream = new CipherStream(dataInputStream, inCipher, null);
                int readByte;
                // ReadByte enciphers the input as it is pulled and returns -1 once the final bytes
                // have been delivered.
                while ((readByte = cipherStream.ReadByte()) >= 0)
                {
                    processedData.WriteByte((byte)readByte);
                }

                processedData.Dispose();
                cipherStream.Dispose();

                byte[] retData = processedData.ToArray();
                return retData;
            }
        }


        public static byte[] EncryptByRead(byte[] dataBytes, IBufferedCipher inCipher)
        {
            var dataInputStream = new MemoryStream(dataBytes, false);
            using (var processedData = new MemoryStream())
            {
                // The cipher is used exactly as passed, so it must already be initialised for the
                // intended direction.
                var cipherStream = new CipherStream(dataInputStream, inCipher, null);
                int readByte;
                while ((readByte = cipherStream.ReadByte()) >= 0)
                {
                    processedData.WriteByte((byte)readByte);
                }

                processedData.Dispose();
                cipherStream.Dispose();

                byte[] retData = processedData.ToArray();
                return retData;
            }
        }

        public static byte[] decryptOnRead(byte[] encryptedDataBytes, byte[] key, byte[] iv)
        {
            var dataInputStream = new MemoryStream(encryptedDataBytes, false);
            var decryptedData = new MemoryStream();
            IBufferedCipher outCipher = InitCipher(false, key, iv);

            var cipherStream = new CipherStream(dataInputStream, outCipher, null);
            int readByte;
            while ((readByte = cipherStream.ReadByte()) >= 0)
            {
                decryptedData.WriteByte((byte)readByte);
            }

            cipherStream.Dispose();
            decryptedData.Dispose();

            byte[] retData = decryptedData.ToArray();
            return retData;
        }

        public static byte[] decryptOnWrite(byte[] encryptedDataBytes, byte[] key, byte[] iv)
        {
            var dataInputStream = new MemoryStream(encryptedDataBytes, false);
            var decryptedData = new MemoryStream();
            IBufferedCipher outCipher = InitCipher(false, key, iv);

            // Bytes are pushed in one at a time, and the trailing partial block comes out only
            // when the cipher stream is disposed, which is why disposal precedes ToArray.
            var cipherStream = new CipherStream(decryptedData, null, outCipher);
            int readByte;
            while ((readByte = dataInputStream.ReadByte()) >= 0)
            {
                cipherStream.WriteByte((byte)readByte);
            }

            cipherStream.Dispose();
            dataInputStream.Dispose();

            byte[] retData = decryptedData.ToArray();
            return retData;
        }

        public static IBufferedCipher GenerateCipher(bool forEncryption, out byte[] KEY, out byte[] IV)
        {
            IBlockCipher engine = new AesEngine();
            // GetBlockSize is in bytes, so this is 8 × 16 = 128 bits of feedback per step; CFB
            // needs no padding, so a 100-byte input gives 100 bytes of output.
            int blockSize = 8 * engine.GetBlockSize();
            IBlockCipher cfbBlockCipher = new CfbBlockCipher(engine, blockSize);
            var aesBlockCipher = new BufferedBlockCipher(cfbBlockCipher);

            var rng = new SecureRandom();

            //KEY
            byte[] key = new byte[32];  // 32 bytes = 256 bits
            rng.NextBytes(key);
            KeyParameter keyParams = new KeyParameter(key);
            //IV
            byte[] iv = new byte[aesBlockCipher.GetBlockSize()];
            // 16 bytes = 128 bits
            rng.NextBytes(iv);
            //final
            aesBlockCipher.Init(forEncryption, new ParametersWithIV(keyParams, iv));
            //assign value
            KEY = key;
            IV = iv;
            return aesBlockCipher;
        }


        public static IBufferedCipher InitCipher(bool forEncryption, byte[] KEY, byte[] IV)
        {
            IBlockCipher engine = new AesEngine();
            int blockSize = 8 * engine.GetBlockSize();
            IBlockCipher cfbBlockCipher = new CfbBlockCipher(engine, blockSize);
            IBufferedCipher inCipher = new BufferedBlockCipher(cfbBlockCipher);
            //Init
            byte[] key = KEY;
            byte[] iv = IV;
            KeyParameter keyParams = new KeyParameter(key);
            // AES accepts 16, 24 or 32-byte keys; decryption only reproduces the plaintext with
            // the same key and IV that were used to encrypt.
            inCipher.Init(forEncryption, new ParametersWithIV(keyParams, iv));
            KEY = key;
            IV = iv;
            return inCipher;
        }
    }
}
