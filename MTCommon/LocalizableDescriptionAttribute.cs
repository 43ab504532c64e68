/*
 * A [Description] whose text is looked up in a resources class every time it is read, so it
 * follows the current culture; the resource name itself is returned when nothing is found.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace MTCommon
{
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly Type _resourcesType;
        private readonly string _resourceName;

        public LocalizableDescriptionAttribute(string resourceName, Type resourcesType)
        {
            _resourceName = resourceName;
            _resourcesType = resourcesType;
        }

        public override string Description
        {
            get
            {
                // A static property named after the resource is tried first; a null or non-string
                // value gives the name.
                var property = _resourcesType?.GetProperty(_resourceName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (property != null)
                    return property.GetValue(null, null) as string ?? _resourceName;
                // Otherwise the type's static ResourceManager is asked for the resource.
                var manager = _resourcesType?.GetProperty("ResourceManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(null, null) as ResourceManager;
                return manager?.GetString(_resourceName) ?? _resourceName;
            }
        }
    }
}
