using System;
using System.ComponentModel;
using System.Reflection;

namespace MTCommon.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's [Description] / [LocalizableDescription] (looked up in its resources now,
        /// so it follows the current culture); the value's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
