/*
 * Languages start at 1, so zero, the default, is unnamed; ZH_CN and EN are aliases.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum Language
    {
        Chinese=1,
        ZH_CN = Chinese,
        English=2,
        EN = English
    }
}
