/*
 * Shows search results as a report directory with a settable Name and a replaceable SearchReports
 * collection. Reports exposes that collection read-only. The view refuses children, new folders
 * and copied folders, and publicly exposes the child commands set up by the base class.
 */
using System;
using System.Collections.ObjectModel;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTSearchResultsViewModel : RPTDirectoryViewModel
    {
        private String _Name;

        public RPTSearchResultsViewModel(RPTSearchDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        public CommandsViewModel ChildCommands => _childCommands;

        /// <summary>
        /// Setting the current value again does nothing, so PropertyChanged is raised only on a
        /// real change.
        /// </summary>
        public override string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            throw new NotImplementedException(ExceptionsRes.CannotHaveChildren);
        }

        public override bool CanAddFolder => false;

        /// <summary>
        /// Always null for search results.
        /// </summary>
        public DSDirectory Directory => null;

        private ObservableCollection<ReportDBPreviewViewModel> _SearchReports;

        public ObservableCollection<ReportDBPreviewViewModel> SearchReports
        {
            get { return _SearchReports; }
            // Also raises a change notice for Reports, because Reports wraps whichever collection
            // is current.
            set
            {
                if (value == _SearchReports)
                    return;
                _SearchReports = value;
                OnPropertyChanged(nameof(SearchReports));
                OnPropertyChanged(nameof(Reports));
            }
        }

        public override ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {
            // Each read builds a new read-only wrapper. The wrapper follows later edits to the
            // current collection but not the replacement of that collection, which is why the
            // setter also signals Reports.
            get { return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_SearchReports); }
        }

        public override bool CanCopyHere(DirectoryViewModel folder) => false;
    }
}
