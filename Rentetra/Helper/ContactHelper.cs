/*
 * Loads a mail account's contacts from ContactBLL, groups them under letter keys and adds fixed
 * groups at the top for the account's own entry, its contact groups and its Exchange groups. It
 * also searches that list by text. The grouped list and the new-group list are cached in fields: a
 * search fills the cache on first use, and SetContactsCollection clears the contacts cache so it
 * is reloaded later. Any exception in a public method is caught, and the method returns an empty
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.ViewModel;

namespace Rentetra.Helper
{
    public class ContactHelper
    {
        private readonly string _mailAccount;
        /// <summary>
        /// Fetched from the factory once per helper and used by every load method below.
        /// </summary>
        private readonly ContactBLL _contactBll = BusinessFactory.GetInstance<ContactBLL>();

        public ContactHelper(string mailAccount)
        {
            // An empty string is rejected with the same ArgumentNullException as null, so every
            // BLL query gets a non-empty account.
            if (string.IsNullOrEmpty(mailAccount))
            {
                throw new ArgumentNullException("mailAccount");
            }

            this._mailAccount = mailAccount;
        }

        /// <summary>
        /// Dropping the cache forces the next search to reload from ContactBLL.
        /// </summary>
        public void SetContactsCollection()
        {
            _contactsCollection = null;
        }

        public ObservableCollection<ContactsGroupItem<string, ContactModel>> GetContactsSearchData(string searchText)
        {
            try
            {
                if (_contactsCollection == null)
                {
                    // Loads with isAll true, so the search also covers the "me" entry, contact
                    // groups and Exchange groups. If that load fails, the field stays null, the
                    // loop below throws, and the catch returns an empty result.
                    GetContactsData(true);
                }

                // Each field is upper-cased the same way, so the match ignores case. For example,
                // "ann" matches a nickname "Joanna". A null searchText throws here and produces an
                // empty result.
                var searchTextUpper = searchText.ToUpperInvariant();
                IEnumerable<ContactModel> enumerableContactModels = null;
                ContactsGroupItem<string, ContactModel> matchedGroup = null;

                var matchedGroups = new ObservableCollection<ContactsGroupItem<string, ContactModel>>();
                foreach (var groupItem in _contactsCollection)
                {
                    enumerableContactModels =
                        groupItem.Where(
                            a =>
                                (a.NickName != null && a.NickName.ToUpperInvariant().Contains(searchTextUpper)) ||
                                (a.NamePinYin != null && a.NamePinYin.ToUpperInvariant().Contains(searchTextUpper)) ||
                                (a.NameInitials != null && a.NameInitials.ToUpperInvariant().Contains(searchTextUpper)) ||
                                (a.MailAddress.ToUpperInvariant().Contains(searchTextUpper)));

                    // Groups with no matching contact are left out, so the result keeps only the
                    // non-empty groups, still in their original order.
                    if (enumerableContactModels.Count() <= 0)
                    {
                        continue;
                    }

                    matchedGroup = new ContactsGroupItem<string, ContactModel>(groupItem.Key, enumerableContactModels);
                    matchedGroups.Add(matchedGroup);
                }
                return matchedGroups;
            }
            catch (Exception ex)
            {

            }
            return new ObservableCollection<ContactsGroupItem<string, ContactModel>>();
        }

        public ObservableCollection<ContactsGroupItem<string, ContactModel>> GetContactsData(bool isAll)
        {
            try
            {
                var contactGroupList = new List<ContactGroup>();
                var exchangeGroupList = new List<ContactInfo>();
                var contactModels = _contactBll.GetContactJoinCert(_mailAccount);
                // When isAll is false, both group lists stay empty, so only the "me" group and the
                // letter groups are built.
                if (isAll)
                {
                    contactGroupList = _contactBll.GetContactJoinGroup(_mailAccount);
                    exchangeGroupList = _contactBll.GetDisplayExchangeGroup(_mailAccount, false);
                }

                // The account's own contact is found by exact, case-sensitive address equality. It
                // is removed so it shows only in the "me" group and not under a letter.
                ContactModel userContactModel = contactModels.FirstOrDefault(t => t.MailAddress == _mailAccount);
                if (userContactModel != null)
                {
                    contactModels.Remove(userContactModel);
                }

                foreach (ContactModel contactModel in contactModels)
                {
                    var firstNameWord = string.Empty;
                    // A contact without a nickname gets an empty FirstNameWord. A nickname "bob"
                    // gives "B".
                    if (!string.IsNullOrEmpty(contactModel.NickName))
                    {
                        firstNameWord = contactModel.NickName.Substring(0, 1).ToUpperInvariant();
                    }

                    contactModel.FirstNameWord = firstNameWord;
                    contactModel.Information = contactModel.MailAddress;
                }

                // Groups are keyed by NameFirstLetter, not by the FirstNameWord set above. Groups
                // are sorted by key and the contacts in each group by NickName. The result
                // replaces the cache, and the cache is returned to the caller as the same
                // instance.
                _contactsCollection = new ObservableCollection<ContactsGroupItem<string, ContactModel>>(
                    contactModels
                        .GroupBy(contactModel => contactModel.NameFirstLetter)
                        .Select(
                            contactsNameGroup =>
                                new ContactsGroupItem<string, ContactModel>(contactsNameGroup.Key,
                                    contactsNameGroup.OrderBy(t => t.NickName).ToList()))
                        .OrderBy(contactsGroupItem => contactsGroupItem.Key));

                // Tracks where the next fixed group is inserted, so the fixed groups keep the
                // order me, my groups, Exchange ahead of the letter groups. With all three present
                // they take positions 0, 1 and 2. With no own contact, the contact groups take
                // position 0.
                var index = 0;
                if (userContactModel != null)
                {
                    var g = new ContactsGroupItem<string, ContactModel>();
                    userContactModel.Information = userContactModel.MailAddress;
                    g.Key = AppResource.我;
                    // A fixed word stands in for the initial, because the own entry is not listed
                    // under a letter.
                    userContactModel.FirstNameWord = "Me";
                    g.Add(userContactModel);

                    _contactsCollection.Insert(index, g);
                    index++;
                }

                if (contactGroupList.Count > 0 || exchangeGroupList.Count > 0)
                {
                    List<ContactModel> contactGroupListVm = ViewModelHelper.ToViewModels(contactGroupList);
                    List<ContactModel> exchangeGroupListVm = ViewModelHelper.ToViewModels(exchangeGroupList);
                    // The null-conditional check is false for a null list as well as an empty one,
                    // so no empty group header is inserted.
                    if (contactGroupListVm?.Count > 0)
                    {
                        var g = new ContactsGroupItem<string, ContactModel>();
                        g.Key = AppResource.我的群;
                        foreach (ContactModel contactModel in contactGroupListVm)
                        {
                            g.Add(contactModel);
                        }

                        _contactsCollection.Insert(index, g);
                        index++;
                    }

                    if (exchangeGroupListVm?.Count > 0)
                    {
                        var g = new ContactsGroupItem<string, ContactModel>();
                        g.Key = AppResource.Exchange组;
                        foreach (ContactModel contactModel in exchangeGroupListVm)
                        {
                            g.Add(contactModel);
                        }

                        _contactsCollection.Insert(index, g);
                    }
                }
                return _contactsCollection;
            }
            catch (Exception ex)
            {

            }
            return new ObservableCollection<ContactsGroupItem<string, ContactModel>>();
        }

        public ObservableCollection<ContactModel> GetNewGroupData()
        {
            try
            {
                // Only GetNewGroupData refreshes it, and GetNewGroupSearch loads it once if still
                // null.
                _observableCollectionGrop =
                    new ObservableCollection<ContactModel>(ViewModelHelper.ToViewModels(_contactBll.GetAllNewContactGroup(_mailAccount)));
                // Returns the cached instance itself, so GetNewGroupSearch later filters whatever
                // this load produced.
                return _observableCollectionGrop;
            }
            catch (Exception ex)
            {

            }
            return new ObservableCollection<ContactModel>();
        }

        public ObservableCollection<ContactModel> GetNewGroupSearch(string searchText)
        {
            try
            {
                if (_observableCollectionGrop == null)
                {
                    // Loads only when nothing is cached yet. A list that is already cached is not
                    // refreshed here.
                    GetNewGroupData();
                }

                var searchTextUpper = searchText.ToUpperInvariant();

                // Uses the same four-field, case-insensitive match as the contact search and
                // returns a new flat collection, leaving the cache unchanged.
                return new ObservableCollection<ContactModel>(_observableCollectionGrop.Where(a =>
                    (a.NickName != null && a.NickName.ToUpperInvariant().Contains(searchTextUpper)) ||
                    (a.NamePinYin != null && a.NamePinYin.ToUpperInvariant().Contains(searchTextUpper)) ||
                    (a.NameInitials != null && a.NameInitials.ToUpperInvariant().Contains(searchTextUpper)) ||
                    (a.MailAddress.ToUpperInvariant().Contains(searchTextUpper))).ToList());
            }
            catch (Exception ex)
            {

            }
            return new ObservableCollection<ContactModel>();
        }


        /// <summary>
        /// Each helper keeps the contacts of its own mail account until SetContactsCollection
        /// clears them.
        /// </summary>
        private ObservableCollection<ContactsGroupItem<string, ContactModel>> _contactsCollection;
        /// <summary>
        /// Cache of the account's new-group entries. No method here sets it back to null, unlike
        /// the contacts cache.
        /// </summary>
        private ObservableCollection<ContactModel> _observableCollectionGrop;
    }
}
