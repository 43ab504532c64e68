namespace LORRIRIA.Printing
{
    /// <summary>
    /// One line of a printed grid list (device properties, report properties): a name and its value.
    /// </summary>
    public class GridListEntry
    {
        /// <summary>
        /// Used with object initializers, as the grid list generator does.
        /// </summary>
        public GridListEntry()
        {
        }

        /// <summary>
        /// The name prints in the left column of a row and the value in the right one.
        /// </summary>
        public GridListEntry(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    // The generators of one entry, under the names the printing templates use.
    internal interface GridListEntryGenerator<T> : IGridListEntryGenerator<T> { }

    internal interface TitledGridListEntryGenerator<T> : ILabeledGridListEntryGenerator<T> { }

    internal interface TitledGridListEntryGenerator<T1, T2> : ILabeledGridListEntryGenerator<T1, T2> { }

    internal interface TitledGridListEntryGenerator<T1, T2, T3> : ILabeledGridListEntryGenerator<T1, T2, T3> { }
}
