/*
 * Shows a report folder in a directory tree and runs the report commands for it. The first read of
 * Reports loads the folder's reports from the database and wraps each one in a preview view model.
 * After that, the view model follows the directory's Reports association events, so added or
 * removed reports show up in the collection. InitializeCommandsInternal builds the folder menu and
 * the per-report commands, which all act on SelectedSets when they execute. It packs the report
 * commands into _childCommands, which every preview view model receives; previews built before
 * that method runs get a null command set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Objects.DataClasses;
using System.Collections.ObjectModel;
using System.ComponentModel;

using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using ObdaLio.Helpers;
using LORRIRIA.Properties;
using VelleNix;


namespace LORRIRIA.DirectoryClasses
{
    public class RPTDirectoryViewModel : DBDirectoryViewModel
    {
        public RPTDirectoryViewModel(RPTDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {

        }

        #region Commands

        /// <summary>
        /// Null until InitializeCommandsInternal assigns it.
        /// </summary>
        private CommandViewModel _openReportsCommand;
        public CommandViewModel OpenReportsCommand
        {
            get { return _openReportsCommand; }
            private set { _openReportsCommand = value; }
        }

        private CommandViewModel _deleteReportsCommand;
        public CommandViewModel DeleteReportsCommand
        {
            get
            {
                if (_deleteReportsCommand == null)
                {
                    // Built on first read; InitializeCommandsInternal reads this property when
                    // building _childCommands, so the command exists from then on at the latest.
                    // The Cast requires every selected item to be a ReportDBPreviewViewModel,
                    // since Cast throws on any other IReportPreview type.
                    _deleteReportsCommand = new CommandViewModel(
                                                new RelayCommand(
                                                    val =>
                                                    {
                                                        UIResponseHelpers.ConfirmReportDelete(
                                                            SelectedSets.Cast<ReportDBPreviewViewModel>().Select(a => a.Report).ToArray(),
                                                            this.Directory is RPTRecycleDirectory);
                                                    },
                                                    Delete_CanExecute),
                                                Resources.Delete);
                    LocalizationHelpers.BindLocalizedStringToObject(_deleteReportsCommand, "DeleteMenuItemString", "Name");
                }

                return _deleteReportsCommand;
            }
        }

        /// <summary>
        /// Command set shared by every report preview in this folder; it is passed as-is into each
        /// ReportDBPreviewViewModel.
        /// </summary>
        protected CommandsViewModel _childCommands;

        private CommandViewModel _reportPropertiesCommand;
        public CommandViewModel ReportPropertiesCommand
        {
            get { return _reportPropertiesCommand; }
            private set { _reportPropertiesCommand = value; }
        }

        #endregion Commands

        #region Public Properties

        /// <summary>
        /// Stays null until Reports is first read; the event handler below relies on it being set
        /// before the subscription exists.
        /// </summary>
        protected ObservableCollection<ReportDBPreviewViewModel> _sets;

        /// <summary>
        /// Selection that every report command reads at execution time; the setter raises a change
        /// only when a different collection instance is assigned.
        /// </summary>
        private ObservableCollection<IReportPreview> _SelectedSets = new ObservableCollection<IReportPreview>();
        public ObservableCollection<IReportPreview> SelectedSets
        {
            get
            {
                return _SelectedSets;
            }
            set
            {
                if (value != _SelectedSets)
                {
                    _SelectedSets = value;
                    OnPropertyChanged("SelectedSets");
                }
            }
        }

        public RPTDirectory Directory
        {
            get { return this._directory as RPTDirectory; }
        }

        public virtual ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {
            get
            {
                // The null check makes loading and the event subscription happen once per view
                // model, on the first read.
                if (_sets == null)
                {
                    if (Directory.CanLoadReports())
                    {
                        MTDB.PopulateFolder(this._directory);
                    }
                    _sets = new ObservableCollection<ReportDBPreviewViewModel>(
                        MTDB.GetReportsFromDirectory(Directory).Select(val => new ReportDBPreviewViewModel(val, this._childCommands)).ToList());

                    Directory.Reports.AssociationChanged += this.Reports_AssociationChanged;
                }

                // Each read returns a new read-only wrapper over the same _sets, so bindings see
                // later adds and removes through it.
                return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_sets);
            }
        }

        void Reports_AssociationChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:

                    // The view model is built on the raising thread, but the add to _sets is
                    // queued on the UI dispatcher and happens after this handler returns.
                    var newDS = new ReportDBPreviewViewModel(e.Element as Report, this._childCommands);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            this._sets.Add(newDS);
                            this.OnPropertyChanged("Reports");

                        }));

                    // The folder is expanded immediately, before the queued add has run.
                    this.IsExpanded = true;

                    break;

                case CollectionChangeAction.Remove:
                    // Matches by report reference against _sets as it stands now. Suppose a report
                    // is added and then removed before the dispatcher runs the queued add: it is
                    // not found here, so it stays in the list.
                    var model = _sets.FirstOrDefault(a => a.Report == (e.Element as Report));

                    if (model != null)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                _sets.Remove(model);
                                this.OnPropertyChanged("Reports");
                            }));
                    }
                    break;


                // Refresh and any other action leave _sets unchanged.
                case CollectionChangeAction.Refresh:

                    break;

                default:
                    break;
            }


        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The folder menu gets the base items first, then a null entry, then the delete-folder
        /// item.
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();

            _menuItems.Add(null);


            // Deleting the folder moves it to the recycle bin instead of removing it, and the
            // command is enabled only while CanDeleteFolder is true.
            var del = new CommandViewModel(new RelayCommand(
                                            nullObj => { MTDB.MoveReportFolderToRecycleBin(this.Directory); },
                                            nullObj => this.CanDeleteFolder),
                                            Resources.DeleteFolder);

            LocalizationHelpers.BindLocalizedStringToObject(del, "DeleteFolderMenuItemString", "Name");

            _menuItems.Add(del);

            OpenReportsCommand = new CommandViewModel(new RelayCommand(
                                                        val => this.OpenReports(SelectedSets.ToArray()),
                                                        Open_CanExecute),
                                                        Resources.OpenReport);
            LocalizationHelpers.BindLocalizedStringToObject(OpenReportsCommand, "OpenReportMenuItemString", "Name");


            var moveReport = new CommandViewModel(new RelayCommand(
                                                        val => this.MoveReports(SelectedSets.ToArray()),
                                                        Move_CanExecute),
                                                        Resources.MoveToFolder);
            LocalizationHelpers.BindLocalizedStringToObject(moveReport, "NewFolderButtonText", "Name");

            // Uses only the first selected item; Rename_CanExecute enables it only when exactly
            // one item is selected.
            var renameReport = new CommandViewModel(new RelayCommand(
                                            val => this.RenameReport(SelectedSets[0]),
                                            Rename_CanExecute),
                                            Resources.RenameReport);

            LocalizationHelpers.BindLocalizedStringToObject(renameReport, "RenameMenuItemString", "Name");

            var saveReport = new CommandViewModel(new RelayCommand(
                                                        val => this.SaveReportsToFiles(SelectedSets.ToArray()),
                                                        SaveToFile_CanExecute),
                                                        Resources.SaveToFile);
            LocalizationHelpers.BindLocalizedStringToObject(saveReport, "SaveToFileMenu", "Name");

            // Enabled only for a single selection, so First always finds an item.
            ReportPropertiesCommand = new CommandViewModel(new RelayCommand(
                                                            val => this.ViewProperties(SelectedSets.First()),
                                                            val => this.SelectedSets.Count == 1),
                                                            Resources.ViewProperties);
            LocalizationHelpers.BindLocalizedStringToObject(ReportPropertiesCommand, "ReportPropertiesMenuItemString", "Name");

            // The order here is the order the preview commands are passed in; reading
            // DeleteReportsCommand creates it if it does not exist yet.
            _childCommands = new CommandsViewModel(OpenReportsCommand, moveReport, renameReport, null, saveReport, null, DeleteReportsCommand);
        }

        /// <summary>
        /// Shows the properties window modally with the preview as its data context; the dialog
        /// result is not used.
        /// </summary>
        private void ViewProperties(IReportPreview report)
        {
            var window = new ReportPropertiesWindow();
            window.DataContext = report;
            var result = window.ShowDialog();
        }

        /// <summary>
        /// Every selected report is passed to the main window while a loading screen is shown.
        /// </summary>
        private void OpenReports(IEnumerable<IReportPreview> toOpen)
        {

            // Loop through all selected sets
            Helpers.DisplayLoadingScreen(() =>
            {
                foreach (var set in toOpen)
                {
                    MainWindowRef.CheckDisplayReport(set.GetReport());
                }
            });
        }

        /// <summary>
        /// The items are handed to the chosen folder's CopyObjectsHere only when the dialog returns
        /// true; cancel or close does nothing.
        /// </summary>
        private void MoveReports(IEnumerable<IReportPreview> models)
        {
            var window = new TreeViewSelectWindow(false, true);
            var result = window.ShowDialog();
            if (result.HasValue && result.Value)
                window.SelectedDirectory.CopyObjectsHere(models);
        }

        /// <summary>
        /// Opens a dialog prefilled with the current title. On OK it writes the new title by
        /// database key, purges the cached report and reloads the folder's report objects.
        /// </summary>
        private void RenameReport(IReportPreview model)
        {
            MTReport report = model.GetReport();

            var input = new InputDialog(Resources.EnterNewReportNameColon, Resources.EnterNewReportName, report.Title);

            if (input.ShowDialog().Value)
            {
                MTDB.ChangeReportTitle(report.DatabaseKey, input.Input);
                report.PurgeFromCache();
                ReloadReports();
            }
        }

        /// <summary>
        /// Saving stops at the first report whose UISave returns false. For example, with three
        /// selected and the second returning false, the third is never offered.
        /// </summary>
        private void SaveReportsToFiles(IEnumerable<IReportPreview> models)
        {
            foreach (var model in models)
            {
                if (!model.GetReport().UISave())
                    break;
            }
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Raises a change notification only; no data is reloaded.
        /// </summary>
        internal void ForceRefresh()
        {
            this.OnPropertyChanged("Reports");
        }

        /// <summary>
        /// Refreshes the existing entity objects from the database and notifies bindings; _sets is
        /// not rebuilt, so membership changes arrive only through AssociationChanged.
        /// </summary>
        internal void ReloadReports()
        {
            //First see if a refresh makes sense.
            if (Directory == null || Directory.Reports == null) return;

            MTDB.RefreshObjects(Directory.Reports);

            this.OnPropertyChanged("ReportDescs");
            this.OnPropertyChanged("Reports");
        }

        internal void RefreshReport(MTReport report)
        {
            // Reading Reports may trigger the first database load; the match is by DatabaseKey,
            // not by reference.
            var report2refresh = this.Reports.FirstOrDefault(a => (a as ReportDBPreviewViewModel).DatabaseKey == report.DatabaseKey);

            if (report2refresh == null)
                return;

            MTDB.RefreshObjects(report2refresh.Report);

            this.OnPropertyChanged("Reports");
        }

        #endregion Internal Methods

        #region Private Methods


        /// <summary>
        /// The recycle type is tested first; any other child goes through 'as', which yields null
        /// for a type that is not an RPTDirectory.
        /// </summary>
        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            if (child is RPTRecycleDirectory)
                return new RPTRecycleDirectoryViewModel(child as RPTRecycleDirectory, this);
            if (child is RPTCollectionDirectory)
                return new RPTCollectionDirectoryViewModel(child as RPTCollectionDirectory, this);

            return new RPTDirectoryViewModel(child as RPTDirectory, this);
        }

        #endregion Private Methods

        #region Delegates

        /// <summary>
        /// Needs a selection, an unexpired trial and the MoveDeleteReports permission;
        /// Move_CanExecute uses the same rule.
        /// </summary>
        protected virtual bool Delete_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
        }

        protected virtual bool Open_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired;
        }

        protected virtual bool Move_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
        }

        protected virtual bool Rename_CanExecute(object obj)
        {
            // Needs exactly one item that is not locked by a signing user and not already open in
            // the main window, plus an unexpired trial and the MoveDeleteReports permission.
            return SelectedSets.Count == 1
                && (SelectedSets[0].SignedUser == null || !SelectedSets[0].SignedUser.IsLocked)
                // Check and see if it's open, don't let them rename an open report.
                && !new List<MTReport>(MainWindow.OpenReports).Any(r => r.DatabaseKey == (this.SelectedSets[0] as IHaveDatabaseKey).DatabaseKey)
                && !Secure.IsTrialExpired
                && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
        }

        /// <summary>
        /// Uses the SavePrintDatasets permission instead of MoveDeleteReports.
        /// </summary>
        protected virtual bool SaveToFile_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets);
        }

        #endregion Delegates


        /// <summary>
        /// Adds the MoveDeleteReports permission on top of the base rule.
        /// </summary>
        public override bool CanDeleteFolder
        {
            get
            {
                return base.CanDeleteFolder
                    && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
            }
        }

        /// <summary>
        /// Database previews are moved into this folder, file previews are stored through
        /// DBTables.Report.Put, and any other object type is ignored.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            foreach (ReportDBPreviewViewModel val in o.OfType<ReportDBPreviewViewModel>())
                MTDB.MoveReport(val.Report, Directory);

            foreach (ReportFilePreviewViewModel val in o.OfType<ReportFilePreviewViewModel>())
                DBTables.Report.Put(val.GetReport());
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            // Besides the base rule, the target must be an RPTDirectoryViewModel or a subclass,
            // such as the recycle or hidden-root view models.
            return base.CanCopyHere(folder)
                && !Secure.IsTrialExpired
                && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports)
                && folder is RPTDirectoryViewModel;
        }
    }
}
