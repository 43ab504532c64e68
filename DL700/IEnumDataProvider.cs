/*
 * Supplies a sequence of values of type T through a single method.
 */
using System.Collections.Generic;

namespace LORRIRIA
{
    public interface IEnumDataProvider<T>
    {
        IEnumerable<T> GetValues();
    }
}
