/*
 * Relative date buckets for datasets, running from weekdays through today, yesterday and earlier
 * periods to older.
 */
namespace LORRIRIA.DirectoryClasses
{
    public enum DatasetRelativeDate
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        Today,
        Yesterday,
        LastWeek,
        TwoWeeksAgo,
        LastMonth,
        Older
    }
}
