/*
 * Binding validation rule that accepts any value whose text parses as a double under the current
 * thread culture, not the cultureInfo passed in, and rejects null or other text with a
 * not-a-number message.
 */
using System.Windows.Controls;
using System.Globalization;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    public sealed class PressureCoefficientRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double tryParse;
            if (!double.TryParse(value == null ? null : value.ToString(), out tryParse))
                return new ValidationResult(false, Properties.ExceptionsRes.ValueIsNotANumber);
                
            return ValidationResult.ValidResult;
        }
    }
}
