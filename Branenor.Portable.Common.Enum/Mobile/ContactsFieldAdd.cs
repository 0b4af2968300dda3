/*
 * Names an optional contact field to add, 1 to 8; None and Normal (0) mean no field.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mobile
{
    public enum ContactsFieldAdd
    {
        None = 0,
        EmailAddress = 1,
        PhoneNumber = 2,
        Company = 3,
        Department = 4,
        Job = 5,
        Remarks = 6,
        NickName = 7,
        Enable = 8,
        Normal = None,
        Email = EmailAddress,
        MailAddress = EmailAddress,
        Phone = PhoneNumber
    }
}
