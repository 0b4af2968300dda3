using System;

namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Unknow is 0, so default(QRCodeType) reads as Unknow. Values run from 0 to 8 with no gaps.
    /// </summary>
    public enum QRCodeType
    {
        Unknow = 0,
        ContactMultiSelect = 1,
        PaySuccess = 2,
        SubmitSuccess = 3,
        Option = 4,
        IdentityDetailPageV2 = 5,
        IdentityDetailPageV3 = 6,
        IdentityDetailPageV4 = 7,
        AddContact = 8,
        // The scanner's names: the contact multi-select page passes AddContact, ContactEdit passes
        // Unknown_Type and takes the scanned card back; Option opens links.
        AddedContactMulti = AddContact,
        Unknown_Type = Unknow,
        Contact = Unknow,
        OpenUrl = Option,
        v2 = IdentityDetailPageV2,
        v3 = IdentityDetailPageV3,
        v4 = IdentityDetailPageV4,
        v00 = 9,
        v1 = 10,
    }
}
