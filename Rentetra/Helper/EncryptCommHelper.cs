using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;

namespace Rentetra.Helper
{
    /// <summary>
    /// Encrypted communication with a contact: which address a contact's certificate stands under.
    /// </summary>
    public static class EncryptCommHelper
    {
        /// <summary>
        /// The address of a verified contact certificate as the contact stands in the given account
        /// (the newest contact row of that address), else the certificate's address in lower case.
        /// </summary>
        public static string GetNewestContactAddress(string certAccount, string mailAccount, CertAlgType algType)
        {
            string address = (certAccount ?? string.Empty).ToLowerInvariant();
            ContactInfo contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(mailAccount, address);
            return contact != null && !string.IsNullOrEmpty(contact.MailAddress) ? contact.MailAddress : address;
        }
    }
}
