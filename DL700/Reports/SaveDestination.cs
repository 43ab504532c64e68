/*
 * Where a report is saved. None is 0, which is the default for an unassigned value.
 */
namespace LORRIRIA.Reports
{
    public enum SaveDestination
    {
        None,
        Database,
        File,
        Collection
    }
}
