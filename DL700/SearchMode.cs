/*
 * Chooses between searching at once and searching after a delay.
 */
namespace LORRIRIA
{
    public enum SearchMode
    {
        Instant,
        Delayed
    }
}
