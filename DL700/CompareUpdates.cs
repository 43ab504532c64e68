using LORRIRIA.Printing;

namespace LORRIRIA;

/// <summary>
/// Generates a <see cref="GridListEntry"/> based on whether or not the first object differs from the second.
/// </summary>
internal abstract class CompareUpdates : TitledGridListEntryGenerator<bool>
{
    /// <summary>
    /// Fixed texts for the entry value, chosen only by the flag passed to GenerateEntry.
    /// </summary>
    private readonly string _changed;
    private readonly string _unchanged;

    /// <summary>
    /// Creates a new <see cref="CompareUpdates"/>.
    /// </summary>
    /// <param name="unchanged">What should be reported on <see cref="GenerateEntry(string, bool)"/> if no change occurs.</param>
    /// <param name="changed">What should be reported on <see cref="GenerateEntry(string, bool)"/> if there is a change.</param>
    public CompareUpdates(string changed, string unchanged)
    {
        _changed = changed;
        _unchanged = unchanged;
    }

    /// <summary>
    /// Returns <see cref="_changed"/> if <paramref name="updated"/> is True; <see cref="_unchanged"/> otherwise.
    /// </summary>
    public GridListEntry GenerateEntry(string header, bool updated)
    {
        GridListEntry diffEntry = new GridListEntry();
        // The header becomes the entry name unchanged.
        diffEntry.Name = header;
        diffEntry.Value = updated ? _changed : _unchanged;

        return diffEntry;
    }
}
