/*
 * Decides when the main window's device, report, annotation and mouse-mode commands are enabled,
 * and carries out several of them. Each CanExecute handler reads the device list selection or the
 * current report, and nearly all of them also require that the trial has not expired.
 * Single-logger device commands share IsSelectedDeviceReady, and report commands share
 * IsCurrentReportOfType. Executed handlers assume the state their CanExecute approved, so they
 * cast the selection or report without checking its type again. Both Excel commands end in
 * CopyToExcel, which checks the Excel version and sheet limits, asks about a chart, and then
 * exports on a worker thread behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using System.Windows.Input;
using VelleNix.Definitions;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.Charts;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Threading.Tasks;

namespace LORRIRIA
{
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Handles the CanExecute event for the ZeroAirCommand.
        /// </summary>
        private void ZeroAir_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cast assumes every item in the device list is a Device; ToList keeps the selection
            // as one snapshot for the count and the All test below.
            List<Device> selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            // Every selected logger must be a CO2 device with a live COM connection, so a mixed
            // selection disables the command even if some items qualify.
            e.CanExecute = selected.Count > 0
                && IsTechSupportModeEnabled && !Secure.IsTrialExpired
                && selected.All(a => a is ICO2 && a.COMConnected);
            // Marking the event handled stops the CanExecute query from routing further up the
            // element tree.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event for the ZeroAirCommand.
        /// </summary>
        private void ZeroAir_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast to ICO2 relies on ZeroAir_CanExecute having required that every selected
            // item implements it.
            foreach (ICO2 co2 in lstDevices.SelectedItems.Cast<ICO2>())
            {
                co2.TriggerFreshAirCalibration();
            }
        }

        /// <summary>
        /// Handles the CanExecute event for the SensorZeroCommand.
        /// </summary>
        private void ZeroCO2_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<Device> selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            // Uses the same conditions as ZeroAir_CanExecute; the two commands differ only in
            // which calibration they start.
            e.CanExecute = selected.Count > 0
                && IsTechSupportModeEnabled && !Secure.IsTrialExpired
                && selected.All(a => a is ICO2 && a.COMConnected);
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event for the SensorZeroCommand.
        /// </summary>
        private void ZeroCO2_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (ICO2 co2 in lstDevices.SelectedItems.Cast<ICO2>())
            {
                co2.TriggerNitrogenCalibration();
            }
        }

        /// <summary>
        /// Handles the CanExecute event for the BatteryPassivationTest.
        /// </summary>
        private void BatteryPassivationTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<Device> selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            // Each selected logger must be ready and report the passivation-test feature, and
            // tech-support mode must be on.
            e.CanExecute = selected.Count > 0
                && IsTechSupportModeEnabled && !Secure.IsTrialExpired
                && selected.All(a => a.IsReady && a.Features.CanPerformBatteryPassivationTest);
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event for the BatteryPassivationTest.
        /// </summary>
        private void BatteryPassivationTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var device in lstDevices.SelectedItems.Cast<Device_1000R>())
            {
                // Each test runs on its own task that is not awaited, so the handler returns at
                // once and tests on several loggers run concurrently.
                Task.Factory.StartNew(() => device.PassivationTest());
            }
        }

        /// <summary>The device commands on the one selected, ready logger, each with the mode or model its click handler needs.</summary>
        private void ProgramSerial_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The lambda ignores the device; only the window's advanced or serial-set mode
            // decides, after the helper's single-selection and readiness checks.
            e.CanExecute = IsSelectedDeviceReady(d => IsAdvancedModeEnabled || IsSerialSetModeEnabled);
        }

        private void LCDScreenshot_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs both a 2000-series logger and a display, so a 2000-series unit without a
            // display stays disabled.
            e.CanExecute = IsSelectedDeviceReady(d => d is Device_2000Series && d.Features.HasDisplay);
        }

        private void UpdateFirmwareManual_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedDeviceReady(d => IsTechSupportModeEnabled);
        }

        private void WritePressureCoefficients_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedDeviceReady(d => d is PR140);
        }

        private void ApplyEngineeringUnit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedDeviceReady(d => d.Features.HasEngineeringUnits);
        }

        /// <summary>
        /// Succeeds only for exactly one selected device that is ready; because &amp;&amp;
        /// short-circuits, condition runs only on a ready device, and an empty or multiple
        /// selection returns false without calling it.
        /// </summary>
        private bool IsSelectedDeviceReady(Func<Device, bool> condition)
        {
            List<Device> selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            return selected.Count == 1 && selected[0].IsReady && condition(selected[0]) && !Secure.IsTrialExpired;
        }

        /// <summary>Wireless loggers: claim those not mine, release mine, locate (beep) board W loggers.</summary>
        private void Claim_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // OfType skips non-wireless items, so a mixed selection is enabled if at least one
            // wireless logger is not yet mine.
            e.CanExecute = lstDevices.SelectedItems.OfType<MiWiDevice>().Any(d => !d.IsMine) && !Secure.IsTrialExpired;
        }

        private void Release_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The mirror of Claim: enabled when at least one selected wireless logger is already
            // mine.
            e.CanExecute = lstDevices.SelectedItems.OfType<MiWiDevice>().Any(d => d.IsMine) && !Secure.IsTrialExpired;
        }

        private void Locate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = lstDevices.SelectedItems.OfType<BoardWMiWiDevice>().Any() && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the CanExecute event for the ReportPropertiesCommand.
        /// </summary>
        private void ReportPropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever any report is open, whatever its type.
            e.CanExecute = CurrentReport != null && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the Executed event for the ReportPropertiesCommand.
        /// </summary>
        private void ReportPropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ReportPropertiesWindow reportview = new ReportPropertiesWindow();
            reportview.DataContext = CurrentReport;
            reportview.ShowDialog();
        }

        /// <summary>
        /// Handles the CanExecute event for the CopyToExcelCommand.
        /// </summary>
        private void CopyToExcelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            MTReport current = CurrentReport;
            // Requires at least one child with time samples, so a report whose channels are all
            // empty cannot be exported.
            e.CanExecute = current != null
                && current.Children.Count > 0
                && current.Children.Any(d => d.Time.Count > 0)
                && Secure.CurrentUserHasPermission(UserPermissions.CopyDataToExcel)
                && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the Executed event for the CopyToExcelCommand.
        /// </summary>
        private void CopyToExcelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToExcel(false);
        }

        /// <summary>
        /// Handles the CanExecute event for the CopySelectedtoExcelCommand.
        /// </summary>
        private void CopySelectedToExcelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            MTReport current = CurrentReport;

            // Adds to the whole-report check: statistics reports are excluded and the time range
            // must be visible, because the crop uses that range's start and end dates.
            e.CanExecute = current != null
                && current.Type != ReportType.Statistics
                && current.Children.Count > 0
                && current.Children.Any(d => d.Time.Count > 0)
                && current.Children.TimeVisibility
                && Secure.CurrentUserHasPermission(UserPermissions.CopyDataToExcel)
                && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the Executed event for the CopySelectedToExcelCommand.
        /// </summary>
        private void CopySelectedToExcelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTReport current = CurrentReport;
            if (current != null)
            {
                // Min and Max throw on an empty sequence, so this relies on CanExecute having
                // required a child with samples.
                var allVisible = current.Children.Where(a => a.Time.Count > 0);
                // Both recording bounds and the selected dates are converted to UTC so the overlap
                // test compares like with like.
                var start = allVisible.Min(a => a.Time.First().ToUniversalTime());
                var end = allVisible.Max(a => a.Time.Last().ToUniversalTime());
                var beginDate = current.Children.DateRangeVM.StartDate.ToUniversalTime();
                var endDate = current.Children.DateRangeVM.EndDate.ToUniversalTime();


                //Does the selected range of data intersect with any of the recordings?
                if ((beginDate < start && endDate < start) || (beginDate > end && endDate > end))
                {
                    MessageBox.Show(Properties.Resources.NoDataSelectedMessage
                                   , Properties.Resources.NoDataSelectedTitle);
                    return;
                }
                CopyToExcel(true);
            }
        }

        /// <summary>
        /// When crop is true, Helpers.CopyToExcel is asked to limit the export to the selected date
        /// range; when false, the whole report is exported.
        /// </summary>
        private void CopyToExcel(bool crop)
        {
            int maxRows;
            bool export = true;
            bool displayChart = false;
            int excelVer = Helpers.GetExcelVersion();

            //if the excel version is any from 1997 to 2003, the maxRows and MaxCols is: 65536 and 256
            if ((excelVer > 0) && (excelVer < 11))
            {
                MessageBox.Show(Properties.Resources.UnsupportedExcelVersionMessage, Properties.Resources.UnsupportedExcelVersionTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;

            }

            // The limits start at -7 rows and -2 columns and then get the sheet size added:
            // version 11 gives 65536-7 = 65529 rows and 256-2 = 254 columns, and anything else
            // gives 1048569 rows and 16382 columns.
            maxRows = -7;
            int maxCols = -2;

            if (excelVer == 11)
            {
                maxRows += 65536;
                maxCols += 256;
            }
            else
            {
                maxRows += 1048576;
                maxCols += 16384;
            }

            // Statistics reports skip both the column check and the chart prompt, so they export
            // with export still true and displayChart false.
            if (CurrentReport.Type != ReportType.Statistics)
            {
                // Each child of the report counts as one column here, so a graph with 300 channels
                // is refused on a 254-column limit.
                if (CurrentReport.Children.Count > maxCols)
                {
                    MessageBox.Show(string.Format(Properties.Resources.UnableToExportToExcelTooManyColumns, maxCols), Properties.Resources.ExcelColumnLimitExceededTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                MessageBoxResult result = MessageBox.Show(Properties.Resources.ConfirmDisplayChartMessage, string.Empty, MessageBoxButton.YesNoCancel);
                // Yes exports with a chart, No exports without one, and Cancel stops the export.
                export = result != MessageBoxResult.Cancel;
                displayChart = (result == MessageBoxResult.Yes) ? true : false;
            }
            if (export)
            {
                // The culture is read on the UI thread and passed in, so the worker formats with
                // the user's culture and not with its own thread's default.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                MTReport report = CurrentReport; // a dependency property: read on the UI thread, not in the worker

                ObdaLio.ProgressDialog prog = new ObdaLio.ProgressDialog(Properties.Resources.ExportingEllipsis, false);
                prog.Owner = Application.Current.MainWindow;
                prog.SupportsCancellation = false;
                prog.CancelText = Properties.Resources.Cancel;
                prog.IsIndeterminate = true;

                prog.RunWorkerThreadShowDialog(((sender2, e2) =>
                {
                    Helpers.CopyToExcel(report, maxRows, displayChart, crop, culture); // an error reaches prog.Error, shown below
                }));

                // This check runs after RunWorkerThreadShowDialog returns and reports any failure
                // in one message.
                if (prog.Error != null)
                {
                    MessageBox.Show(String.Format(Properties.Resources.UnableToExportToExcelFormat, prog.Error.Message), Properties.Resources.UnableToExport);
                }
            }
        }

        /// <summary>
        /// The ribbon button has been clicked -- mark the button as checked.
        /// </summary>
        private void Button_Click(object sender, ExecuteRoutedEventArgs e)
        {
            (sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).IsChecked = true;
        }

        private void ReportDevicePropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every selected child must be a dataset view and all of them must share a single
            // dataset; an empty selection groups to zero and so disables the command.
            e.CanExecute = CurrentReport != null && CurrentReport.Children != null && CurrentReport.Children.SelectedItems != null &&
                CurrentReport.Children.SelectedItems.All(a => a is DatasetViewState) && CurrentReport.Children.SelectedItems.Select(a => (a as DatasetViewState).Dataset).GroupBy(a => a).Count() == 1
                && !Secure.IsTrialExpired;
        }

        private void ReportDevicePropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses SelectedItem only; CanExecute guaranteed that all selected views share one
            // dataset, so any of them yields the same device.
            DataViewChildrenCollection children = CurrentReport.Children;
            if (children.Count < 1)
            {
                return;
            }

            if (!(children.SelectedItem is DatasetViewState))
            {
                return;
            }

            Device device = (children.SelectedItem as DatasetViewState).Dataset.Device;
            // The dialog takes an array of devices, and here it receives the one device behind the
            // selected dataset.
            DevicePropertiesDialog dialog = new DevicePropertiesDialog(new Device[] { device }) { Owner = Application.Current.MainWindow };
            dialog.ShowDialog();
        }

        #region Annotation Commands

        #region AddPointAnnotation

        /// <summary>
        /// Handles the CanExecute event for the AddPointAnnotationCommand.
        /// </summary>
        private void AddPointAnnotationCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs an unlocked, editable graph with exactly one selected channel and a selected
            // point (index above -1) that has no annotation yet, since annotations are keyed by
            // point index.
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph)
                           && !CurrentReport.IsLocked
                           && CurrentReport.Children != null
                           && !CurrentReport.IsReadOnly
                           && CurrentReport.Children.SelectedItems != null
                           && CurrentReport.Children.SelectedItems.Length == 1
                           && CurrentReport.Children.SelectedItem.SelectedIndex > -1
                           && !CurrentReport.Children.SelectedItem.Annotations.ContainsKey(CurrentReport.Children.SelectedItem.SelectedIndex)
                           && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the Executed event for the AddPointAnnotationCommand.
        /// </summary>
        private void AddPointAnnotationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataViewChildrenCollection children = CurrentReport.Children;
            if (children.Count < 1)
            {
                return;
            }

            // Checking the key again keeps Add from throwing on a duplicate index if the state
            // changed after CanExecute last ran.
            if (!children.SelectedItem.Annotations.ContainsKey(children.SelectedItem.SelectedIndex))
            {
                children.SelectedItem.Annotations.Add(children.SelectedItem.SelectedIndex, new VSAnnotation(children.SelectedItem.SelectedIndex));
            }
        }

        #endregion

        #region AddGraphAnnotation

        /// <summary>
        /// Handles the CanExecute event for the AddGraphAnnotationCommand.
        /// </summary>
        private void AddGraphAnnotationCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike a point annotation, this needs no channel or point selection, only an
            // editable, unlocked graph.
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph)
                           && !CurrentReport.IsLocked
                           && !CurrentReport.IsReadOnly
                           && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Handles the Executed event for the AddGraphAnnotationCommand.
        /// </summary>
        private void AddGraphAnnotationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast relies on CanExecute having required a Graph report.
            MTGraph graph = CurrentReport as MTGraph;
            GraphAnnotation ge = new GraphAnnotation();
            HorizontalAxis axis = graph.Chart.MainHorizontalAxis as HorizontalAxis;
            // The visible X bounds are axis doubles; the axis converts them to tick counts so
            // DateTime arithmetic can find the midpoint.
            DateTime _begin = new DateTime((long)axis.ConvertFromDouble(graph.Chart.Visible.XMin));
            DateTime _end = new DateTime((long)axis.ConvertFromDouble(graph.Chart.Visible.XMax));
            // Halving the span places the annotation mid-screen: a view from 08:00 to 18:00 puts
            // it at 13:00.
            DateTime middle = _begin.AddTicks((_end - _begin).Ticks / 2);
            // The midpoint goes back to an axis double for X, and the Y coordinate is 0.5.
            ge.Position = new Point(axis.ConvertToDouble(middle.Ticks), .5);
            graph.Annotations.Add(ge);
        }

        #endregion

        #region RemoveChannel

        private void RemoveChannelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool canExecute = CurrentReport != null
                              && CurrentReport.Children != null
                              && !CurrentReport.IsLocked
                              && !CurrentReport.IsReadOnly
                              && !Secure.IsTrialExpired;

            if (canExecute)
            {
                // Only dataset views count as channels here; other children are ignored in both
                // totals.
                int totalChannelCount = CurrentReport.Children.OfType<DatasetViewState>().Count();
                int selectedChannelCount = CurrentReport.Children.SelectedItems.OfType<DatasetViewState>().Count();
                // Disabled when nothing is selected or when every dataset channel is selected, so
                // with three channels the user can remove at most two.
                canExecute &= CurrentReport.Children.SelectedItems.Length != 0
                              && selectedChannelCount < totalChannelCount;
            }

            e.CanExecute = canExecute;
        }

        private void RemoveChannelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            # region Remove channel code

            DataViewChildrenCollection children = this.CurrentReport.Children;
            if (children.Count < 1)
            {
                return;
            }

            // This compares against all children, not just dataset views, and refuses to empty the
            // report or remove its only child.
            if (children.Count == 1 || children.SelectedItems.Length == children.Count)
            {
                MessageBox.Show(Properties.Resources.ReportMustContainAtLeastOneChannel, Properties.Resources.CannotRemoveChannel);
                return;
            }


            // ToArray takes a fixed copy, so the audit loop logs exactly the items passed to
            // RemoveMany, whatever the removal does to SelectedItems.
            ViewStateBase[] removed = children.SelectedItems.ToArray();
            children.RemoveMany(removed);

            foreach (ViewStateBase s in removed)
            {
                // Each removed view gets its own audit-trail entry naming the view and the report.
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedChannelFromReportFormat, s.Title, CurrentReport.Title));
            }

            #endregion
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns true if the current report matches any listed type; with no report open, or no
        /// types passed, it returns false.
        /// </summary>
        private bool IsCurrentReportOfType(params ReportType[] types)
        {
            if (CurrentReport == null)
            {
                return false;
            }

            foreach (ReportType type in types)
            {
                if (CurrentReport.Type == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the can execute, is checked and handled in one swoop of the parameter.
        /// </summary>
        private void SetCanExecuteZoom(CanExecuteRoutedEventArgs e, eMouseFunction zoomFunc)
        {
            // Ribbon toggle buttons pass a checkable parameter; without one the method returns and
            // CanExecute stays at its default of false.
            ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter parameter = e.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (parameter == null)
                return;
            // Marking the parameter handled lets the ribbon take the IsChecked value set below.
            parameter.Handled = true;

            if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked)
            {
                // CanExecute is set only on this branch; for a non-graph or locked report it stays
                // false, and the button shows unchecked.
                e.CanExecute = !Secure.IsTrialExpired;
                // The button shows as checked when the graph's current mouse mode matches the one
                // this command selects, so only one mode button in the group appears pressed.
                parameter.IsChecked = (CurrentReport as MTGraph).MouseFunction == zoomFunc;
            }
            else
            {
                parameter.IsChecked = false;
            }
        }

        #region Mouse commands

        private void CursorSelectCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The CursorSelect button is enabled and checked through the shared zoom helper, like
            // the other mouse-mode buttons.
            SetCanExecuteZoom(e, eMouseFunction.CursorSelect);
        }

        private void CursorSelectCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (CurrentReport as MTGraph).MouseFunction = eMouseFunction.CursorSelect;
        }
        #endregion
    }
}
