/*
 * Presents one report collection as a folder node in the report directory tree. The constructor
 * loads the folder's reports, then looks for the collection-header report in the folder. If it
 * finds one, it fetches it from the database. If not, it creates and imports a new header, writes
 * an audit entry and opens the node for renaming. The node's Name is the header's title, and the
 * edited title is saved only in CompleteNameEdit. Reports lists every report except the header and
 * keeps that list in step with the directory through AssociationChanged. Each add or remove
 * removes the header's signature.
 */
using LORRIRIA.Database;
using LORRIRIA.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTCollectionDirectoryViewModel : RPTDirectoryViewModel, ICollectionViewModel
    {
        private MTReportCollection _collection;
        private PhantomReport _header;

        public RPTCollectionDirectoryViewModel(RPTCollectionDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
            // Reading Reports runs PopulateFolder and fills the cached _sets, so the header lookup
            // below searches a populated folder.
            int count = this.Reports.Count(); //force load
            RPTDirectory collDir = _directory as RPTDirectory;
            //NOTE: this is a band aid for cases where the collection report doesn't exist in MTR folder
            Report collReport = collDir.Reports.FirstOrDefault(a => a.Type == (int)ReportType.CollectionHeader);
            if (collReport != null) //it does exist, get it from the database
                _header = DBTables.Report.Fetch(collReport.ReportID) as PhantomReport;
            else //it doesn't exist, create it and import it in to the database
            {
                // The new header is imported into this folder and audited at once. Edit mode plus
                // selection sends the first rename through Name and then CompleteNameEdit.
                _header = new PhantomReport(LORRIRIA.Properties.Resources.NewCollection);
                MTDB.ImportReport(_header, collDir);
                Security.Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToDBFormat, _header.Title));
                IsInEditMode = true;
                IsSelected = true;
            }

			// Built after the header is settled, so the folder already holds both the header and
			// its reports.
			_collection = new MTReportCollection(_directory as RPTCollectionDirectory);
        }

        public override string Name
        {
            get { return _header.Title; }
            set
            {
                // Raises a change only on a real difference. The database copy is updated later,
                // by CompleteNameEdit.
                if (_header.Title != value)
                {
                    _header.Title = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        protected override void CompleteNameEdit()
        {
            DBTables.Report.Put(_header);
        }

        public override ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {
            get
            {
                // _sets is created once, so the AssociationChanged handler is attached once. Each
                // get returns a new read-only wrapper over the same list.
                if (_sets == null)
                {
                    if (Directory.CanLoadReports())
                        MTDB.PopulateFolder(_directory);

                    // The header report is filtered out here and again in
                    // Reports_AssociationChanged, so it never appears as a child.
                    _sets = new ObservableCollection<ReportDBPreviewViewModel>(
                        MTDB.GetReportsFromDirectory(Directory)
                        .Where(a => a.Type != (int)ReportType.CollectionHeader)
                        .Select(val => new ReportDBPreviewViewModel(val, _childCommands)).ToList());

                    this.Directory.Reports.AssociationChanged += new CollectionChangeEventHandler(Reports_AssociationChanged);
                }

                return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_sets);
            }
        }

        private void Reports_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            // Events for non-Report elements and for the header are ignored.
            if (e.Element is Report && (e.Element as Report).Type != (int)ReportType.CollectionHeader)
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        // The view model is built on the raising thread. Only the list change and
                        // the Count notification are queued to the UI dispatcher, so they happen
                        // after IsExpanded and RemoveSign below.
                        ReportDBPreviewViewModel newDS = new ReportDBPreviewViewModel(e.Element as Report, _childCommands);

                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _sets.Add(newDS);
                                OnPropertyChanged("Count");
                            }));
                        IsExpanded = true;
                        // Any change of membership removes the header's signature.
                        _header.RemoveSign(); break;
                    case CollectionChangeAction.Remove:
                        // The match is by Report reference. If no view model matches, nothing is
                        // queued and the signature stays.
                        ReportDBPreviewViewModel model = _sets.FirstOrDefault(a => a.Report == (e.Element as Report));
                        if (model != null)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bool b = _sets.Remove(model);
                                    OnPropertyChanged("Count");
                                }));
                            _header.RemoveSign();
                        }

                        break;
                }
            }
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // Collections hold reports only, which CanAddFolder also reports as false.
            throw new NotSupportedException(LORRIRIA.Properties.ExceptionsRes.ReportCollectionCannotHaveChildren);
        }

        public override bool CanAddFolder { get { return false; } }

        protected override Uri IconURI { get { return new Uri(@"/DL700;component/Resources/ReportCollection_16x16.png", UriKind.Relative); } }

        public override string PreviewText { get { return string.Format(LORRIRIA.Properties.Resources.AddToCollectionPreviewTextFormat, Name); } }
        public RPTDirectory Directory { get { return _directory as RPTDirectory; } }

        /// <summary>
        /// Always executable. CanExecuteChanged is never raised.
        /// </summary>
        private class SaveCommand : System.Windows.Input.ICommand
        {
            private RPTCollectionDirectoryViewModel _vm;

            public SaveCommand(RPTCollectionDirectoryViewModel a)
            {
                _vm = a;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {
                _vm.SaveCollection();
            }
        }

        /// <summary>
        /// Opens the properties window bound directly to the header, so edits made there act on the
        /// header object itself.
        /// </summary>
        private class PropertiesCommand : System.Windows.Input.ICommand
        {
            private readonly PhantomReport _report;

            public PropertiesCommand(PhantomReport report)
            {
                _report = report;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {
                ReportPropertiesWindow window = new ReportPropertiesWindow();
                window.DataContext = _report;
                bool? result = window.ShowDialog();
            }
        }

        /// <summary>
        /// Signs the header only when the signature dialog returns true.
        /// </summary>
        private class SignCommand : System.Windows.Input.ICommand
        {
            private readonly PhantomReport _report;

            public SignCommand(PhantomReport report)
            {
                _report = report;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {
                LORRIRIA.Security.ElectronicSignatureDialog dialog = new LORRIRIA.Security.ElectronicSignatureDialog();
                if (dialog.ShowDialog().Value)
                    _report.Sign(dialog.Signature);
            }
        }

        /// <summary>
        /// Saving is handed to UIResponseHelpers.UISave for the collection built in the
        /// constructor.
        /// </summary>
        private void SaveCollection()
        {
            bool success = LORRIRIA.Helper_Classes.UIResponseHelpers.UISave(_collection);
        }

        /// <summary>
        /// Nothing can be dragged or copied into a collection folder.
        /// </summary>
        public override bool CanCopyHere(DirectoryViewModel folder) { return false; }

        public MTReportCollection Collection { get { return _collection; } }
    }
}
