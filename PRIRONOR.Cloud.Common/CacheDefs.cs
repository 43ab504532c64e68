/*
 * Declares a nested enum of three cache states.
 */
namespace PRIRONOR.Cloud.Common
{
    public static class CacheDefs
    {
        public enum Status
        {
            NoData,
            Initial,
            Full
        }
    }
}
