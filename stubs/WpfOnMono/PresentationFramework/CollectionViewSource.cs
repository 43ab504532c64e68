// Stand-in for WPF's CollectionViewSource.GetDefaultView under Mono (test runs only): the default view of a collection
// is a collection view that lists the collection's items (no sorting, grouping or filtering), as callers such as a
// table's printout read the rows of the grid's source through it.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Data
{
    public partial class CollectionViewSource
    {
        public static ICollectionView GetDefaultView(object source)
        {
            // Each call wraps the source in a new view, where WPF returns the same default view
            // for the same collection.
            return source is IEnumerable items ? new SourceView(items) : null;
        }

        private sealed class SourceView : CollectionView, ICollectionView, IEnumerable
        {
            private readonly IEnumerable items;

            public SourceView(IEnumerable items) { this.items = items; }

            IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
            IEnumerable ICollectionView.SourceCollection { get { return items; } }
            bool ICollectionView.IsEmpty { get { return !items.GetEnumerator().MoveNext(); } }
            bool ICollectionView.Contains(object item) { foreach (var a in items) if (Equals(a, item)) return true; return false; }
            CultureInfo ICollectionView.Culture { get; set; }
            /// <summary>
            /// A filter set here is kept but never applied, and enumeration still lists every item.
            /// </summary>
            Predicate<object> ICollectionView.Filter { get; set; }
            bool ICollectionView.CanFilter { get { return false; } }
            SortDescriptionCollection ICollectionView.SortDescriptions { get { return null; } }
            bool ICollectionView.CanSort { get { return false; } }
            bool ICollectionView.CanGroup { get { return false; } }
            System.Collections.ObjectModel.ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions { get { return GroupDescriptions; } }
            System.Collections.ObjectModel.ReadOnlyObservableCollection<object> ICollectionView.Groups { get { return null; } }
            void ICollectionView.Refresh() { }
            IDisposable ICollectionView.DeferRefresh() { return null; }
            /// <summary>
            /// No current item is tracked, where WPF's view starts on the first item of a non-empty
            /// collection.
            /// </summary>
            object ICollectionView.CurrentItem { get { return null; } }
            int ICollectionView.CurrentPosition { get { return -1; } }
            bool ICollectionView.IsCurrentAfterLast { get { return false; } }
            bool ICollectionView.IsCurrentBeforeFirst { get { return true; } }
            bool ICollectionView.MoveCurrentToFirst() { return false; }
            bool ICollectionView.MoveCurrentToLast() { return false; }
            bool ICollectionView.MoveCurrentToNext() { return false; }
            bool ICollectionView.MoveCurrentToPrevious() { return false; }
            bool ICollectionView.MoveCurrentTo(object item) { return false; }
            bool ICollectionView.MoveCurrentToPosition(int position) { return false; }
            event CurrentChangingEventHandler ICollectionView.CurrentChanging { add { } remove { } }
            event EventHandler ICollectionView.CurrentChanged { add { } remove { } }
            event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged { add { } remove { } }
        }
    }
}
