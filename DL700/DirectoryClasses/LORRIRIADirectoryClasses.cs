/*
 * View models for special nodes in a directory tree of datasets and reports: a hidden root, a
 * recycle bin, a search-results node and a report collection node, plus event args for
 * drag-importing from the file explorer and a command that lists open reports. The directory nodes
 * change how their base classes present and permit operations by overriding properties such as
 * IconURI, IsRoot, CanAddFolder, CanCopyHere and the copy and move hooks. The recycle bin builds
 * its menu and child commands over MTDB calls, each gated by trial state and user permissions.
 * OpenReportsCommandViewModel watches the main window's document windows and rebuilds its submenu
 * on the dispatcher. ReportCollectionViewModel lazily mirrors the collection's previews, leaving
 * out the header, and keeps that mirror in step through CollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ObdaLio;
using ObdaLio.Helpers;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using MTR = LORRIRIA.Reports;
using MTD = LORRIRIA.Database;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Root node that reports IsRoot as true and shows the empty-folder icon; it adds no other
    /// behaviour to the base class.
    /// </summary>
    public class DSHiddenRootDirectoryViewModel : DSDirectoryViewModel
    {
        public DSHiddenRootDirectoryViewModel(MTD.DSHiddenRoot directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override Uri IconURI
        {
            get { return new Uri("images\\EmptyFolder_res.png", UriKind.Relative); }
        }
        public override bool IsRoot
        {
            get { return true; }
        }
    }
    /// <summary>
    /// Recycle bin node: dropping datasets here deletes them, dropping folders moves them to the
    /// bin, and it cannot be opened, moved or given subfolders.
    /// </summary>
    public class DSRecycleDirectoryViewModel : DSDirectoryViewModel
    {
        public DSRecycleDirectoryViewModel(MTD.DSRecycleDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        /// <summary>
        /// Builds three commands: "empty" and "restore all" go on _menuItems and share CanEmpty,
        /// while "Restore" for the selection is paired with DeleteDatasetsCommand as
        /// _childCommands.
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            var deleteDatasets = new CommandViewModel(new RelayCommand(a =>
            {

                // Permanent deletion runs only when the user answers Yes; any other answer leaves
                // the bin untouched.
                if (
                        MessageBox.Show(Properties.Resources.PermDeleteConfirmation, Properties.Resources.AreYouSure,
                                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    MTDB.EmptyDeletedDatasets();

            }, nullObj => CanEmpty(nullObj)), Properties.Resources.EmptyDeletedItems);
            // Binds the command's Name property to the localized resource key, so the menu text
            // comes from the resources rather than from the string passed in.
            LocalizationHelpers.BindLocalizedStringToObject(deleteDatasets, "EmptyDeletedItems", "Name");
            _menuItems.Add(deleteDatasets);


            // Restores every deleted dataset; because it reuses CanEmpty, it is enabled under
            // exactly the same trial, permission and non-empty conditions as emptying.
            var restoreDatasets = new CommandViewModel(
                new RelayCommand(a =>
                {
                    MTDB.RestoreDeletedDatasets();
                }, nullObj => CanEmpty(nullObj)), Properties.Resources.RestoreDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(restoreDatasets, "RestoreDeletedItems", "Name");
            _menuItems.Add(restoreDatasets);

            var restore = new CommandViewModel(
                new RelayCommand(var =>
                {
                    // Restores only the selected previews, passing their Dataset objects as an
                    // array.
                    MTDB.RestoreDeletedDatasets(SelectedSets.Select(a => a.Dataset).ToArray());
                }, CanRestore), Properties.Resources.Restore);
            LocalizationHelpers.BindLocalizedStringToObject(restore, "Restore", "Name");

            _childCommands = new CommandsViewModel(restore, DeleteDatasetsCommand);
        }
        protected override DBDirectoryViewModel CreateViewModelChild(MTD.Directory child)
        {
            // Any attempt to create a child view model throws, so the bin never holds nested
            // folder nodes.
            throw new NotImplementedException(Properties.ExceptionsRes.RecycleBinsCannotHaveSubfolders);
        }
        protected override bool CanOpen(object sender)
        {
            return false;
        }
        private bool CanEmpty(object nullObj)
        {
            // Enabled only when the trial has not expired, the user has MoveDeleteDatasets, and
            // the bin holds at least one dataset or child; for example, zero datasets with one
            // child still enables it.
            return ((!Secure.IsTrialExpired) && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && ((Directory.Datasets.Count > 0) || (Children.Count > 0)));
        }
        protected override Uri IconURI
        {
            get { return new Uri("images\\RecycleBin_res.png", UriKind.Relative); }
        }
        public override bool IsRecycleBin
        {
            get { return true; }
        }
        public override bool CanAddFolder
        {
            get { return false; }
        }

        public override string PreviewText
        {
            get { return Properties.Resources.DeletePreviewText; }
        }

        /// <summary>
        /// A drop here asks for delete confirmation instead of copying; Cast throws
        /// InvalidCastException if any item is not a DatasetPreviewViewModel.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            LORRIRIA.Helper_Classes.UIResponseHelpers.ConfirmDatasetDelete(o.Cast<DatasetPreviewViewModel>().Select(a => a.Dataset), false);
        }
        protected override bool Move_CanExecute(object obj)
        {
            return false;
        }
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            // The foreach cast throws if a folder is not a DBDirectoryViewModel, and the as-cast
            // yields null when its Directory is not a DSDirectory.
            foreach (DBDirectoryViewModel folder in folders)
            {
                MTDB.MoveDSFolderToRecycle(folder.Directory as MTD.DSDirectory);
            }
        }
        private bool CanRestore(object a)
        {
            // Enabled only with an unexpired trial, the MoveDeleteReports permission and at least
            // one selected set.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) && SelectedSets.Count > 0;
        }
    }
    /// <summary>
    /// Node whose contents are a dataset collection assigned from outside through SearchSets rather
    /// than read from a directory.
    /// </summary>
    public class DSSearchResultsViewModel : DSDirectoryViewModel
    {
        private string _Name;
        private ObservableCollection<DatasetPreviewViewModel> _SearchSets;

        public DSSearchResultsViewModel(MTD.DSSearchDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        public override string Name
        {
            get => _Name;
            set
            {
                // The name is kept in this class, and PropertyChanged is raised only when the
                // value actually differs.
                if (value == _Name) return;

                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public CommandsViewModel ChildCommands => _childCommands;

        protected override DBDirectoryViewModel CreateViewModelChild(MTD.Directory child)
        {
            throw new NotImplementedException(Properties.ExceptionsRes.CannotHaveChildren);
        }

        public override bool CanAddFolder => false;

        /// <summary>
        /// Through this type Directory returns null; code that reaches it through a base-typed
        /// reference gets the base member instead.
        /// </summary>
        public MTD.DSDirectory Directory => null;

        public ObservableCollection<DatasetPreviewViewModel> SearchSets
        {
            get => _SearchSets;
            set
            {
                if (Equals(value, _SearchSets)) return;

                _SearchSets = value;
                OnPropertyChanged("SearchSets");
                // Datasets wraps this collection, so both notifications are needed for bindings on
                // either property to refresh.
                OnPropertyChanged("Datasets");
            }
        }

        /// <summary>
        /// Each read builds a new read-only wrapper; until SearchSets is assigned, the wrapper
        /// constructor throws ArgumentNullException.
        /// </summary>
        public override ReadOnlyObservableCollection<DatasetPreviewViewModel> Datasets => new ReadOnlyObservableCollection<DatasetPreviewViewModel>(_SearchSets);

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }
    }

    /// <summary>
    /// Carries the dropped file paths, folder paths and target folder ID for a routed drag-import
    /// event.
    /// </summary>
    public class ExplorerDragImportEventArgs : RoutedEventArgs
    {
        public IEnumerable<string> Files { get; private set; }
        public IEnumerable<string> Folders { get; private set; }
        public long DestinationFolderID { get; private set; }

        public ExplorerDragImportEventArgs(RoutedEvent routedEvent, IEnumerable<string> files, IEnumerable<string> folders, long destinationFolderID)
            : base(routedEvent)
        {
            Files = files;
            Folders = folders;
            DestinationFolderID = destinationFolderID;
        }
    }

    public class OpenReportsCommandViewModel : CommandViewModel
    {
        public RelayCommand AddToReportCommand;

        private MainWindow _windowReference;

        /// <summary>
        /// The base gets a null command, and Command is assigned once the RelayCommand exists;
        /// subscription happens here only if the main window is already available.
        /// </summary>
        public OpenReportsCommandViewModel(Action<object> execute) : base(null, Properties.Resources.AddToCurrentReport)
        {
            _windowReference = Application.Current?.MainWindow as MainWindow; if (_windowReference != null) _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;
            AddToReportCommand = new RelayCommand(execute, CanExecute);
            Command = AddToReportCommand;
        }

       public override ObservableCollection<CommandViewModel> ChildCommands
        {
            get
            {
                // Retries the window lookup and subscription made in the constructor; once
                // _windowReference is set, this block no longer runs, so the handler is attached
                // only once.
                if (_windowReference == null)
                {
                    _windowReference = Application.Current.MainWindow as MainWindow; if (_windowReference != null) _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;
                }
                // Each read builds a fresh list with one entry per open report; every entry shares
                // AddToReportCommand and takes the report as its third argument.
                return new ObservableCollection<CommandViewModel>(MainWindow.OpenReports.Select(val => new CommandViewModel(AddToReportCommand, val.Title, val)));
            }
            set
            {
                base.ChildCommands = value;
            }
        }
        
        private void DocumentWindows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // BeginInvoke queues the refresh on the window's dispatcher, so ChildCommands is
            // re-read after the collection change has finished.
            _windowReference.Dispatcher.BeginInvoke(new Action(DocumentWindows_UpdateChildCommands));
        }

        private bool CanExecute(object nullObj)
        {
            if (_windowReference == null)
            {
                return false;
            }
            // Enabled only while at least one report is open and the trial has not expired.
            return MainWindow.OpenReports.FirstOrDefault() != null && !Secure.IsTrialExpired;
        }

        private void DocumentWindows_UpdateChildCommands()
        {
            OnPropertyChanged("ChildCommands");
        }
    }

    public class ReportCollectionViewModel : DirectoryViewModel, ICollectionViewModel
    {
        private MTR.MTReportCollection _collection;
        private MTR.PhantomReport _header;
        private ObservableCollection<ReportFilePreviewViewModel> _sets;

        public ReportCollectionViewModel(MTR.MTReportCollection collection, RPTCollectionFileDirectoryViewModel parent)
            : base(parent)
        {
            _collection = collection;
            // First throws InvalidOperationException when the collection has no CollectionHeader
            // preview; the header holds the collection's name.
            if ((_header = collection.Previews.First(a => a.Type == ReportType.CollectionHeader).GetReport() as PhantomReport) == null) return;
        }

        public virtual ReadOnlyObservableCollection<ReportFilePreviewViewModel> Reports
        {
            get
            {
                // The mirror and its subscription are set up on first read only; changes before
                // then need no handling because the initial build picks them up.
                if (_sets == null)
                {
                    _sets =
                        new ObservableCollection<ReportFilePreviewViewModel>(
                            _collection.Previews.Where(a => a.Type != ReportType.CollectionHeader).Select(a => new ReportFilePreviewViewModel(a)));
                    _collection.Previews.CollectionChanged += Previews_CollectionChanged;
                }
                return new ReadOnlyObservableCollection<ReportFilePreviewViewModel>(_sets);
            }
        }

        private void Previews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Headers are filtered out on add as well, matching the initial build.
                        IEnumerable<ReportFileDB> items = e.NewItems.Cast<ReportFileDB>().Where(a => a.Type != ReportType.CollectionHeader);
                        foreach (ReportFileDB report in items)
                        {
                            _sets.Add(new ReportFilePreviewViewModel(report));
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (ReportFileDB report in e.OldItems)
                        {
                            // Matches the removed report by reference to find the preview that
                            // wraps it.
                            ReportFilePreviewViewModel item = _sets.First(a => a.Report == report);
                            _sets.Remove(item);
                        }
                        break;
                    }
                default:
                    {
                        // Replace, Move and Reset are not mirrored; with a debugger attached
                        // execution breaks here, and otherwise the mirror is left as it was.
                        if (Debugger.IsAttached) Debugger.Break();
                        break;
                    }
            }
        }

        public MTR.MTReportCollection Collection { get { return _collection; } }

        public override string Name
        {
            get { return _header.Title; }
            // The new title changes only the in-memory header; it is saved when CompleteNameEdit
            // runs.
            set { if (value == _header.Title) return; _header.Title = value; OnPropertyChanged("Name"); }
        }


        protected override void CompleteNameEdit()
        {
            // Persists the header so that a finished rename survives.
            _header.Save();
        }


        public override int Offset
        {
            get { return 6; }
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only ReportDBPreviewViewModel items are added to the collection; any other object is
        /// skipped without error.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            foreach (object item in o)
            {
                if (!(item is ReportDBPreviewViewModel))
                    continue;
                _collection.AddReport(item as ReportDBPreviewViewModel);
            }
        }

        protected override Uri IconURI
        {
            get { return new Uri("images\\OpenFolder_res.png", UriKind.Relative); }
        }

        public override string PreviewText
        {
            // Inserts the collection's current name into the localized preview format string.
            get { return string.Format(Properties.Resources.AddToCollectionPreviewTextFormat, Name); }
        }
        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            // A collection has no child folders, so callers get null here rather than an empty
            // collection.
            get { return null; }
        }

    }
}
