/*
 * Names digest algorithms by number: 0 to 11 run in order, MD4 stands apart at 301, and SHA256
 * equals Sha256 (8).
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum DigestAlgorithmType
    {
        None = 0,
        MD5 = 1,
        Sha1 = 2,
        RipeMD160 = 3,
        DoubleSha = 4,
        MD2 = 5,
        Tiger192 = 6,
        Haval5160 = 7,
        Sha256 = 8,
        Sha384 = 9,
        Sha512 = 10,
        Sha224 = 11,
        MD4 = 301,
        SHA256 = Sha256
    }
}
