/*
 * Presents a slice of another list as a read-only list without copying it, mapping each index i to
 * Start + i of the source. The window is read live, so it follows the source's current length but
 * not shifts in position. Every write member throws NotSupportedException. NotifyingFakeList adds
 * change notification: it re-raises any change of a source that notifies as a single Reset, so
 * bound views re-read the whole window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>A read-only window [Start, End) onto a list, without copying it.</summary>
    public class FakeList<T> : IList<T>, IList
    {
        private readonly IList<T> _source;

        /// <summary>
        /// End is fixed at the source's count at construction, so items added to the source later
        /// stay outside the window until End is raised.
        /// </summary>
        public FakeList(IList<T> source) : this(source, 0, source.Count) { }

        /// <summary>
        /// Start and End are not checked against each other or against the source; Count clamps
        /// them each time it is read.
        /// </summary>
        public FakeList(IList<T> source, int start, int end)
        {
            _source = source;
            Start = start;
            End = end;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public int Count
        {
            // End is cut to the source's current length, and a negative result becomes 0. Example:
            // a source of 10 with Start 3 and End 8 gives 5; if the source shrinks to 6 it gives
            // 3; with Start 12 it gives 0.
            get { return Math.Max(0, Math.Min(End, _source.Count) - Start); }
        }

        public T this[int index]
        {
            get
            {
                // Bounds are checked against the window, not the source, so index 0 is the item at
                // Start.
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException("index");
                return _source[Start + index];
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(T item)
        {
            // Only the first occurrence in the whole source is located, so if that occurrence lies
            // before Start or at or past the window's end, the result is -1.
            int index = _source.IndexOf(item) - Start;
            return index >= 0 && index < Count ? index : -1;
        }

        public bool Contains(T item) { return IndexOf(item) >= 0; }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++) array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public bool IsReadOnly { get { return true; } }

        bool IList.IsFixedSize { get { return true; } }
        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        bool IList.Contains(object value) { return value is T && Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
        void ICollection.CopyTo(Array array, int index) { Array.Copy(this.ToArray(), 0, array, index, Count); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection<T>.Add(T item) { throw new NotSupportedException(); }
        void ICollection<T>.Clear() { throw new NotSupportedException(); }
        bool ICollection<T>.Remove(T item) { throw new NotSupportedException(); }
        void IList<T>.Insert(int index, T item) { throw new NotSupportedException(); }
        void IList<T>.RemoveAt(int index) { throw new NotSupportedException(); }
        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
    }

    /// <summary>A <see cref="FakeList{T}"/> that tells bound views when its source list changes.</summary>
    public class NotifyingFakeList<T> : FakeList<T>, INotifyCollectionChanged
    {
        public NotifyingFakeList(IList<T> source, int start, int end) : base(source, start, end)
        {
            var notifying = source as INotifyCollectionChanged;
            // Any source change is reported as Reset, because an insert or removal before the
            // window shifts every item in it.
            if (notifying != null)
                notifying.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
