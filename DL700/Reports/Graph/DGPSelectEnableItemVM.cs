using VelleNix.Units;
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A view-model representing a <see cref="DataGraphProvider"/> that can be selected and enabled
    /// </summary>
    public class DGPSelectEnableItemVM : SelectedItemVM2<DataGraphProvider>
    {
        private bool _IsEnabled;

        #region Constructors

        public DGPSelectEnableItemVM(DataGraphProvider item, bool isSelected = false, bool isEnabled = true) : base(item, isSelected)
        {
            _IsEnabled = isEnabled;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the item is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Returning early on an unchanged value means the change notification is raised
                // only when IsEnabled actually changes.
                if (value == _IsEnabled)
                    return;
                _IsEnabled = value;
                // The name passed here must stay identical to the property name if the property is
                // renamed.
                this.OnPropertyChanged("IsEnabled");
            }
        }

        #endregion Properties
    }
}
