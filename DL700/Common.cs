/*
 * Shared placeholder strings: "N/A" for not applicable and "-" for no value.
 */
using System.Windows;

namespace LORRIRIA
{
    public static class Common
    {
        public const string NotApplicable = "N/A";
        public const string NoValue = "-";
    }
}
