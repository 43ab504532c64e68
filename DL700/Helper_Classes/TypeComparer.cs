/*
 * Tracks whether every item in a sequence is equal to the first. Value holds that shared item, or
 * null when the items differ or the sequence is empty, and Recalculate reports whether Value
 * changed.
 */
using System;
using System.Collections.Generic;

namespace LORRIRIA.Helper_Classes
{
    public class TypeComparer<T>
        where T : class
    {
        public T Value { get; private set; }

        public bool Recalculate(IEnumerable<T> values)
        {
            var lastValue = Value;
            Value = GetValue(values);

            // Because T is constrained to class, != compares references, so an equal but distinct
            // instance counts as a change.
            return lastValue != Value;
        }

        private static T GetValue(IEnumerable<T> values)
        {
            T firstValue = null;

            foreach (var value in values)
            {
                if (firstValue == null)
                    firstValue = value;

                if (!firstValue.Equals(value))
                    return null;
            }

            return firstValue;
        }
    }
}
