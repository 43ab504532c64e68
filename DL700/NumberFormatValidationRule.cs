/*
 * Checks that a bound input value parses as a number in the given culture and rejects it with a
 * localized message otherwise; AllowDecimals decides whether a fractional part is accepted.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace LORRIRIA
{
    public class NumberFormatValidationRule : ValidationRule
    {
        private bool _allowDecimals;
        public bool AllowDecimals
        {
            get { return _allowDecimals; }
            set { _allowDecimals = value; }
        }

        #region ValidationRule
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double ret;
            bool valid = true;
            
            // Number style accepts a decimal point and group separators, so "1,234.5" passes in
            // en-US; Integer style accepts only digits with an optional sign and surrounding
            // whitespace, so "12.5" fails.
            if(AllowDecimals)
                valid = Double.TryParse(value.ToString(), NumberStyles.Number, cultureInfo.NumberFormat, out ret);
            else
                valid = Double.TryParse(value.ToString(), NumberStyles.Integer, cultureInfo.NumberFormat, out ret);

            if (!valid)
            {
                return new ValidationResult(false, LORRIRIA.Properties.ExceptionsRes.ValueIsNotAValidNumber);
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
        #endregion ValidationRule
    }
}
