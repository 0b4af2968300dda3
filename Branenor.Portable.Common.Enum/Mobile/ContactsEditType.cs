/*
 * Names the contact page's mode, from new (0) to delete (3).
 */
using System;


namespace Branenor.Portable.Common.Enum.Mobile
{
    public enum ContactsEditType
    {
        NewsContacts = 0,
        EditContacts = 1,
        ContactsDetails = 2,
        DeleteContacts = 3
    }
}
