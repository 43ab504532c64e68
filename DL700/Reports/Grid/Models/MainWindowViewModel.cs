/*
 * Holds the report view models shown by the main window, and raises a change notification only
 * when a different collection instance is assigned.
 */
using MTCommon;

namespace LORRIRIA.Reports.Grid.Models
{
    public class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        private AddManyObservableCollection<ReportViewModel> _ReportVMs;
        #endregion

        #region Rules
        public AddManyObservableCollection<ReportViewModel> ReportVMs
        {
            set
            {
                // The comparison is by reference, so assigning the same collection again does
                // nothing.
                if(value == _ReportVMs)
                {
                    return;
                }
                _ReportVMs = value;
                OnPropertyChanged(nameof(ReportVMs));
            }
            get
            {
                return _ReportVMs;
            }
        }
        #endregion
    }
}
