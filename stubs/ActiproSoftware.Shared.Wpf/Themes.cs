// Stand-in for ActiproSoftware.Windows.Themes (Actipro Shared themes, not to be had): the theme names, the current
// theme and the catalog of themed resource dictionaries the program declares.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>The themes; the program's catalog groups them by number (HighContrast.xaml 1-2, Generic.xaml 0, 3-6, 24-27,
    /// Colors.xaml 7, Brushes.xaml 8 and 16) and adds an accent name to Office2010 ("Office2010" + "Silver").</summary>
    public enum ThemeName
    {
        Aero, Classic, HighContrast, LunaBlue, LunaOliveGreen, LunaSilver, Royale, Office2010, MetroLight,
        OfficeBlue, OfficeBlack, OfficeSilver, Office2010Silver, Office2010Black, Office2013, MetroWhite, MetroDark
    }

    public static class ThemeManager
    {
        /// <summary>The name of the theme in use (a <see cref="ThemeName"/>, maybe with an accent); null for the system look.</summary>
        public static string CurrentTheme { get; set; }
    }

    /// <summary>A resource dictionary that applies to the named themes.</summary>
    public class ThemedResourceDictionaryReference
    {
        public Uri LocationUri { get; set; }
        public IEnumerable<string> Themes { get; set; }
    }

    /// <summary>A catalog of themed resource dictionaries.</summary>
    public abstract class ThemeCatalogBase
    {
        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences { get; }
    }
}
