/*
 * Footer action with get as 0 and save as 1, each with a Chinese alias.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum FooterActionEnum
    {
        get = 0,
        save = 1,
        获取 = get,
        设置 = save
    }
}
