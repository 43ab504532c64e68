/*
 * Validates a WPF binding group as a whole. It passes when the group has no items, and otherwise
 * fails when the first EngineeringUnit item's reference scale has a low bound at or above its high
 * bound.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    public class EngUnitValueComparisonValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var bindingGroup = value as BindingGroup;

            if (bindingGroup.Items.Count == 0)
            {
                return new ValidationResult(true, null);
            }
            
            var refRange = bindingGroup.Items.OfType<EngineeringUnit>().FirstOrDefault();
            // Equal bounds also fail, for example Low 5 and High 5.
            if (refRange.ReferenceUnitScale.Low >= refRange.ReferenceUnitScale.High)
            {
                return new ValidationResult(false, ExceptionsRes.HighMustBeGreaterThanLow);
            }

            return new ValidationResult(true, null);
        }
    }
}
