using System;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// The app's plain list; a renderer on the phone drew it.
    /// </summary>
    public class CommonListView : ListView
    {
        public CommonListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }

    /// <summary>
    /// The certificate list of CertificateChoose.
    /// </summary>
    public class CertificateListView : ListView
    {
        public CertificateListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }

    /// <summary>
    /// List with a long press that opens multi-select; the press reports the row's position.
    /// </summary>
    public class MyAttachmentsListView : ListView
    {
        public event Action<int> LongPressMultiSelect;

        /// <summary>False keeps the list from starting a refresh by itself.</summary>
        public bool RefreshAllowed { get; set; } = true;

        public void OnLongPress(int position)
        {
            LongPressMultiSelect?.Invoke(position);
        }
    }

    /// <summary>
    /// The mail list. Rows that come into view are reported to the page: it loads more mail near
    /// the end and resolves (decrypts, verifies) the rows shown.
    /// </summary>
    public class MyListView : ListView
    {
        private readonly Action<int> _loadMore;
        private readonly Action<int, int, bool> _beginResolve;
        private readonly Action _noticeCancel;
        private readonly Action<bool> _upOrDown;
        private int _firstVisibleIndex = -1;
        private int _lastVisibleIndex = -1;

        public event Action<int> LongPressMultiSelect;

        public MyListView(Action<int> loadMore, Action<int, int, bool> beginResolve, Action noticeCancel, Action<bool> upOrDown)
            : base(ListViewCachingStrategy.RecycleElement)
        {
            _loadMore = loadMore;
            _beginResolve = beginResolve;
            _noticeCancel = noticeCancel;
            _upOrDown = upOrDown;
            ItemAppearing += (s, e) => RowShown(e.ItemIndex);
            // Rows swapped (a tab's filtered list) or cleared (a new search, another folder) are counted from their start again.
            PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == nameof(ItemsSource) && ItemsSource is INotifyCollectionChanged rows)
                    rows.CollectionChanged -= RowsChanged;
            };
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != nameof(ItemsSource))
                    return;
                _firstVisibleIndex = _lastVisibleIndex = -1;
                if (ItemsSource is INotifyCollectionChanged rows)
                    rows.CollectionChanged += RowsChanged;
            };
        }

        private void RowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                _firstVisibleIndex = _lastVisibleIndex = -1;
        }

        private void RowShown(int index)
        {
            if (_firstVisibleIndex < 0 || index < _firstVisibleIndex)
                _firstVisibleIndex = index;
            if (index <= _lastVisibleIndex)
                return;
            _lastVisibleIndex = index;
            _noticeCancel?.Invoke();
            _upOrDown?.Invoke(false);
            _loadMore?.Invoke(index);
            _beginResolve?.Invoke(_firstVisibleIndex, index, false);
        }

        public void OnLongPress(int position)
        {
            LongPressMultiSelect?.Invoke(position);
        }
    }
}
