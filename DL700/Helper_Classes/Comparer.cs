using System.Collections.Generic;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Class used to acknowledge if values in a specified list are consistent or not.
    /// If all values are consistent, the value of the Value property will contain that value,
    /// otherwise if values are not consistent then Value property will be null.
    /// </summary>
    public class Comparer<T> where T : struct
    {
        public T? Value { get; private set; }

        public bool Recalculate(IEnumerable<T> values)
        {
            var oldValue = Value;
            Value = GetValue(values);
            // Nullable Equals treats two nulls as equal, so moving from "values differ" to an
            // empty list reports no change.
            return !oldValue.Equals(Value);
        }

        private static T? GetValue(IEnumerable<T> values)
        {
            T comparison = default(T);
            // Set initial value to null.
            T? initialValue = null;
            foreach (var t in values)
            {
                T? value = t;
                if (initialValue == null)
                    initialValue = value;

                // Set comparison to the initial value.
                // If comparison != value, then return null meaning values aren't consistent.
                comparison = initialValue.Value;
                if (!comparison.Equals(value.Value))
                    return null;
            }
            // An empty sequence also returns null, so Value cannot tell "no values" from "values
            // differ". Example: {3,3,3} gives 3, {3,4} gives null.
            return initialValue;
        }
    }
}
