/*
 * User control that receives a bindable list of units and writes the unit the user picks into its
 * data context, which must be a SingleUnitDoubleStatistic.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    public partial class DoubleUnitDoubleTemplate : UserControl
    {
        #region Construction, Destruction
        public DoubleUnitDoubleTemplate()
        {
            InitializeComponent();
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Registered with a null default, so the list is empty until a binding or caller sets it.
        /// </summary>
        public static readonly DependencyProperty AvailableUnitsProperty = DependencyProperty.Register(
            "AvailableUnits", typeof(ObservableCollection<Unit>), typeof(DoubleUnitDoubleTemplate),
            new UIPropertyMetadata(null));

        public ObservableCollection<Unit> AvailableUnits
        {
            get { return (ObservableCollection<Unit>)GetValue(AvailableUnitsProperty); }
            set { SetValue(AvailableUnitsProperty, value); }
        }
        #endregion

        #region Events
        private void unitSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item is used, and a selection that adds nothing leaves
            // the unit alone. If the item is not a Unit, null is assigned. A DataContext of
            // another type makes the cast null and the assignment throw.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                (DataContext as SingleUnitDoubleStatistic).Unit = e.AddedItems[0] as Unit;
            }
        }
        #endregion
    }
}
