/*
 * Orders enum values by comparing the strings their ToString returns, using string CompareTo, and
 * shares one instance through Instance.
 */
using System;
using System.Collections.Generic;

namespace LORRIRIA
{
    public sealed class EnumStringComparer : IComparer<Enum>
    {
        private static readonly EnumStringComparer instance = new EnumStringComparer();
        public static EnumStringComparer Instance { get { return instance; } }

        public int Compare(Enum x, Enum y)
        {
            return x.ToString().CompareTo(y.ToString());
        }
    }
}
