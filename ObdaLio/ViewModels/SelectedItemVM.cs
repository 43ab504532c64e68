/*
 * Wraps each item of a sequence in a selectable view model and raises one collection-level event
 * whenever a wrapper's selection flips. The collection subscribes to every wrapper's
 * PropertyChanged as it creates it and forwards only IsSelected changes, so setting a wrapper's
 * Item raises no SelectedItemChanged. Items are read once at construction, and later changes to
 * the source sequence are not followed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ObdaLio.ViewModels
{
    /// <summary>
    /// An item that can be selected (a check box in a list).
    /// </summary>
    public class SelectedItemVM<T> : ViewModelBase<T>
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The equality check keeps a repeated assignment from raising PropertyChanged, so
                // SelectedItemChanged fires only on an actual change.
                if (value == _isSelected)
                    return;

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>
    /// A fixed list of selectable items; reports each change of an item's selection.
    /// </summary>
    public class SelectedItemCollectionVM<T>
    {
        private readonly ObservableCollection<SelectedItemVM<T>> _selectableItems = new ObservableCollection<SelectedItemVM<T>>();

        public SelectedItemCollectionVM(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                // A subclass can supply its own wrapper here; this runs once per item, before the
                // wrapper is subscribed and added.
                SelectedItemVM<T> container = GetItemContainer(item);
                container.PropertyChanged += Container_PropertyChanged;
                _selectableItems.Add(container);
            }
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM<T>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM<T>> SelectableItems
        {
            get { return _selectableItems; }
        }

        /// <summary>Creates the view model for the specified item</summary>
        protected virtual SelectedItemVM<T> GetItemContainer(T item)
        {
            return new SelectedItemVM<T>() { Item = item };
        }

        private void Container_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to calling null.
            EventHandler<SelectedItemChangedEventArgs<SelectedItemVM<T>>> handler = SelectedItemChanged;
            if (e.PropertyName == "IsSelected" && handler != null)
                handler(this, new SelectedItemChangedEventArgs<SelectedItemVM<T>>((SelectedItemVM<T>)sender));
        }
    }
}
