namespace LORRIRIA
{
    using System;
    using MTCommon.Extensions;
    using System.Collections.ObjectModel;
    using System.Linq;

    using System.Windows;
    using System.Windows.Input;

    using VelleNix;
    using VelleNix.Communications;
    using VelleNix.Units;

    using Microsoft.Win32;


    using ActiproSoftware.Windows.Controls.Docking;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;

    using Reports;
    using Reports.DSViewStates;
    using Reports.Grid;
    using Reports.Graph;
    using Reports.Statistics;

    using Security;

    using LORRIRIA.DirectoryClasses;
    using LORRIRIA.Properties;
    using LORRIRIA.UsageStatistics;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Properties

        /// <summary>
        /// Gets all the devices
        /// </summary>
        public ObservableCollection<Device> Devices
        {
            get { return _devices; }
        }

        /// <summary>
        /// Gets the list of possible com ports
        /// </summary>
        private ObservableCollection<ICOMStreamProvider> Providers
        {
            get { return USBSocket.Providers; }
        }

        public DirectoriesViewModel DirectoryVM
        {
            get { return _directoryVM; }
        }

        #endregion Properties

        #region Command Functions

        /// <summary>
        /// Manages whether or not the horizontal autoscrolling command can be executed
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a can execute routed event args</param>
        private void HorizontalAutoscroll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Without a checkable parameter nothing is set, so the command stays disabled. With
            // one, the parameter is marked handled so the ribbon uses the IsChecked given here.
            ICheckableCommandParameter param = e.Parameter as ICheckableCommandParameter;

            if (param != null)
            {
                param.Handled = true;

                bool isEnabled = false;
                if (IsCurrentReportOfType(ReportType.Graph))
                {
                    if (!CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
                    {
                        // Materialised once, because the nested Any below walks it once per
                        // provider.
                        var realTimeDatasets = RealtimeAlarming.RealtimeDatasets.ToList();
                        var graphReport = CurrentReport as MTGraph;

                        var providers = graphReport.Providers.ToList();

                        // Enabled when any dataset shown in the graph belongs to a device whose
                        // serial is in the real-time list. Providers whose view is not a
                        // DatasetViewState give null for the comparison.
                        isEnabled = providers.Any(x => realTimeDatasets.Any(y => y.DatasetSerial == (x.View as Reports.DSViewStates.DatasetViewState)?.Dataset.Device.SerialNumber));
                    }
                }

                if (isEnabled)
                {
                    e.CanExecute = true;
                    param.IsChecked = (CurrentReport as MTGraph).IsHorizontalAutoscrolling;
                }
                else
                {
                    // Cleared when disabled so the toggle never shows an autoscroll state that
                    // cannot be changed.
                    param.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Executes the horizontal autoscrolling command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void HorizontalAutoscroll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTGraph gr = CurrentReport as MTGraph;

            if (gr != null)
            {
                if (gr.IsHorizontalAutoscrolling)
                {
                    gr.DisableHorizontalAutoscrolling();
                }
                else
                {
                    gr.EnableHorizontalAutoscrolling();
                }
            }
        }

        /// <summary>
        /// Manages whether or not the axis management command can be executed
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a can execute routed event args</param>
        private void ManageAxes_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Axis management also needs at least one child item in the graph.
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && CurrentReport.Children.Count > 0 && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Executes the axis management command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void ManageAxes_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTGraph gr = CurrentReport as MTGraph;

            if (gr != null)
            {
                AxisSwitchDialog switchDlg = new AxisSwitchDialog(gr) { Owner = this };
                switchDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Executes the new graph with device data command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void NewGraphCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Creates an empty graph that is not linked to the current report. It is counted and
            // audited as a new graph.
            MTGraph report = new MTGraph();

            var usageStats = StatisticsManager.UsageStats;
            usageStats.NewGraphsCreated = usageStats.NewGraphsCreated + 1;

            GenerateReportWindow(report);

            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewGraph);

            e.Handled = true;
        }

        /// <summary>
        /// Executes the new grid with device data command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void NewGridCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTGrid report = new MTGrid();

            var usageStats = StatisticsManager.UsageStats;
            usageStats.NewDataTablesCreated = usageStats.NewDataTablesCreated + 1;

            GenerateReportWindow(report);

            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewDataTable);

            e.Handled = true;
        }

        /// <summary>
        /// Executes the new statistics command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void NewStatisticsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTStatisticsView report = new MTStatisticsView();

            var usageStats = StatisticsManager.UsageStats;
            usageStats.NewStatisticsCreated = usageStats.NewStatisticsCreated + 1;

            GenerateReportWindow(report);

            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewStatisticsView);

            e.Handled = true;
        }

        /// <summary>
        /// Executes the generate graph report command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void GenerateGraphCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Builds the graph from the current report when there is one; see
            // GenerateReportFromCurrent.
            GenerateReportWindow(ReportType.Graph);

            e.Handled = true;
        }

        /// <summary>
        /// Executes the generate grid report command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void GenerateGridCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GenerateReportWindow(ReportType.Grid);

            e.Handled = true;
        }

        /// <summary>
        /// Executes the generate statistics report command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void GenerateStatisticsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GenerateReportWindow(ReportType.Statistics);

            e.Handled = true;
        }

        /// <summary>
        /// Generates a report window for the specified type and sets it as the current report
        /// </summary>
        /// <param name="type">The type of report to generate</param>
        private void GenerateReportWindow(ReportType type)
        {
            MTReport report = GenerateReportFromCurrent(type);

            GenerateReportWindow(report);
        }

        /// <summary>
        /// Generates a report window for a specified report and sets it as the current report
        /// </summary>
        /// <param name="report">The report to be shown</param>
        private void GenerateReportWindow(MTReport report)
        {
            // First focuses the first tabbed container that already holds a report window, so the
            // new window opens beside the existing reports. The loading screen is shown only when
            // a report is already current. The new window is split into its own pane only when
            // SplitNewReportTab is on.
            ReportWindow window = null;

            //this part sets the new window in the middle of the window, which is what happens when the user tries to create
            //more than 4 new windows
            if (dockSite.PrimaryDockHost.MdiHost is TabbedMdiHost host)
            {
                if (host.Child is SplitContainer splitContainer)
                {
                    TabbedMdiContainer container =
                        splitContainer.Children.OfType<TabbedMdiContainer>().FirstOrDefault(a => a.Windows.OfType<ReportWindow>().Count() > 0);
                    container?.Focus();
                }
            }

            if (CurrentReport != null)
            {
                Helpers.DisplayLoadingScreen(() =>
                {
                    window = CreateWindow(report);
                });
            }
            else
            {
                window = CreateWindow(report);
            }

            if (window != null && Settings.Default.SplitNewReportTab)
            {
                MoveWindowToNewVerticalContainer(window);
            }

            window.Focus();
        }
        
        /// <summary>
        /// Generates a report with data from the current report
        /// </summary>
        /// <param name="type">The type of report to generate</param>
        private MTReport GenerateReportFromCurrent(ReportType type)
        {
            // CurrentReport may be null and is passed to the constructor as it is. A non-null
            // source counts as a linked report in the usage statistics and audit trail; null
            // counts as a new one. A ReportType not listed here returns null.
            MTReport report = null;

            switch (type)
            {
                case ReportType.Graph:
                    {
                        report = new MTGraph(CurrentReport);

                        if (CurrentReport != null)
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.LinkedGraphsCreated = usageStats.LinkedGraphsCreated + 1;

                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewGraphFromReportFormat, CurrentReport.Title));
                        }
                        else
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.NewGraphsCreated = usageStats.NewGraphsCreated + 1;

                            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewGraph);
                        }
                        break;
                    }
                case ReportType.Grid:
                    {
                        report = new MTGrid(CurrentReport);

                        if (CurrentReport != null)
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.LinkedDataTablesCreated = usageStats.LinkedDataTablesCreated + 1;

                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewDataTableFromReportFormat, CurrentReport.Title));
                        }
                        else
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.NewDataTablesCreated = usageStats.NewDataTablesCreated + 1;

                            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewDataTable);
                        }
                        break;
                    }
                case ReportType.Statistics:
                    {
                        report = new MTStatisticsView(CurrentReport);

                        if (CurrentReport != null)
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.LinkedStatisticsCreated = usageStats.LinkedStatisticsCreated + 1;

                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewStatisticsViewFromReportFormat, CurrentReport.Title));
                        }
                        else
                        {
                            var usageStats = StatisticsManager.UsageStats;
                            usageStats.NewStatisticsCreated = usageStats.NewStatisticsCreated + 1;

                            Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewStatisticsView);
                        }
                        break;
                    }
            }
            return report;
        }

        /// <summary>
        /// Moves a report window into a new pane
        /// </summary>
        /// <param name="window">The window to be moved</param>
        private void MoveWindowToNewVerticalContainer(ReportWindow window)
        {
            // At most four panes may hold report windows. At four, the window stays in the
            // container it was created in.
            var splitContainer = (dockSite.PrimaryDockHost.MdiHost as TabbedMdiHost).Child as SplitContainer;

            if (splitContainer != null)
            {
                if (splitContainer.Children.OfType<TabbedMdiContainer>().Count(a => a.Windows.OfType<ReportWindow>().Count() > 0) >= 4)
                {
                    return;
                }
            }

            window.MoveToNewVerticalContainer();

            var workspace = dockSite.PrimaryDockHost.Workspace;

            if (workspace != null)
            {
                // After the split, every split container in the workspace resizes its slots.
                var splitContainers = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetAllDescendants(workspace, typeof(SplitContainer));

                if (splitContainers != null)
                {
                    foreach (var scontainer in splitContainers)
                    {
                        (scontainer as SplitContainer).ResizeSlots();
                    }
                }
            }
        }

        /// <summary>
        /// Manages whether or not the statistics command can be executed
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a can execute routed event args</param>
        private void ManageStatisticsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Statistics) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Executes the statistics command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void ManageStatisticsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsCurrentReportOfType(ReportType.Statistics))
            {
                Window window = new ItemManagementDialog();

                window.DataContext = new StatisticsManagementVM(CurrentReport as MTStatisticsView);
                window.Owner = this;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Manages whether or not the sign command can be executed
        /// </summary>
        private void SignCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Signing needs security on, the permission, and an unsigned, unlocked, writable
            // report. No dataset in the report may still be logging in real time.
            e.CanExecute = Secure.IsEnabled &&
                           CurrentReport != null &&
                           CurrentReport.IsSigned == false &&
                           CurrentReport.IsLocked == false &&
                           CurrentReport.IsReadOnly == false &&
                           Secure.CurrentUserHasPermission(UserPermissions.SignReports) &&
                           !CurrentReport.Children.Datasets.Any(ds => RealtimeAlarming.RealtimeDatasets.Any(rt => rt.DatasetSerial == ds.Device.SerialNumber)) && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Executes the signing
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void SignCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (UIResign(CurrentReport))
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SignedReportFormat, CurrentReport.Title));
            }
        }

        /// <summary>
        /// Manages whether or not the lock command can be executed
        /// </summary>
        private void LockCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Locking requires the report to be signed first, so a report is always signed before
            // it is locked.
            e.CanExecute = Secure.IsEnabled &&
                           CurrentReport != null &&
                           CurrentReport.IsSigned &&
                           !CurrentReport.IsLocked &&
                           Secure.CurrentUserHasPermission(UserPermissions.LockUnlockReports) &&
                           !CurrentReport.Children.Datasets.Any(ds => RealtimeAlarming.RealtimeDatasets.Any(rt => rt.DatasetSerial == ds.Device.SerialNumber)) && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Executes the lock command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void LockCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The audit entry is written only after Lock returns. An InvalidOperationException
            // from Lock is shown to the user, and nothing is audited.
            SimplePasswordDialog dlg = new SimplePasswordDialog(false) { Title = LORRIRIA.Properties.Resources.SetReportPassword };

            if (dlg.ShowDialog() == true)
            {
                try
                {
                    CurrentReport.Lock(dlg.Input);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.LockedReportFormat, CurrentReport.Title));
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.UnableToLockReportFormat, ex.Message), LORRIRIA.Properties.Resources.UnableToLockReportTitle);
                }
            }
        }

        /// <summary>
        /// Manages whether or not the unlock command can be executed
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a can execute routed event args</param>
        private void UnlockCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (Secure.IsEnabled && CurrentReport != null && CurrentReport.IsLocked && Secure.CurrentUserHasPermission(UserPermissions.LockUnlockReports)) && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
        }

        /// <summary>
        /// Executes the unlock command
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a executed routed event args</param>
        private void UnlockCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Checks run in Closing so the password dialog stays open (ev.Cancel) after a wrong
            // password or a cancelled reason. The report is unlocked before the reason is asked
            // for.
            SimplePasswordDialog dlg = new SimplePasswordDialog(true) { Title = LORRIRIA.Properties.Resources.PasswordRequiredToUnlock };

            bool validPass = false;

            dlg.Closing += (s, ev) =>
            {
                if (dlg.DialogResult == true)
                {
                    try
                    {
                        // A false result is turned into the same exception so it takes the
                        // incorrect-password path below.
                        if (!CurrentReport.Unlock(dlg.Input))
                            throw new InvalidOperationException();

                        using (var unlockReasonDialog = new LORRIRIA.Reports.ReasonDialog(LORRIRIA.Properties.Resources.UnlockReason))
                        {
                            unlockReasonDialog.Owner = this;

                            if (unlockReasonDialog.ShowDialog() == true)
                            {
                                var reason = unlockReasonDialog.FirstInput;
                                validPass = true;
                                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.UnlockedReportFormat, CurrentReport.Title) + ": " + reason);
                            }
                            else
                            {
                                ev.Cancel = true;
                                return;
                            }
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        MessageBox.Show(LORRIRIA.Properties.Resources.Unlock_IncorrectPassword, LORRIRIA.Properties.Resources.Unlock_IncorrectPassword_Title);
                        ev.Cancel = true;
                    }
                }
            };

            dlg.ShowDialog();
        }

        /// <summary>
        /// Manages whether or not the cooling flags can be set
        /// </summary>
        /// <param name="sender">The parameter as an object</param>
        /// <param name="e">The parameter as a can execute routed event args</param>
        private void SetCoolingFlags_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !Secure.IsTrialExpired && !CurrentReport.IsLocked &&
                CurrentReport.Children.Count > 0 && !CurrentReport.IsReadOnly && CurrentReport.Children.Datasets.Count() > 0 &&
                CurrentReport.Children.Any(vs => vs.Unit.Type == UnitType.Temperature && !(vs.Unit is EngineeringUnit));
        }

        /// <summary>
        /// Sets the cooling flags
        /// </summary>
        private void SetCoolingFlags_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog edits a copy, which replaces the report's flags only on OK. Cancel leaves
            // the report unchanged.
            CoolingFlagCollection CoolingFlags;
            if (CurrentReport.CoolingFlags == null)
            {
                // CanExecute ensures at least one non-engineering temperature child exists. The
                // last such child supplies the unit.
                Temperature EngUnit = CurrentReport.Children.Last(a => a.Unit.Type == UnitType.Temperature && !(a.Unit is EngineeringUnit)).Unit as Temperature;

                CoolingFlags = new CoolingFlagCollection(EngUnit);
            }
            else
            {
                CoolingFlags = CurrentReport.CoolingFlags.DeepCopy();
            }

            if (CoolingFlags.Flags.Count == 0)
            {
                // An empty collection gets one starter flag named with the Flag resource plus "1",
                // at 50.0.
                CoolingFlags.Flags.Add(new CoolingFlag(CoolingFlagsRes.Flag + (CoolingFlags.Flags.Count + 1), 50.0));
            }

            CoolingFlagsDialog dlg = new CoolingFlagsDialog(CoolingFlags) { Owner = this, EditingDefault = false};

            if (dlg.ShowDialog() == true)
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.EditedCoolingFlagsForReportFormat, CurrentReport.Title));
                // The enable/disable entry is written only when an existing collection's
                // DisplayFlags changed. A first-time collection logs only the edit.
                if (CurrentReport.CoolingFlags != null && CurrentReport.CoolingFlags.DisplayFlags != CoolingFlags.DisplayFlags)
                {
                    string flagFormat = CoolingFlags.DisplayFlags
                              ? AuditTrailRes.EnabledCoolingFlagsForReportFormat
                              : AuditTrailRes.DisabledCoolingFlagsForReportFormat;

                    Secure.WriteToAuditTrail(string.Format(flagFormat, CurrentReport.Title));
                }

                // Assigned before recalculation so RecalculateCoolingFlags works on the edited
                // collection.
                CurrentReport.CoolingFlags = CoolingFlags;
                CurrentReport.RecalculateCoolingFlags(true);
            }
        }

        #endregion Command Functions
    }
}
