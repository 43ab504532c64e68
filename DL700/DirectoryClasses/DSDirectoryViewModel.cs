/*
 * A tree-node view model for one dataset folder. It builds the folder's context menu and a shared
 * command set for its dataset previews, and loads the folder's datasets into preview view models
 * the first time they are read. It then keeps that list in step with the entity collection through
 * its AssociationChanged event. Open, report, move and delete commands act on SelectedSets. The
 * move and delete guards also require an unexpired trial, the MoveDeleteDatasets permission, and
 * that no affected dataset is listed in RealtimeAlarming.RealtimeDatasets.
 */
using VelleNix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Windows;
using LORRIRIA.Database;
using ObdaLio;
using ObdaLio.Helpers;
using System.Collections.ObjectModel;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using VelleNix.Units;
using LORRIRIA.Reports.Graph;
namespace LORRIRIA.DirectoryClasses
{
    public class DSDirectoryViewModel : DBDirectoryViewModel
    {
        #region Methods

        /// <summary>
        /// Command set handed to every DatasetPreviewViewModel this folder creates. Previews built
        /// before InitializeCommandsInternal runs would receive null.
        /// </summary>
        protected CommandsViewModel _childCommands;

        private CommandViewModel _deleteDatasetsCommand;
        private CommandViewModel _OpenDatasetsCommand;

        /// <summary>
        /// Stays null until Datasets is first read, and that null is what marks the folder as not
        /// yet loaded.
        /// </summary>
        ObservableCollection<DatasetPreviewViewModel> _sets;
        /// <summary>
        /// Starts as an empty collection, so the guards' SelectedSets.Count checks work before any
        /// selection is set.
        /// </summary>
        ObservableCollection<DatasetPreviewViewModel> _SelectedSets = new ObservableCollection<DatasetPreviewViewModel>();

        public DSDirectoryViewModel(DSDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();
            // A null entry is placed between the base menu items and this folder's delete command.
            _menuItems.Add(null);

            // Deleting the folder moves it to the recycle folder through MTDB rather than removing
            // it outright.
            CommandViewModel deleteFolder = new CommandViewModel(new RelayCommand(nullObj => MTDB.MoveDSFolderToRecycle(Directory), DeleteFolder_CanExecute), Properties.Resources.DeleteFolder);
            LocalizationHelpers.BindLocalizedStringToObject(deleteFolder, "DeleteFolder", "DataDirectory");

            _menuItems.Add(deleteFolder);

            OpenDatasetsCommand = new CommandViewModel(new RelayCommand(OnOpen, CanOpen), Properties.Resources.Open);
            LocalizationHelpers.BindLocalizedStringToObject(OpenDatasetsCommand, "OpenDatasets", "DataDirectory");
            // ToArray copies the selection before the dialog opens, so the datasets moved are the
            // ones selected when the command ran.
            CommandViewModel moveToFolder = new CommandViewModel(new RelayCommand(val => MoveDatasets(SelectedSets.ToArray()), Move_CanExecute), Properties.Resources.MoveToFolder);
            LocalizationHelpers.BindLocalizedStringToObject(moveToFolder, "MoveDatasets", "DataDirectory");
            // The chosen report arrives as val. AddSetToReport falls back to the main window's
            // current report when val is not an MTReport.
            OpenReportsCommandViewModel addToReport = new OpenReportsCommandViewModel(val => AddSetToReport(val));
            LocalizationHelpers.BindLocalizedStringToObject(addToReport, "AddToExistingReport", "DataDirectory");
            CommandViewModel displayGraph = new CommandViewModel(new RelayCommand(val => this.OpenDatasets(ReportType.Graph, SelectedSets.ToArray()), CanOpen), LORRIRIA.Properties.Resources.Graph);
            LocalizationHelpers.BindLocalizedStringToObject(displayGraph, "DisplayGraph", "DataDirectory");
            CommandViewModel displayTable = new CommandViewModel(new RelayCommand(val => this.OpenDatasets(ReportType.Grid, SelectedSets.ToArray()), CanOpen), LORRIRIA.Properties.Resources.DataTable);
            LocalizationHelpers.BindLocalizedStringToObject(displayTable, "DisplayTable", "DataDirectory");
            CommandViewModel displayStatistics = new CommandViewModel(new RelayCommand(val => this.OpenDatasets(ReportType.Statistics, SelectedSets.ToArray()), CanOpen), LORRIRIA.Properties.Resources.StatisticsView);
            LocalizationHelpers.BindLocalizedStringToObject(displayStatistics, "DisplayStatistics", "DataDirectory");
            // Running this parent command does nothing itself. It only groups the graph, table and
            // statistics commands, each of which opens a new report of that type, and all four
            // share CanOpen.
            CommandViewModel addToNewReport = new CommandViewModel(new RelayCommand(a => { }, CanOpen), LORRIRIA.Properties.Resources.AddToNewReport, new CommandViewModel[] { displayGraph, displayTable, displayStatistics });
            LocalizationHelpers.BindLocalizedStringToObject(addToNewReport, "AddToNewReport", "DataDirectory");

            // Reading DeleteDatasetsCommand here creates it. The null entries fall between the
            // command groups.
            _childCommands = new CommandsViewModel(this.OpenDatasetsCommand, addToReport, addToNewReport, null, moveToFolder, null, this.DeleteDatasetsCommand);
        }

        private void OnOpen(object sender)
        {
            // The plain Open command always creates a graph report.
            OpenDatasets(ReportType.Graph, SelectedSets.ToArray());
        }

        private void OnDelete(object sender)
        {
            // The flag is true only when this folder is a DSRecycleDirectory.
            bool deleteFolder = (Directory is DSRecycleDirectory);
            UIResponseHelpers.ConfirmDatasetDelete(SelectedSets.Select(a => a.Dataset).ToArray(), deleteFolder);
        }

        private bool CanDelete(object sender)
        {
            // For example, if two datasets are selected and one has a DatasetID equal to the
            // DatabaseKey of a realtime alarming dataset, delete is disabled.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && SelectedSets.Count > 0 && SelectedSets.All(ds => !RealtimeAlarming.RealtimeDatasets.Any(rad => rad.Dataset.DatabaseKey == ds.Dataset.DatasetID));
        }

        private bool DeleteFolder_CanExecute(object sender)
        {
            // Checks every dataset in the folder, not the selection, and reading Datasets here
            // loads the folder if it was not loaded yet. An empty folder passes the realtime
            // check, because All returns true.
            return !(this._directory.IsReadOnly) && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && Datasets.All(ds => !RealtimeAlarming.RealtimeDatasets.Any(rad => rad.Dataset.DatabaseKey == ds.Dataset.DatasetID));
        }

        protected virtual bool CanOpen(object sender)
        {
            // Opening needs no permission, only a non-empty selection and an unexpired trial.
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired;
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // Any child that is not a recycle directory is cast with as, so a child that is not a
            // DSDirectory reaches the constructor as null.
            if (child is DSRecycleDirectory)
                return new DSRecycleDirectoryViewModel(child as DSRecycleDirectory, this);
            else
                return new DSDirectoryViewModel(child as DSDirectory, this);
        }

        #endregion

        /// <summary>
        /// Gets a command that opens an offline Dataset.
        /// </summary>
        public CommandViewModel OpenDatasetsCommand
        {
            get { return _OpenDatasetsCommand; }
            private set { _OpenDatasetsCommand = value; }
        }

        /// <summary>
        /// Gets a command that deletes an offline dataset.
        /// </summary>
        public CommandViewModel DeleteDatasetsCommand
        {
            get
            {
                if (_deleteDatasetsCommand == null)
                {
                    _deleteDatasetsCommand = new CommandViewModel(new RelayCommand(OnDelete, CanDelete), Properties.Resources.Delete);

                    LocalizationHelpers.BindLocalizedStringToObject(_deleteDatasetsCommand, "DeleteDatasets", "DataDirectory");
                }
                return _deleteDatasetsCommand;
            }
        }

        public ObservableCollection<DatasetPreviewViewModel> SelectedSets
        {
            get { return _SelectedSets; }
            set
            {
                // Reference comparison, so assigning the same collection raises no change
                // notification.
                if (value == _SelectedSets)
                    return;

                _SelectedSets = value;
                OnPropertyChanged("SelectedSets");
            }
        }

        public DSDirectory Directory
        {
            // Null when _directory is not a DSDirectory.
            get { return _directory as DSDirectory; }
        }

        public virtual ReadOnlyObservableCollection<DatasetPreviewViewModel> Datasets
        {
            get
            {
                if (_sets == null)
                {
                    // The database load runs only when the directory allows it. Otherwise the
                    // previews are built from whatever Directory.Datasets already holds.
                    if (Directory.CanLoadDatasets())
                        MTDB.PopulateFolder(_directory);

                    _sets = new ObservableCollection<DatasetPreviewViewModel>(Directory.Datasets.Select(val => new DatasetPreviewViewModel(val, _childCommands)).ToList());
                    // This subscription happens only once, because it sits inside the _sets ==
                    // null branch.
                    Directory.Datasets.AssociationChanged += new CollectionChangeEventHandler(Datasets_AssociationChanged);
                }

                // Each read returns a new read-only wrapper, but all wrappers share _sets, so
                // later adds and removes show through them.
                return new ReadOnlyObservableCollection<DatasetPreviewViewModel>(_sets);
            }
        }

        internal void ReloadDatasets()
        {
            if (Directory != null && Directory.Datasets != null)
            {
                // _sets is not rebuilt here. It changes only through Datasets_AssociationChanged,
                // and this method just refreshes the entities and raises the change notices.
                MTDB.RefreshObjects(Directory.Datasets);
                OnPropertyChanged("Datasets");
                OnPropertyChanged("Children");
            }
        }

        internal void RefreshDataset(VelleNix.Dataset dataset)
        {
            var key = dataset as IHaveDatabaseKey;

            // Reading Datasets loads the folder if needed. When no preview matches the key,
            // nothing is refreshed.
            var ds = Datasets.FirstOrDefault(a => a.Dataset.DatasetID == key.DatabaseKey);

            if (ds == null)
                return;

            MTDB.RefreshObjects(new[] { ds.Dataset });
        }

        private void Datasets_AssociationChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    {
                        var newDS = new DatasetPreviewViewModel(e.Element as LORRIRIA.Database.Dataset, _childCommands);
                        // Invoke makes the change on the application dispatcher's thread, the one
                        // that owns the bound collection, and the node is expanded so the new
                        // dataset is visible.
                        Application.Current.Dispatcher.Invoke((Action)(() => _sets.Add(newDS)));
                        IsExpanded = true;
                    }
                    break;
                case CollectionChangeAction.Remove:
                    {
                        // First throws InvalidOperationException when no preview wraps the removed
                        // entity.
                        DatasetPreviewViewModel model = _sets.First(a => a.Dataset == (e.Element as LORRIRIA.Database.Dataset));
                        Application.Current.Dispatcher.Invoke((Action)(() => _sets.Remove(model)));
                    }
                    break;
                case (CollectionChangeAction.Refresh):
                    break;
            }

            // Raised for every action, Refresh included.
            OnPropertyChanged("Datasets");
        }

        private void AddSetToReport(object objReport)
        {
            var report = objReport as MTReport;
            if (report == null)
                report = (Application.Current.MainWindow as MainWindow).CurrentReport;

            if (report != null)
            {
                // Collects the unit types that no existing report child shows yet, so graph axes
                // can be autoscaled for them afterwards. The same type can be added more than once
                // when several datasets bring it.
                List<UnitType> unitTypes = new List<UnitType>();
                foreach (DatasetPreviewViewModel val in SelectedSets)
                {
                    try
                    {
                        // Each dataset is fetched again by ID. An ArgumentException skips only
                        // that dataset and the loop goes on with the rest.
                        VelleNix.Dataset dataset = VelleNix.Dataset.Fetch(val.Dataset.DatasetID);
                        // units is evaluated when Any runs, before AddDataset. For example, if the
                        // report already has a child with a temperature ViewBaseUnit and the
                        // dataset has temperature and pressure channels, only the pressure type is
                        // recorded.
                        var units = dataset.Device.Channels.Select(a => a.SensorUnit).Where(u => !report.Children.Any(a => a.ViewBaseUnit.Type == u.Type));

                        if(units.Any())
                            unitTypes.AddRange(units.Select(a => a.Type));

                        report.AddDataset(dataset.PrepareForDisplay());
                    }
                    catch (System.ArgumentException)
                    { }
                }

                // Only graph reports are zoomed and autoscaled. Other report types just receive
                // the datasets.
                var graph = report as MTGraph;

                if (graph != null)
                {
                    graph.ZoomAll();

                    foreach (var unitType in unitTypes)
                    {
                        graph.AutoscaleAxisOfType(unitType);
                    }
                }
            }
        }

        private void MoveDatasets(IEnumerable<DatasetPreviewViewModel> models)
        {
            TreeViewSelectWindow window = new TreeViewSelectWindow(true, false);

            var result = window.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true goes on to the move.
            if (result.HasValue && result.Value)
            {
                // For a DSDirectoryViewModel target, CopyObjectsHere moves each preview's dataset
                // with MTDB.MoveDataset.
                window.SelectedDirectory.CopyObjectsHere(models);
            }
        }

        protected virtual bool Move_CanExecute(object obj)
        {
            // Same guard as CanDelete.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && SelectedSets.Count > 0 && SelectedSets.All(ds => !RealtimeAlarming.RealtimeDatasets.Any(rad => rad.Dataset.DatabaseKey == ds.Dataset.DatasetID));
        }

        private void OpenDatasets(ReportType reportType, IEnumerable<DatasetPreviewViewModel> models)
        {
            Helpers.DisplayLoadingScreen(() =>
              {
                  MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                  try
                  {
                      // The fetches run inside ToList within the try, so a failed fetch is logged
                      // the same way as a failed report creation.
                      mainWindow.CreateAndDisplayReportFromDatasets(reportType, models.Select(a => VelleNix.Dataset.Fetch(a.Dataset.DatasetID)).ToList());
                  }
                  catch (Exception ex)
                  {
                      // Errors are written to the main window's log instead of being rethrown out
                      // of the loading screen.
                      mainWindow.AppendLogError(new MTError(LORRIRIA.Properties.Resources.UnableToLoadDataset, ex, null, ex.Message));
                  }
              });
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            // The realtime check runs on the datasets of the folder passed in, and reading its
            // Datasets loads that folder if needed.
            return base.CanCopyHere(folder) && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && folder is DSDirectoryViewModel && (folder as DSDirectoryViewModel).Datasets.All(ds => !RealtimeAlarming.RealtimeDatasets.Any(rad => rad.Dataset.DatabaseKey == ds.Dataset.DatasetID));
        }

        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            // OfType drops any object that is not a DatasetPreviewViewModel, so only dataset
            // previews are moved.
            foreach (var ds in o.OfType<DatasetPreviewViewModel>())
            {
                MTDB.MoveDataset(ds.Dataset, Directory);
              }
        }
    }
}
