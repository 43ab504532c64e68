/*
 * A headed section that builds its grid list subsections from a source of type T.
 */
using System;
using System.Collections.Generic;

namespace LORRIRIA.Printing
{
    public interface IGridListSection<T>
    {
        String Heading { get; }

        IEnumerable<GridListSubsection> GetSubsections(T source);
    }
}
