/*
 * Base for view models that wrap one item and report property changes through
 * INotifyPropertyChanged; subclasses raise their own changes through OnPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ObdaLio.ViewModels
{
    /// <summary>
    /// A view model wrapping one item.
    /// </summary>
    public abstract class ViewModelBase<T> : INotifyPropertyChanged
    {
        private T _item;

        protected ViewModelBase()
        {
        }

        protected ViewModelBase(T item)
        {
            _item = item;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Item
        {
            get { return _item; }
            set
            {
                // The default comparer handles null and value types alike, and assigning an equal
                // value raises no Item change.
                if (EqualityComparer<T>.Default.Equals(_item, value))
                    return;

                _item = value;
                OnPropertyChanged("Item");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy means a handler removed after the null check cannot lead to calling
            // null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
