namespace VelleNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft;

    /// <summary>
    /// Provides small helper methods for checking arrays and lists.
    /// </summary>
    internal static class ApplicationExtensions
    {
        /// <summary>
        /// Workaround for the ARRAYS HANDLE NESTING error from FxCop.
        /// </summary>
        /// <typeparam name="TSource">The type being checked.</typeparam>
        /// <param name="array">Array to check for Any contained values.</param>
        /// <returns>True if the given array is not null and has any entries.</returns>
        internal static bool ArrayAny<TSource>(this TSource[] array)
        {
            // Null is rejected with ArgumentNullException rather than treated as empty, so callers
            // must check for null first.
            if (array == null)
            {
                throw new ArgumentNullException();
            }

            return array.Length != 0;
        }

        /// <summary>
        /// Workaround for the ARRAYS HANDLE NESTING error from FxCop.
        /// </summary>
        /// <typeparam name="TSource">The type being checked.</typeparam>
        /// <param name="list">List to check for Any contained values.</param>
        /// <returns>True if the given array is not null and has any entries.</returns>
        internal static bool ListAny<TSource>(this List<TSource> list)
        {
            // Null is rejected with ArgumentNullException rather than treated as empty, so callers
            // must check for null first.
            if (list == null)
            {
                throw new ArgumentNullException();
            }

            return list.Count != 0;
        }

        /// <summary>
        /// Workaround for the ARRAYS HANDLE NESTING error from FxCop.
        /// </summary>
        /// <typeparam name="TSource">The type being checked.</typeparam>
        /// <param name="array">Array to check for the first element.</param>
        /// <returns>The first value in the array, if it has one and its not null.</returns>
        internal static TSource ArrayFirstOrDefault<TSource>(this TSource[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException();
            }

            // The result is default both for an empty array and for an array whose first element
            // is default, so a default result cannot tell the two apart.
            return array.Length == 0 ? default(TSource) : array[0];
        }

        /// <summary>
        /// Workaround for the ARRAYS HANDLE NESTING error from FxCop.
        /// Compares two byte arrays without having to copy them to new arrays.
        /// </summary>
        /// <param name="firstArray">Byte array.</param>
        /// <param name="secondArray">Byte array.</param>
        /// <returns>True if the byte arrays are equal with respect to each element.</returns>
        internal static bool ByteArraySequenceEqual(byte[] firstArray, byte[] secondArray)
        {
            if (firstArray == null || secondArray == null)
            {
                throw new ArgumentNullException();
            }

            // The same reference, including two references to one array, is equal without
            // comparing elements.
            if (firstArray == secondArray)
            {
                return true;
            }

            // Arrays of different lengths are never equal. Equal-length arrays are compared
            // element by element, stopping at the first difference.
            if (firstArray.Length != secondArray.Length)
            {
                return false;
            }

            for (int i = 0; i < firstArray.Length; i++)
            {
                if (firstArray[i] != secondArray[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Workaround for the ARRAYS HANDLE NESTING error from FxCop.
        /// </summary>
        /// <typeparam name="TSource">The type being checked.</typeparam>
        /// <param name="list">List to check for the first element.</param>
        /// <returns>The first value in the array, if it has one and its not null.</returns>
        internal static TSource ListFirstOrDefault<TSource>(this List<TSource> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException();
            }

            // The result is default both for an empty list and for a list whose first element is
            // default.
            return list.Count > 0 ? list[0] : default(TSource);
        }
    }
}
