/*
 * Lists a report's channel view states grouped by channel header, and lets the user show or hide,
 * select, remove and inspect them. Each handler reads the control's DataContext as an MTReport and
 * acts on its Children collection. Edits are blocked when the report is locked, read-only or the
 * trial has expired, either by a CanExecute check or by marking a preview mouse event handled.
 * Visibility changes and channel removals are written to the audit trail. On a DataContext change
 * the grouping is rebuilt and the HeaderMode observer is re-created, so header changes refresh the
 * list.
 */
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Linq;
using VelleNix.Units;

namespace LORRIRIA
{
    public partial class GraphControlWindow : UserControl
    {
        
        /// <summary>
        /// Observer over the current report's Children, kept so its HeaderMode handler can be
        /// unregistered when the DataContext changes; null until a report is first assigned.
        /// </summary>
        private PropertyObserver<DataViewChildrenCollection> _observer;

        public GraphControlWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Group descriptions are cleared before adding, so repeated DataContext changes do not
        /// stack duplicate groupings on ChannelHeaderText.
        /// </summary>
        private void GraphControlWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (GraphItems.Items is ItemCollection list)
            {
                list.GroupDescriptions.Clear();
                list.GroupDescriptions.Add(new PropertyGroupDescription("ChannelHeaderText"));
            }
            
            ResetObserver();
        }

        /// <summary>
        /// The handler on the previous observer is unregistered before replacement, so the old
        /// report's HeaderMode changes stop refreshing this view. If the new DataContext is not an
        /// MTReport, _observer still refers to the old, unregistered observer.
        /// </summary>
        private void ResetObserver()
        {
            if (_observer != null)
            {
                _observer.UnregisterHandler(val => val.HeaderMode);
            }

            if (DataContext != null && DataContext is MTReport report)
            {
                _observer = new PropertyObserver<DataViewChildrenCollection>(report.Children);
                // A HeaderMode change refreshes the default collection view over the item source,
                // so grouping and the displayed items are re-evaluated.
                _observer.RegisterHandler(val => val.HeaderMode, val => CollectionViewSource.GetDefaultView(GraphItems.ItemsSource).Refresh());
            }
        }

        /// <summary>
        /// Copies the clicked row's Visible value to every selected view state, so one checkbox
        /// click in a multi-selection applies to all of them. The clicked row's state comes from
        /// the original source's DataContext. Each selected state gets an audit entry even when its
        /// visibility was already equal.
        /// </summary>
        private void RowCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var report = this.DataContext as MTReport;
            var dsvsToMimic = (e.OriginalSource as FrameworkElement).DataContext as ViewStateBase;

            var viewStates = from viewState in
                    report.Children.Where(a => a.IsSelected)
                             select viewState;

            foreach (ViewStateBase viewState in viewStates)
            {
                viewState.Visible = dsvsToMimic.Visible;
                WriteVisibilityToggleToAuditTrail(viewState.Visible, viewState.Title, report.Title);
            }

            // The view is refreshed for the new visibility, then keyboard focus goes back to the
            // list from the checkbox.
            CollectionViewSource.GetDefaultView(GraphItems.ItemsSource).Refresh();
            GraphItems.Focus();
        }

        /// <summary>
        /// Marking the mouse down handled keeps the header checkbox from toggling at all when the
        /// report cannot be edited.
        /// </summary>
        private void HeaderCheckBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = this.DataContext as MTReport;

            if (Secure.IsTrialExpired || report.IsLocked || report.IsReadOnly)
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Sets the visibility of every view state whose ChannelHeaderText equals the header
        /// checkbox's Tag. A null IsChecked is treated as unchecked.
        /// </summary>
        private void HeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var report = this.DataContext as MTReport;
            var headerBox = sender as CheckBox;
            var isChecked = headerBox.IsChecked ?? false;
            var headerText = headerBox.Tag.ToString();
            
            var viewStates = from viewState in report.Children
                             where viewState.ChannelHeaderText == headerText
                             select viewState;

            // When hiding, the matching states are walked in reverse, so they are hidden and
            // audited from last to first.
            if(!isChecked)
            {
                viewStates = viewStates.Reverse();
            }

            foreach (var viewState in viewStates)
            {
                viewState.Visible = isChecked;
                WriteVisibilityToggleToAuditTrail(viewState.Visible, viewState.Title, report.Title);
            }
            
            GraphItems.Focus();
        }

        /// <summary>
        /// Enabled only when at least one child is selected and the report is neither locked nor
        /// read-only; this check does not consult trial expiry.
        /// </summary>
        private void ToggleVisible_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = this.DataContext as MTReport;
            
            e.CanExecute = 
                report != null 
                && report.Children != null
                && report.Children.Where(a => a.IsSelected).Any()
                && !report.IsLocked
                && !report.IsReadOnly;
        }
        
        /// <summary>
        /// Toggles according to the first selected state only, so mixed selections end up uniform.
        /// For example, selected states visible, hidden, visible: the first is visible, so all
        /// three become hidden.
        /// </summary>
        private void ToggleVisible_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = this.DataContext as MTReport;
            ViewStateBase first = report.Children.Where(a => a.IsSelected).FirstOrDefault();
           
            if(first != null)
            {
                var isVisible = first.Visible;

                foreach (var viewState in report.Children.Where(a => a.IsSelected))
                {
                    viewState.Visible = !isVisible;
                    WriteVisibilityToggleToAuditTrail(viewState.Visible, viewState.Title, report.Title);
                }
            }
        }
        
        private void ManageMathChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            e.CanExecute = GraphItems.HasItems && report != null && !report.IsLocked && !report.IsReadOnly && !Secure.IsTrialExpired;
        }
        
        private void ManageMathChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var mathToolboxDialog = new MathChannelProperties(DataContext as MTReport);
            mathToolboxDialog.ShowDialog();
        }

        /// <summary>
        /// Removal needs a selection and at least one DatasetViewState left afterwards. For
        /// example, with 3 dataset channels and 2 selected, 2 &lt; 3 enables it; with all 3
        /// selected it is disabled.
        /// </summary>
        private void RemoveChannelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            bool canExecute = report != null && report.Children != null && !report.IsLocked && !report.IsReadOnly && !Secure.IsTrialExpired;

            if (canExecute)
            {
                var numberOfChannels = report.Children.OfType<DatasetViewState>().Count();
                var numberOfSelectedChannels = report.Children.SelectedItems.OfType<DatasetViewState>().Count();
                canExecute &= (report.Children.SelectedItems.Length != 0 && numberOfSelectedChannels < numberOfChannels);
            }

            e.CanExecute = canExecute;
        }

        /// <summary>
        /// Before removing, the one-channel rule is checked again against all children, not only
        /// DatasetViewState ones, and an error box is shown instead of removing.
        /// </summary>
        private void RemoveChannelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            var dataViewChildren = report.Children;

            if(dataViewChildren.Count < 1)
                return;

            if (dataViewChildren.Count == 1 || dataViewChildren.SelectedItems.Length == dataViewChildren.Count)
                MessageBox.Show(Properties.Resources.ReportMustContainAtLeastOneChannel, Properties.Resources.CannotRemoveChannel, MessageBoxButton.OK, MessageBoxImage.Error);
            else
            {
                // The selected items are copied to an array first, so the audit loop still has
                // them after the collection has changed.
                var removedItems = dataViewChildren.SelectedItems.ToArray();
                dataViewChildren.RemoveMany(removedItems);
                foreach (var item in removedItems)
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedChannelFromReportFormat, item.Title, report.Title));
            }
        }

        /// <summary>
        /// Requires a DatasetViewState parameter, more than one child, and not every child already
        /// selected.
        /// </summary>
        private void SelectLikeChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            e.CanExecute = report != null && !report.IsLocked && !report.IsReadOnly && report.Children != null && report.Children.Count > 1 && report.Children.SelectedItems.Length != report.Children.Count && e.Parameter is DatasetViewState && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Selects every dataset channel whose sensor unit type equals that of the parameter's
        /// channel; selections already made are kept, not cleared.
        /// </summary>
        private void SelectLikeChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = DataContext as MTReport;
            var dsvs = e.Parameter as DatasetViewState;

            foreach (DatasetViewState datasetViewState in report.Children.OfType<DatasetViewState>().Where(a => a.Channel.SensorUnit.Type == dsvs.Channel.SensorUnit.Type))
                datasetViewState.IsSelected = true;
        }

        private void EditableText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;

            // Only allow editing when the item is already selected
            if (GraphItems.SelectedItem == (sender as FrameworkElement).DataContext
                && e.ClickCount == 1
                && e.ChangedButton == MouseButton.Left
                && !Secure.IsTrialExpired
                && !report.IsLocked && !report.IsReadOnly)
            {
                (sender as EditableText).IsInEditMode = true;
                // Marking the click handled stops it from routing further once edit mode has
                // started.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Blocks the click when editing is not allowed. Otherwise a click without Shift or Ctrl
        /// clears every selection, so only this channel ends up selected; with either key held, the
        /// channel is added to the existing selection.
        /// </summary>
        private void CheckBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var report = DataContext as MTReport;

            if (Secure.IsTrialExpired
                || report.IsLocked
                || report.IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            // Each bitwise test checks whether that key is among the modifiers currently held.
            if ((ModifierKeys.Shift & Keyboard.Modifiers) != ModifierKeys.Shift && (ModifierKeys.Control & Keyboard.Modifiers) != ModifierKeys.Control)
                foreach (ViewStateBase viewState in (DataContext as MTReport).Children)
                    viewState.IsSelected = false;

            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
                return;

            DatasetViewState dsvs = element.DataContext as DatasetViewState;

            if (dsvs != null)
                dsvs.IsSelected = true;
        }
        
        /// <summary>
        /// Enabled only when every selected item is a DatasetViewState and all share one Dataset,
        /// so a single device is shown. An empty selection gives zero groups, which disables it.
        /// </summary>
        private void ReportDevicePropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GraphItems.SelectedItems.OfType<ViewStateBase>().All(a => a is DatasetViewState)
                && GraphItems.SelectedItems.Cast<DatasetViewState>().GroupBy(a => a.Dataset).Count() == 1
                && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Opens the device dialog for the collection's SelectedItem, with the main window as
        /// owner; nothing opens if that item is not a DatasetViewState.
        /// </summary>
        private void ReportDevicePropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataViewChildrenCollection viewStates = (DataContext as MTReport).Children;

            if (viewStates.Count < 1)
                return;

            if (!(viewStates.SelectedItem is DatasetViewState))
                return;

            DevicePropertiesDialog dialog = new DevicePropertiesDialog((viewStates.SelectedItem as DatasetViewState).Dataset.Device)
            {
                Owner = Application.Current.MainWindow,
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// A left click in the list sets SelectedIndex to -1 on every view state of the report.
        /// </summary>
        private void GraphItems_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var report = this.DataContext as MTReport;
            if (report == null)
                return;
            foreach (var viewState in report.Children)
            {
                viewState.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Picks the unhid or hid format from the new visibility, then fills in the channel name
        /// and the report title.
        /// </summary>
        private void WriteVisibilityToggleToAuditTrail(bool visible, string channelName, string reportTitle)
        {
            string formatString;
            if (visible)
                formatString = AuditTrailRes.UnhidChannelInReportFormat;
            else
                formatString = AuditTrailRes.HidChannelInReportFormat;
            Secure.WriteToAuditTrail(string.Format(formatString, channelName, reportTitle));
        }
     }

    #region HasAlarmToBoolConverter Class

    /// <summary>
    /// Shared singleton converter that casts the bound value to AlarmTypes and returns true for any
    /// value other than None.
    /// </summary>
    public sealed class HasAlarmToBoolConverter : IValueConverter
    {
        private static readonly HasAlarmToBoolConverter instance = new HasAlarmToBoolConverter();
        public static HasAlarmToBoolConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (LORRIRIA.Reports.Alarms.AlarmTypes)value != LORRIRIA.Reports.Alarms.AlarmTypes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }

    #endregion
}
