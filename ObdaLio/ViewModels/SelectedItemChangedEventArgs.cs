/*
 * Carries the wrapper whose IsSelected changed to SelectedItemChanged handlers of the
 * selectable-item collections.
 */
using System;

namespace ObdaLio.ViewModels
{
    public class SelectedItemChangedEventArgs<T> : EventArgs
    {
        public SelectedItemChangedEventArgs(T item)
        {
            Item = item;
        }

        /// <summary>The item whose selection changed.</summary>
        public T Item { get; private set; }
    }
}
