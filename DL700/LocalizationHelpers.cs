using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// Gives commands, view models and elements their text from the program's resources in the language the user chose
    /// (<see cref="LocalizeDictionary"/>), again each time the language changes. A key with no text keeps the text the
    /// object was made with.
    /// </summary>
    public static class LocalizationHelpers
    {
        /// <summary>The languages the program has texts for: English and each language whose resources are shipped.</summary>
        public static IEnumerable<CultureInfo> SupportedCultures
        {
            get
            {
                // Only neutral cultures are listed, e.g. "de" but not "de-DE". The invariant
                // culture has an empty name and is skipped. English is always listed, with or
                // without its own resource set. Because tryParents is false, any other culture
                // counts only if it has its own resource set.
                return CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.Name == "en"
                    || (c.Name.Length > 0 && Properties.Resources.ResourceManager.GetResourceSet(c, true, false) != null)).ToList();
            }
        }

        // The names callers give a ribbon command's parts, and the property of the command's UI provider each stands for.
        private static readonly Dictionary<string, DependencyProperty> CommandParts = new Dictionary<string, DependencyProperty>(StringComparer.OrdinalIgnoreCase)
        {
            { "Text", RibbonCommand.TextProperty }, { "label", RibbonCommandUIProvider.LabelProperty },
            { "ToolTipTitle", RibbonCommandUIProvider.ScreenTipHeaderProperty }, { "ElementTooltipTitle", RibbonCommandUIProvider.ScreenTipHeaderProperty },
            { "tooltip", RibbonCommandUIProvider.ScreenTipDescriptionProperty }, { "InputGestureText", RibbonCommandUIProvider.InputGestureTextProperty },
            { "ElementSmallImageSource", RibbonCommandUIProvider.ImageSourceSmallProperty }, { "ElementMenuItemImageSource", RibbonCommandUIProvider.ImageSourceMenuItemProperty },
        };

        /// <summary>Sets <paramref name="property"/> of the object (of a ribbon command: of its UI provider) to the text of <paramref name="key"/>.</summary>
        public static void BindLocalizedStringToObject(object target, string key, DependencyProperty property)
        {
            // A ribbon command is set through its UI provider. Any other target must be a
            // DependencyObject, or the cast throws.
            var element = (target as RibbonCommand)?.UIProvider ?? (DependencyObject)target;
            // A string property gets the text itself. Any other property type gets a bitmap loaded
            // from the text, read as a relative or absolute URI.
            Bind(key, text => element.SetValue(property, property.PropertyType == typeof(string) ? (object)text : new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute))));
        }

        /// <summary>
        /// Sets the named part of a ribbon command, or the object's property of that name, to the text of <paramref name="key"/>.
        /// Where the object has no such property (callers name the resource set instead) its shown text is set.
        /// </summary>
        public static void BindLocalizedStringToObject(object target, string key, string property)
        {
            DependencyProperty part;
            // Part names are matched case-insensitively, and only for ribbon commands. Any other
            // name, or any other target, falls through to reflection.
            if (target is RibbonCommand && CommandParts.TryGetValue(property, out part))
            {
                BindLocalizedStringToObject(target, key, part);
                return;
            }
            // The given name is tried first, then Header, Content, Text and Name in that order.
            // The first property that is writable and accepts a string is used.
            PropertyInfo info = new[] { property, "Header", "Content", "Text", "Name" }.Select(n => target.GetType().GetProperty(n))
                .FirstOrDefault(p => p != null && p.CanWrite && p.PropertyType.IsAssignableFrom(typeof(string)));
            // When no property fits, nothing is bound and no error is raised.
            if (info != null)
                Bind(key, text => info.SetValue(target, text, null));
        }

        private static void Bind(string key, Action<string> apply)
        {
            Action update = () =>
            {
                // The text is looked up again on each call, in the culture current at that moment.
                // A missing key gives null, so the old text stays.
                string text = Properties.Resources.ResourceManager.GetString(key, LocalizeDictionary.Instance.Culture);
                if (text != null) apply(text);
            };
            // Applied at once, so the object has its text before any language change.
            update();
            // Any property change of the dictionary triggers the update, not only Culture. The
            // handler is never removed, so the dictionary keeps a reference to the target for the
            // life of the process.
            LocalizeDictionary.Instance.PropertyChanged += (s, e) => update();
        }
    }
}
