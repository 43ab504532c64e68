using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using LORRIRIA.Database;
using LORRIRIA.Properties;
using LORRIRIA.UsageStatistics;
using MTCommon;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// The folder trees of the database browser (datasets, reports and the open collection files),
    /// the selected folder and the search text.
    /// </summary>
    public class DirectoriesViewModel : NotifyPropertyChangedBase
    {
        private DirectoryViewModel _selectedDirectory;
        private string _searchText = string.Empty;

        /// <summary>
        /// Roots appear in this order: datasets, reports, collection files. If both flags are
        /// false, the list is empty.
        /// </summary>
        public DirectoriesViewModel(bool showDatasets, bool showReports)
        {
            var roots = new List<DirectoryViewModel>();
            if (showDatasets)
                roots.Add(new DSHiddenRootDirectoryViewModel((DSHiddenRoot)MTDB.DSRoot, null));
            if (showReports)
            {
                roots.Add(new RPTHiddenRootDirectoryViewModel(MTDB.RPTRoot, null));
                roots.Add(new RPTCollectionFileDirectoryViewModel());
            }
            Directories = new ReadOnlyCollection<DirectoryViewModel>(roots);
        }

        public ReadOnlyCollection<DirectoryViewModel> Directories { get; private set; }

        public DirectoryViewModel SelectedDirectory
        {
            get { return _selectedDirectory; }
            set
            {
                // Reselecting the same folder neither reinitialises its commands nor raises a
                // notification.
                if (value == _selectedDirectory)
                    return;
                // Commands are initialised before the folder becomes selected, so listeners
                // already see them when notified.
                if (value != null)
                    value.InitializeCommands();
                _selectedDirectory = value;
                OnPropertyChanged("SelectedDirectory");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (value == _searchText)
                    return;
                _searchText = value;
                OnPropertyChanged("SearchText");
                // Null, empty or whitespace text runs no search and keeps the current selection.
                // Other text is trimmed before matching.
                if (!string.IsNullOrWhiteSpace(value))
                    Search(value.Trim());
            }
        }

        /// <summary>Datasets whose logger name, serial number or model holds the text.</summary>
        internal static Expression<Func<Dataset, bool>> DatasetsMatching(string text)
        {
            return ds => ds.User_DeviceID.Contains(text) || ds.Serial.Contains(text) || ds.DeviceType.Contains(text);
        }

        /// <summary>Reports whose title or comment holds the text.</summary>
        internal static Expression<Func<Report, bool>> ReportsMatching(string text)
        {
            return rpt => rpt.Title.Contains(text) || rpt.Comment.Contains(text);
        }

        // the results take the selected folder's place in the content area: reports while a report folder is selected, else datasets
        private void Search(string text)
        {
            if (SelectedDirectory is RPTDirectoryViewModel)
            {
                var results = new RPTSearchResultsViewModel(new RPTSearchDirectory(), null) { Name = Resources.SearchResults };
                // This runs before the previews are built, because each preview takes
                // results.ChildCommands.
                results.InitializeCommands();
                // The usage counters go up once per search, which means once per text change.
                StatisticsManager.UsageStats.ReportSearchCount++;
                results.SearchReports = new ObservableCollection<ReportDBPreviewViewModel>(MTDB.RPTSearchWhere(ReportsMatching(text)).Select(a => new ReportDBPreviewViewModel(a, results.ChildCommands)));
                // The results folder replaces the selection, so the tree's selected folder no
                // longer drives the content area.
                SelectedDirectory = results;
            }
            else
            {
                var results = new DSSearchResultsViewModel(new DSSearchDirectory(), null) { Name = Resources.SearchResults };
                results.InitializeCommands();
                StatisticsManager.UsageStats.DatasetSearchCount++;
                results.SearchSets = new ObservableCollection<DatasetPreviewViewModel>(MTDB.DSSearchWhere(DatasetsMatching(text)).Select(a => new DatasetPreviewViewModel(a, results.ChildCommands)));
                SelectedDirectory = results;
            }
        }
    }
}
