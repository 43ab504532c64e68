using System.Collections.Generic;
using VelleNix.Units;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// The engineering unit the <see cref="EngineeringUnitsWizard"/> builds for one channel (or, without a device, for the unit list).
    /// </summary>
    public class EngineeringUnitModel : WizardSettingModel
    {
        private EngineeringUnit _unit;
        private bool _isRate;

        public EngineeringUnit Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        /// <summary>True when the user chose a rate of the counted pulses (pulse loggers only).</summary>
        public bool IsRate
        {
            get { return _isRate; }
            set { _isRate = value; OnPropertyChanged("IsRate"); }
        }

        /// <summary>
        /// For a rate, the unit shows the counted units per second: the count of each reading is divided by the
        /// reading interval when it is shown (see <see cref="RateUnit"/>).
        /// </summary>
        public void ApplyRateConversion()
        {
            // The type check stops a second call, such as when the applying page is selected
            // again, from wrapping a rate unit inside another rate.
            if (IsRate && !(Unit.ApplicationUnit is RateUnit))
            {
                // Falls back to the reference unit when no application unit has been set.
                Unit.ApplicationUnit = new RateUnit(Unit.ApplicationUnit ?? Unit.ReferenceUnit, System.TimeSpan.FromSeconds(1), "s");
            }
        }
    }

    /// <summary>
    /// What the <see cref="EngineeringUnitsWizard"/> works on when it writes to a device: one unit per engineering-unit channel.
    /// </summary>
    public class UnitsWizard : WizardInfoModel
    {
        public List<EngineeringUnitModel> MultipleUnits { get; set; } = new List<EngineeringUnitModel>();

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public IEnumerable<EngineeringUnitModel> GetModels() => MultipleUnits;
    }
}
