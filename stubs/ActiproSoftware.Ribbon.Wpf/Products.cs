// Stand-in for ActiproSoftware.Products.Ribbon (Actipro Ribbon's UI strings, not to be had): the program may replace
// a string (e.g. the colour gallery's "Darker"/"Lighter") with its own translation.
using System.Collections.Generic;

namespace ActiproSoftware.Products.Ribbon
{
    public enum SRName { RibbonGalleryColorPickerStandardDarkerColorCommand, RibbonGalleryColorPickerStandardLighterColorCommand }

    public static class SR
    {
        private static readonly Dictionary<string, string> custom = new Dictionary<string, string>();

        public static void SetCustomString(string name, string value) { custom[name] = value; }

        internal static string GetString(SRName name)
        {
            string value;
            return custom.TryGetValue(name.ToString(), out value) ? value
                : name == SRName.RibbonGalleryColorPickerStandardDarkerColorCommand ? "Darker" : "Lighter";
        }
    }
}
