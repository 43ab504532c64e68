using System.Collections.Generic;
using System.Collections.ObjectModel;
using LORRIRIA.Database;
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
                if (value == _selectedDirectory)
                    return;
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
            }
        }
    }
}
