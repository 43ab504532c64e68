/*
 * Selection wrapper for one dataset view state that adds an IsEnabled flag, which starts as true.
 */
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SelectedEnableItemVM : SelectedItemVM<DatasetViewState>
    {
        private bool _IsEnabled = true;
        public SelectedEnableItemVM()
        {
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Returns early on an equal value, so the change notification fires only on a real
                // change.
                if (value == _IsEnabled)
                    return;

                _IsEnabled = value;

                OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }
}
