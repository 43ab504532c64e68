/*
 * A XAML markup extension that supplies the values of the enum type given as its constructor
 * argument, and throws a localized ArgumentException when no type is set.
 */
using System;
using System.Windows.Markup;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    [MarkupExtensionReturnType(typeof(Object[]))]
    public class EnumValuesExtension : MarkupExtension
    {
        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (EnumType == null)
            {
                throw new ArgumentException(ExceptionsRes.TheEnumTypeIsNotSet);
            }
            return Enum.GetValues(EnumType);
        }
    }
}
