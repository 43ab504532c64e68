/*
 * Exposes a theme catalog that pairs four XAML resource dictionaries, found under this assembly's
 * Resources/Themes folder, with the theme names each one serves. The list is built on the first
 * read of DictionaryReferences, kept in a static field and returned as is on every later read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Themes;

namespace LORRIRIA
{
	public class CustomThemeCatalog : ActiproSoftware.Windows.Themes.ThemeCatalogBase
	{
		/// <summary>
		/// Static, so every catalog instance shares one list; it stays null until the first
		/// DictionaryReferences read fills it.
		/// </summary>
		private static IEnumerable<ThemedResourceDictionaryReference>
		dictionaryReferences = null;

		public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
		{
			get
			{
				// Lazy build: only the first read pays for building the URIs and arrays.
				if (dictionaryReferences == null)
				{
					// Every dictionary URI below is this prefix plus a file name, e.g. the prefix
					// followed by "Resources/Themes/Brushes.xaml".
					var locationUriBase = ResourceHelper
						.GetLocationUriStringBase(Assembly.GetExecutingAssembly()) + "Resources/Themes/";
					// Each entry pairs one dictionary file with the theme names, made by casting
					// an integer to ThemeName and calling ToString, that it is registered for.
					dictionaryReferences = new ThemedResourceDictionaryReference[]
					{
						new ThemedResourceDictionaryReference()
						{
							// RelativeOrAbsolute accepts the prefix whether the helper returns an
							// absolute or a relative URI string.
							LocationUri = new Uri(locationUriBase + "Brushes.xaml",
								UriKind.RelativeOrAbsolute),
							Themes = new string[] {
								((ThemeName)8).ToString(),
								((ThemeName)16).ToString()
							}
						},
						new ThemedResourceDictionaryReference()
						{
							LocationUri = new Uri(locationUriBase + "Colors.xaml",
								UriKind.RelativeOrAbsolute),
							Themes = new string[] { ((ThemeName)7).ToString() }
						},
						new ThemedResourceDictionaryReference()
						{
							LocationUri = new Uri(locationUriBase + "Generic.xaml",
								UriKind.RelativeOrAbsolute),
							Themes = new string[] {
								((ThemeName)3).ToString(),
								((ThemeName)0).ToString(),
								((ThemeName)5).ToString(),
								((ThemeName)6).ToString(),
								((ThemeName)4).ToString(),
								((ThemeName)25).ToString(),
								((ThemeName)24).ToString(),
								((ThemeName)26).ToString(),
								((ThemeName)27).ToString()
							}
						},
						new ThemedResourceDictionaryReference()
						{
							LocationUri = new Uri(locationUriBase + "HighContrast.xaml",
								UriKind.RelativeOrAbsolute),
							Themes = new string[] {
								((ThemeName)2).ToString(),
								((ThemeName)1).ToString()
							}
						}
					};
				}

				// After the first call this is the cached array, so later reads never rebuild it.
				return dictionaryReferences;
			}
		}
	}
}
