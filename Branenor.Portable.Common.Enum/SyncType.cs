/*
 * Names what is synced, 0 to 2, each with one alias.
 */
using System;

namespace Branenor.Portable.Common.Enum
{
    public enum SyncType
    {
        None = 0,
        MsgNotice =1,
        Notice = MsgNotice,
        Signature = 2,
        已读标记 = Signature
    }

}
