/*
 * Picks a connection's TLS mode, 1 to 3; None is 1, so zero is unnamed, and spelling variants
 * alias each.
 */
using System;

namespace Branenor.Portable.Common.Enum
{
    public enum SSLTypeEnum
    {
        None = 1,
        SSLTls = 2,
        StartTls = 3,
        EMPTY = None,
        SSL = SSLTls,
        SslOrTLS = SSLTls,
        SSLTLS = SSLTls,
        TSL = StartTls,
        StartTLS = StartTls,
        StarTTLS = StartTls,
        STARTTLS = StartTls
    }
}
