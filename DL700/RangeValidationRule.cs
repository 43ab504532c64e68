/*
 * Checks that a bound value parses as a number in the supplied culture and lies within the
 * inclusive range set by Minimum and Maximum. A failed parse returns a not-a-number message. An
 * out-of-range value returns a message built from both bounds.
 */
using System;
using System.Windows.Controls;
using LORRIRIA.Properties;
using System.Globalization;

namespace LORRIRIA
{
    #region Range Validation Rule

    /// <summary>
    /// This validation rule is used in binding we need to valid numeric with specifying a range.
    /// </summary>
    public class RangeValidationRule : ValidationRule
    {
        private double minimum; private double maximum;

        public double Minimum { get { return minimum; } set { minimum = value; } }
        public double Maximum { get { return maximum; } set { maximum = value; } }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double resultDouble;
            // The error text is formatted with the culture's number format, so the bounds show
            // that culture's decimal separator.
            string rangeErrString = string.Format(cultureInfo.NumberFormat, ExceptionsRes.ValueMustBeBetweenFormat, Minimum, Maximum);

            // NumberStyles.Number accepts surrounding whitespace, a leading or trailing sign, a
            // decimal point and thousands separators, but not exponents.
            if (!double.TryParse(value.ToString(), System.Globalization.NumberStyles.Number, cultureInfo.NumberFormat, out resultDouble))
            {
                return new ValidationResult(false, ExceptionsRes.ValueIsNotANumber);
            }

            // Both bounds are inclusive: with Minimum 1 and Maximum 10, the value 10 passes while
            // 10.5 fails.
            if ((resultDouble < Minimum) ||
                (resultDouble > Maximum))
            {
                return new ValidationResult(false, rangeErrString);
            }

            return ValidationResult.ValidResult;
        }
    }
    #endregion
}
