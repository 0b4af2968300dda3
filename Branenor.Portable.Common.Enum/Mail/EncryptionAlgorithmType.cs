/*
 * Names symmetric ciphers 0 to 14 with no None member, so a default value reads as Aes128.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum EncryptionAlgorithmType
    {
        Aes128 = 0,
        Aes192 = 1,
        Aes256 = 2,
        Camellia128 = 3,
        Camellia192 = 4,
        Camellia256 = 5,
        Cast5 = 6,
        Des = 7,
        TripleDes = 8,
        Idea = 9,
        Blowfish = 10,
        Twofish = 11,
        RC240 = 12,
        RC264 = 13,
        RC2128 = 14,
        /// <summary>
        /// Rc2128Cbc equals RC2128 (14).
        /// </summary>
        Rc2128Cbc = RC2128,
        AES256 = Aes256
    }
}
