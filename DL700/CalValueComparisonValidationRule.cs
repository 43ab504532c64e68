using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Properties;
using LORRIRIA.Wizards;

namespace LORRIRIA
{
    public class CalValueComparisonValidationRule : ValidationRule
    {
        /// <summary>
        /// Checks whether or not the high expected scale value is greater than the low expected scale value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var bindingGroup = value as BindingGroup;

            // An empty group has nothing to compare, so it counts as valid.
            if (bindingGroup.Items.Count == 0)
                return new ValidationResult(true, null);

            var model = bindingGroup.Items.OfType<CalibrationModel>().FirstOrDefault();

            // Equal bounds fail too: Low 10 and High 10 is rejected.
            if (model.Setting.ExpectedScale.Low >= model.Setting.ExpectedScale.High)
                return new ValidationResult(false, ExceptionsRes.HighMustBeGreaterThanLow);

            return new ValidationResult(true, null);
        }
    }
}
