using System.Windows;
using System.Windows.Controls;
using LORRIRIA.DirectoryClasses;

namespace LORRIRIA
{
    /// <summary>
    /// Dataset View Window for selecting dataset view when importing
    /// Local to DL700
    /// </summary>
    public partial class TreeViewSelectWindow : Window
    {
        /// <summary>
        /// Stays null until OK is accepted, and is reset to null on Cancel.
        /// </summary>
        DirectoryViewModel selection;
        DirectoriesViewModel _vm;
        /// <summary>
        /// Defaults to true, so recycle folders can be picked unless a caller turns this off.
        /// </summary>
        bool allowDeletedItemsSelection = true;

        /// <summary>
        /// Constructor for Application TreeViewSelectionWindow
        /// </summary>
        /// <param name="showDatasets">flag to indicate if Datasets should be shown</param>
        /// <param name="showReports">flag to indicate if Reports should be shown</param>
        public TreeViewSelectWindow(bool showDatasets, bool showReports)
        {
            InitializeComponent();
            _vm = new DirectoriesViewModel(showDatasets, showReports);
            this.DataContext = _vm;
        }

        /// <summary>
        /// Gets or sets if user can select deleted items folders
        /// </summary>
        public bool AllowDeletedItemsSelection
        {
            get { return allowDeletedItemsSelection; }
            set { allowDeletedItemsSelection = value; }
        }

        /// <summary>
        /// Gets the selected Directory
        /// </summary>
        public DirectoryViewModel SelectedDirectory
        {
            get { return selection; }
            private set { selection = value; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DBDirectoryViewModel dbDirectory = _vm.SelectedDirectory as DBDirectoryViewModel;
            if (dbDirectory != null)
            {
                // Only database directories are checked: a recycle folder is refused only when
                // AllowDeletedItemsSelection is false, and other selections, including null, pass
                // through.
                if (dbDirectory.Directory == MTDB.RecycleDSDirectory || dbDirectory.Directory == MTDB.RecycleRPTDirectory)
                {
                    if (!AllowDeletedItemsSelection)
                    {
                        MessageBox.Show(Properties.Resources.DeletedItemsFoldersCannotBeSelected, Properties.Resources.CannotSelectFolder);
                        // Returning without setting DialogResult keeps the window open so another
                        // folder can be chosen.
                        return;
                    }
                }
            }
            SelectedDirectory = _vm.SelectedDirectory;
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Cleared so a cancelled dialog never hands back an earlier selection.
            SelectedDirectory = null;
            this.DialogResult = false;
        }
    }
}
