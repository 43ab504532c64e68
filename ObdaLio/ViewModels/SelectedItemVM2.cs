/*
 * Mirrors a source ObservableCollection as a list of selectable wrappers and raises
 * SelectedItemChanged when any wrapper's IsSelected changes. Wrappers enter and leave the list
 * only through Insert and Remove, which attach and detach the handler, so only wrappers still in
 * Items report. Additions keep their source index, removals are matched by equality, and every
 * other kind of change rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ObdaLio.Helpers.WeakEventListener;

namespace ObdaLio.ViewModels
{
    /// <summary>
    /// A selectable item given on construction.
    /// </summary>
    public class SelectedItemVM2<T> : ViewModelBase<T>
    {
        private bool _isSelected;

        public SelectedItemVM2(T item, bool isSelected = false)
            : base(item)
        {
            // The initial selection is stored without raising PropertyChanged, since nothing can
            // be listening yet.
            _isSelected = isSelected;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>
    /// Selectable view models over a source collection, kept in step with it as items are added and removed.
    /// </summary>
    public class SelectedItemCollectionVM2<T>
    {
        private readonly ObservableCollection<T> _source;
        private readonly ObservableCollection<SelectedItemVM2<T>> _items = new ObservableCollection<SelectedItemVM2<T>>();
        private readonly CollectionChangedWeakEventSource _sourceChanged = new CollectionChangedWeakEventSource();

        public SelectedItemCollectionVM2(ObservableCollection<T> source)
        {
            _source = source;
            Rebuild();
            _sourceChanged.CollectionChanged += Source_CollectionChanged;
            _sourceChanged.SetEventSource(source);
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<T>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM2<T>> Items
        {
            get { return _items; }
        }

        public IEnumerable<SelectedItemVM2<T>> SelectedItemVMs
        {
            // Where is lazy, so a caller that keeps this sequence sees the current selection each
            // time it enumerates it again.
            get { return _items.Where(a => a.IsSelected); }
        }

        public IEnumerable<T> SelectedItems
        {
            get { return SelectedItemVMs.Select(a => a.Item); }
        }

        public void DeselectAll()
        {
            foreach (SelectedItemVM2<T> item in _items)
                item.IsSelected = false;
        }

        /// <summary>Creates the view model for the specified item</summary>
        protected virtual SelectedItemVM2<T> GetItemContainer(T item)
        {
            return new SelectedItemVM2<T>(item);
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // New items go in at consecutive positions from the source's index, e.g. two items
                // added at index 3 land at 3 and 4, keeping Items in source order.
                int index = e.NewStartingIndex;
                foreach (T item in e.NewItems)
                    Insert(index++, item);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (T item in e.OldItems)
                    Remove(_items.First(a => EqualityComparer<T>.Default.Equals(a.Item, item)));
            }
            else
            {
                // Replace, Move and Reset rebuild with new wrappers, which start unselected, so
                // every selection is cleared.
                Rebuild();
            }
        }

        private void Rebuild()
        {
            // ToArray takes a copy first because Remove changes _items while it is being walked.
            foreach (SelectedItemVM2<T> vm in _items.ToArray())
                Remove(vm);

            foreach (T item in _source)
                Insert(_items.Count, item);
        }

        private void Insert(int index, T item)
        {
            SelectedItemVM2<T> vm = GetItemContainer(item);
            vm.PropertyChanged += Item_PropertyChanged;
            _items.Insert(index, vm);
        }

        private void Remove(SelectedItemVM2<T> vm)
        {
            // Detaching before removing keeps a discarded wrapper from raising SelectedItemChanged
            // afterwards.
            vm.PropertyChanged -= Item_PropertyChanged;
            _items.Remove(vm);
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<T>>> handler = SelectedItemChanged;
            if (e.PropertyName == "IsSelected" && handler != null)
                handler(this, new SelectedItemChangedEventArgs<SelectedItemVM2<T>>((SelectedItemVM2<T>)sender));
        }
    }
}
