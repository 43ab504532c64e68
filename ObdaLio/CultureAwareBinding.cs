/*
 * Binding subclass whose two constructors set ConverterCulture to the current culture, so
 * converters and formatting use it rather than the element's language.
 */
using System.Windows.Data;
using System.Globalization;

namespace ObdaLio
{
    public class CultureAwareBinding : Binding
    {
        public CultureAwareBinding()
            : base()
        {
            this.ConverterCulture = CultureInfo.CurrentCulture;
        }

        public CultureAwareBinding(string path)
            : base(path)
        {
            this.ConverterCulture = CultureInfo.CurrentCulture;
        }
    }
}
