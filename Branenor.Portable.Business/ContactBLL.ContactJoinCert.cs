/*
 * Builds an account's contact list rows, giving each person contact the number of public key
 * certificates stored for its address.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    public partial class ContactBLL
    {
        /// <summary>
        /// The account's person contacts shown in the list, each with its number of public keys.
        /// </summary>
        public List<ContactModel> GetContactJoinCert(string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                // All certificates are counted per CerEmail in one pass; a null CerEmail is keyed
                // as empty since dictionary keys cannot be null.
                var counts = _repository.GetAll<CertPublicKeyInfo>().GroupBy(c => c.CerEmail).ToDictionary(g => g.Key ?? string.Empty, g => g.Count());
                // Both group types are dropped; an address with no stored key gets 0.
                return GetList(c => c.MailAccount == mailAccount && c.IsDisplay)
                    .Where(c => c.Type != (int)ContactType.Group && c.Type != (int)ContactType.exchangeGroup)
                    .Select(c => new ContactModel(c) { CertNum = counts.TryGetValue(c.MailAddress ?? string.Empty, out var n) ? n : 0 })
                    .ToList();
            }, "ContactBLL_GetContactJoinCert");
        }
    }
}
