namespace LORRIRIA.Reports
{
    public enum SaveDestination
    {
        Database,
        File,
        Collection
    }
}
