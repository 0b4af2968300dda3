/*
 * RSA, valued 1, is the only member, so zero, the default, has no name.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum EncryptionAlgorithm
    {
        RSA = 1
    }
}
