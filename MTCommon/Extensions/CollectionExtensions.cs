/*
 * Bulk add and remove, de-duplication by key, an all-equal test, a population standard deviation
 * and a hex dump over sequences and collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MTCommon.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        public static void AddMany<T>(this ICollection<T> collection, params T[] items)
        {
            collection.AddMany((IEnumerable<T>)items);
        }

        public static void RemoveMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // The items are copied first, so passing the collection itself as items removes from
            // it without changing it under the running enumeration.
            foreach (T item in items.ToList())
                collection.Remove(item);
        }

        /// <summary>The first item of each key, in order.</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            // Lazy: HashSet.Add returns false for a key already seen, so later items with that key
            // are dropped as the sequence is read.
            foreach (T item in source)
                if (seen.Add(keySelector(item)))
                    yield return item;
        }

        /// <summary>True when every item equals the first (also when there are none).</summary>
        public static bool AllElementsEqualC<T>(this IEnumerable<T> source)
        {
            using (IEnumerator<T> e = source.GetEnumerator())
            {
                if (!e.MoveNext())
                    return true;
                T first = e.Current;
                while (e.MoveNext())
                {
                    if (!EqualityComparer<T>.Default.Equals(first, e.Current))
                        return false;
                }
                return true;
            }
        }

        /// <summary>Population standard deviation of the values (divides by their count).</summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            // An empty sequence throws from Average. For 2 and 4 the average is 3 and the squared
            // deviations are 1 and 1, so the sum 2 divided by 2 is 1, and its root is 1.
            List<double> list = values.ToList();
            double average = list.Average();
            return Math.Sqrt(list.Sum(v => (v - average) * (v - average)) / list.Count);
        }

        /// <summary>The bytes as hex, 16 to a line.</summary>
        public static string ToDebugString16W(this IEnumerable<byte> bytes)
        {
            var sb = new StringBuilder();
            int i = 0;
            foreach (byte b in bytes)
            {
                // A separator goes before each byte but the first, with a line break before bytes
                // 16, 32 and so on. So 17 bytes give 16 on the first line and one on the second.
                if (i > 0)
                    sb.Append(i % 16 == 0 ? "\r\n" : " ");
                sb.Append(b.ToString("X2"));
                i++;
            }
            return sb.ToString();
        }
    }
}
