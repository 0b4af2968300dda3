/*
 * Tells incoming (0) from outgoing (1); the default value is In.
 */
using System;

namespace Branenor.Portable.Common.Enum
{
    public enum RedEnvelopeType
    {
        In = 0,
        Out = 1
    }
}
