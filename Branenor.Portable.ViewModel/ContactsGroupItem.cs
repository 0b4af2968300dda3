using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// One section of a grouped list: its key and its items.
    /// </summary>
    public class ContactsGroupItem<K, T> : ObservableCollection<T>
    {
        public ContactsGroupItem()
        {
        }

        public ContactsGroupItem(K key, IEnumerable<T> items)
            : base(items)
        {
            Key = key;
        }

        public K Key { get; set; }
    }
}
