/*
 * Pairs a wizard entry with its CalibrationSetting and a first-of-unit-type flag, raising a
 * property-change notification when either is replaced.
 */
namespace LORRIRIA.Wizards
{
    public class CalibrationModel : WizardSettingModel
    {
        private bool _isFirstOfUnitType;
        private CalibrationSetting _setting;

        /// <summary>
        /// When true, the input page copies this entry's unit and ambient choices to the matching
        /// settings.
        /// </summary>
        public bool IsFirstOfUnitType
        {
            get { return _isFirstOfUnitType; }
            set
            {
                _isFirstOfUnitType = value;
                OnPropertyChanged("IsFirstOfUnitType");
            }
        }

        public CalibrationSetting Setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                OnPropertyChanged("Setting");
            }
        }
    }
}
