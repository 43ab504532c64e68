/*
 * Generic contracts that turn values into grid list entries, either from a value alone or from a
 * label with one, two or three typed values.
 */
using LORRIRIA.Printing;

internal interface ILabeledGridListEntryGenerator<T>
{
    GridListEntry GenerateEntry(string label, T value);
}

internal interface IGridListEntryGenerator<T>
{
    GridListEntry GenerateEntry(T value);
}

internal interface ILabeledGridListEntryGenerator<T1, T2, T3>
{
    GridListEntry GenerateEntry(string label, T1 first, T2 second, T3 third);
}

internal interface ILabeledGridListEntryGenerator<T1, T2>
{
    GridListEntry GenerateEntry(string label, T1 first, T2 second);
}
