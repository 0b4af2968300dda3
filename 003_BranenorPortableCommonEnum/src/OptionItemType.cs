using System;

namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Values skip 3, and TextAccount takes 6 after TextOne. default(OptionItemType) is 0, which
    /// names no member.
    /// </summary>
    public enum OptionItemType
    {
        Text = 1,
        TextDetail = 2,
        TextRadio = 4,
        TextOne = 5,
        TextAccount
    }
}
