/*
 * Names which certificate of a mail's sender, recipient, time-stamp or VP part is meant, numbered
 * 0 to 7.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailCertificateType
    {
        None= 0, 
        SenderSignCert = 1,
        SenderEncryptCert = 2,
        SignCert = 3,
        CurrentRecipientEncryptCert = 4,
        RecipientEncryptCert = 5,
        TsaCertificate = 6,
        VpCertificate = 7,
        // The mail detail page's names.
        SenderSignCertificate = SenderSignCert,
        SignCertificate = SignCert,
        SenderEncryptCertificate = SenderEncryptCert,
        /// <summary>
        /// EncryptCertificate equals CurrentRecipientEncryptCert (4), not RecipientEncryptCert (5)
        /// or SenderEncryptCert (2).
        /// </summary>
        EncryptCertificate = CurrentRecipientEncryptCert,
        SenderVpCertificate = VpCertificate

    }
}
