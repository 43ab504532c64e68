using System;
using System.Collections.Generic;
using System.IO;

namespace LORRIRIA
{
    /// <summary>Orders files by their full path, compared byte by byte (ordinal).</summary>
    public sealed class FileSort : IComparer<FileInfo>
    {
        /// <summary>
        /// Shared instance; the comparer keeps no state.
        /// </summary>
        public static readonly FileSort Instance = new FileSort();

        public int Compare(FileInfo x, FileInfo y)
        {
            // Case-sensitive, so paths that differ only in case are not equal.
            return string.CompareOrdinal(x.FullName, y.FullName);
        }
    }
}
