/*
 * Two record-handling choices, each with an alias name that shares its value.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum ConstraintType
    {
        Rubbish = 0,
        Delete = 1,
        SoftRecord = Rubbish,
        HandleRecord = Delete
    }
}
