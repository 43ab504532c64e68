using System.Globalization;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// The language the program shows its texts in; its numbers are entered and shown in the same culture.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// Read on each access, so it follows a language change made after startup.
        /// </summary>
        public static CultureInfo LocalizationCulture => LocalizeDictionary.Instance.Culture;
    }
}
