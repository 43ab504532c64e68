using System.Collections.Generic;
using System.Reflection;

namespace MTCommon
{
    public static class Utilities
    {
        /// <summary>
        /// One line about the running program (e.g. a printed page's footer): the chosen parts of the entry
        /// assembly's attributes, in parameter order, separated by spaces. The product falls back to the assembly name.
        /// </summary>
        public static string GetAssemblyInfo(bool product, bool title, bool description, bool company, bool copyright, bool trademark, bool version)
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            var parts = new List<string>();
            if (product)
                parts.Add(assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name);
            if (title)
                parts.Add(assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title);
            if (description)
                parts.Add(assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description);
            if (company)
                parts.Add(assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company);
            if (copyright)
                parts.Add(assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright);
            if (trademark)
                parts.Add(assembly.GetCustomAttribute<AssemblyTrademarkAttribute>()?.Trademark);
            if (version)
                parts.Add(assembly.GetName().Version.ToString());
            return string.Join(" ", parts.FindAll(p => !string.IsNullOrEmpty(p)));
        }
    }
}
