/*
 * Shows a dictionary of index-to-value entries as a read-only list whose length comes from a
 * delegate the owner supplies, so the list grows or shrinks with the owner without being rebuilt.
 * Indices with no entry read as default(T), and every write member throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A read-only list over a sparse index dictionary: indices missing from the dictionary read as default(T);
    /// the length comes from the owner.
    /// </summary>
    public class IteratorHelper<T> : IList<T>
    {
        private readonly IDictionary<int, T> _items;
        private readonly Func<int> _getLength;

        public IteratorHelper(IDictionary<int, T> items, Func<int> getLength)
        {
            _items = items;
            _getLength = getLength;
        }

        public T this[int index]
        {
            get
            {
                T value;
                // Any index without an entry, including one below 0 or past Count, reads as
                // default(T) rather than throwing. Example: entries {0: a, 2: c} with length 4
                // read as a, default, c, default.
                return _items.TryGetValue(index, out value) ? value : default(T);
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The delegate is called on every read, and the loops below call it again at each step.
        /// </summary>
        public int Count => _getLength();

        public bool IsReadOnly => true;

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int IndexOf(T item)
        {
            for (int i = 0; i < Count; i++)
                if (EqualityComparer<T>.Default.Equals(this[i], item))
                    return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Add(T item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
    }
}
