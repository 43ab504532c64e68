/*
 * Imports dataset files (.csv, .xml, .mtb) into the database and shows a modal list of each file's
 * status. The static Import gathers the paths. Files given directly are taken as they are, and
 * selected folders are searched for .csv and .xml files under a cancellable progress dialog. It
 * then creates the dialog, queues every path as an ImportResult and starts a BackgroundWorker. The
 * worker reads each file, skips duplicates, resolves a cached destination folder, imports, and
 * reports progress, which is marshalled to the UI thread and relayed to optional caller handlers.
 * Closing the window while the worker runs only requests cancellation; the window then closes
 * itself when the worker completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VelleNix;
using static VelleNix.Device;
using ObdaLio;
using LORRIRIA.Database;
using LORRIRIA.Exporters;
using LORRIRIA.Properties;
using Utils = VelleNix.Utils;
using MTCommon;
using Dataset = VelleNix.Dataset;
using ProgressChangedEventHandler = System.ComponentModel.ProgressChangedEventHandler;

namespace LORRIRIA
{
    /// <summary>
    /// One row of the results list. Path, file name and directory are fixed at construction, so
    /// only Status raises a change notification.
    /// </summary>
    public class ImportResult : NotifyPropertyChangedBase
    {
        private string _fullPath = string.Empty;
        private string _fileName = string.Empty;
        private string _dirPath = string.Empty;
        private string _status = string.Empty;

        /// <summary>
        /// Splits at the last backslash, keeping it on the directory: "C:\data\a.csv" gives index
        /// 8, so the file name is "a.csv" and the directory is "C:\data\". With no backslash the
        /// whole path is the file name and the directory stays empty.
        /// </summary>
        public ImportResult(string fullPath, string status)
        {
            _status = status;
            _fullPath = fullPath;
            if (fullPath.Contains("\\"))
            {
                int pathIndex = fullPath.LastIndexOf('\\') + 1;
                _fileName = fullPath.Substring(pathIndex);
                _dirPath = fullPath.Remove(pathIndex);
            }
            else
                _fileName = fullPath;
        }

        public string FullPath
        {
            get { return _fullPath; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public string Path
        {
            get { return _dirPath; }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }
    }

    /// <summary>
    /// Interaction logic for ImportResultsDialog.xaml
    /// </summary>
    public partial class ImportResultsDialog : IconlessWindow
    {
        /// <summary>
        /// basePath is the root of the user's selection and is stripped from each file's directory
        /// when folder structure is preserved; folderPath is the destination folder in the
        /// database.
        /// </summary>
        private string basePath = string.Empty;
        private string folderPath = string.Empty;
        private ObservableCollection<ImportResult> statusList;
        private bool autoClose;
        private Exception error;
        private bool cancelled;
        /// <summary>
        /// Count of files processed so far; multiplied by the per-file step to get the percentage.
        /// </summary>
        private double currentIndex;
        private readonly BackgroundWorker worker;
        /// <summary>
        /// Captured on the UI thread and applied to the worker thread so resource strings set from
        /// the worker use the same UI language.
        /// </summary>
        private CultureInfo uiCulture;

        /// <summary>
        /// Re-raised to the handlers passed to the static Import, after the dialog has updated its
        /// own progress bar or completion state.
        /// </summary>
        protected event ProgressChangedEventHandler ProgressChanged;
        protected event EventHandler OperationCompleted;

        /// <summary>
        /// The collection is bound before any rows are added, so rows queued later and their Status
        /// changes appear in the list.
        /// </summary>
        public ImportResultsDialog()
        {
            this.InitializeComponent();

            this.statusList = new ObservableCollection<ImportResult>();
            this.lstResults.ItemsSource = this.statusList;

            this.worker = new BackgroundWorker();
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
        }

        /// <summary>
        /// The handler is copied to a local before the null check so an unsubscribe between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnProgressChanged(int percentage)
        {
            ProgressChangedEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new ProgressChangedEventArgs(percentage, null));
            }
        }

        private void OnOperationCompleted()
        {
            EventHandler handler = OperationCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Imports the datasets.
        /// </summary>
        /// <param name="owner">The owner of the import progress dialog.</param>
        /// <param name="files">The files.</param>
        /// <param name="folders">The source folder paths for import from.</param>
        /// <param name="destinationFolderPath">The destination folder path. This is the folder in PL that the importer will import into.</param>
        /// <returns></returns>
        public static bool Import(Window owner, IEnumerable<string> files, IEnumerable<string> folders,
            string destinationFolderPath)
        {
            // Same as the full overload, without progress or completion callbacks.
            return Import(owner, files, folders, destinationFolderPath, null, null);
        }

        /// <summary>
        /// Imports the datasets.
        /// </summary>
        /// <param name="owner">The owner of the import progress dialog.</param>
        /// <param name="files">The files.</param>
        /// <param name="folders">The source folder paths for import from.</param>
        /// <param name="destinationFolderPath">The destination folder path. This is the folder in PL that the importer will import into.</param>
        /// <param name="progressHandler">A method to handle the progress.</param>
        /// <param name="completedHandler">A method to handle completion.</param>
        /// <returns></returns>
        public static bool Import(Window owner, IEnumerable<string> files, IEnumerable<string> folders, 
            string destinationFolderPath, ProgressChangedEventHandler progressHandler, EventHandler completedHandler)
        {
            List<string> filePaths = new List<string>();
            string pathRoot = string.Empty;

            // The directory of the first file becomes the root used to compute relative
            // destination folders.
            if (files != null && files.Count() > 0)
            {
                pathRoot = Path.GetDirectoryName(files.First());
                filePaths.AddRange(files);
            } // If there are files, set the root dir and add to list.

            if (folders != null && folders.Count() > 0)
            {
                // Folders set the root only when no files were given, so files take priority.
                if (pathRoot == string.Empty)
                    pathRoot = Path.GetDirectoryName(folders.First());
                var progressDlg = new ProgressDialog(Properties.Resources.SearchingForFilesEllipsis, true)
                                      {
                                          Owner = Application.Current.MainWindow,
                                          Title = Properties.Resources.FolderImport,
                                          SupportsCancellation = true,
                                          CancelText = Properties.Resources.Cancel,
                                          IsIndeterminate = true,
                                      };
                // Runs searcher_DoWork on a worker thread with the folder list as its argument;
                // the modal dialog blocks until the search ends.
                progressDlg.RunWorkerThreadShowDialog(searcher_DoWork, folders);
                // Cancelling the search aborts the whole import and reports false.
                if (progressDlg.Cancelled)
                    return false;
                filePaths.AddRange(progressDlg.Result as IEnumerable<string>);
            } // If folders were selected, get all the files.

            // An empty selection shows a message and counts as success, returning true without
            // opening the results dialog.
            if (filePaths.Count == 0) // If there are no files for import, show warning.
            {
                MessageBox.Show(Properties.Resources.NoFilesToImport, Properties.Resources.NoFilesFound);
                return true;
            } // If there are no files...

            ImportResultsDialog importDlg = new ImportResultsDialog();
            importDlg.Owner = owner;
            if (progressHandler != null)
                importDlg.ProgressChanged += progressHandler;
            if (completedHandler != null)
                importDlg.OperationCompleted += completedHandler;
            // The return value is the results dialog's modal result.
            return importDlg.Import(filePaths, pathRoot, destinationFolderPath);
        }

        /// <summary>
        /// Searches each folder in turn and returns one flat list of full paths; cancellation is
        /// checked between folders and inside each folder's search.
        /// </summary>
        private static void searcher_DoWork(object sender, DoWorkEventArgs e)
        {
            var sw = sender as BackgroundWorker;
            var files = new List<string>();
            foreach (string folderPath in e.Argument as IEnumerable<string>)
            {
                if (sw.CancellationPending)
                    break;
                files.AddRange(ImportResultsDialog.GetFiles(folderPath, sw));
            }
            e.Result = files;
        }

        private static IEnumerable<string> GetFiles(string rootPath, BackgroundWorker fileWorker)
        {
            // Whether subfolders are searched comes from the user setting.
            var searchSubFolders = Properties.Settings.Default.SearchSubfolders;
            List<FileInfo> fileList = ImportResultsDialog.GetFilesFromFolder(new DirectoryInfo(rootPath),
                    searchSubFolders, fileWorker).ToList();
            
            // Sorting will be handled by the FileSort Byte Comparer.
            if (fileWorker.CancellationPending)
                return Enumerable.Empty<string>();
            // Sorting happens only after the full list is built and only when the search was not
            // cancelled.
            fileList.Sort(FileSort.Instance);

            return fileList.Select(f => f.FullName);
        }

        /// <summary>
        /// Skips drive roots such as "C:\" (where the path root equals the full name), any path
        /// containing the Windows folder, and the MyComputer folder path, returning an empty
        /// sequence for them.
        /// </summary>
        private static IEnumerable<FileInfo> GetFilesFromFolder(DirectoryInfo dir, bool searchSubdirs, 
            BackgroundWorker fileWorker)
        {
            IEnumerable<FileInfo> files = null;
            var fullName = dir.FullName;

            // If C:\ or similar, do not search.
            // If the windows directory or the machine directory, do not navigate.
            if (!Path.GetPathRoot(fullName).Equals(fullName) &&
                !fullName.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) &&
                !fullName.Equals(Environment.GetFolderPath(Environment.SpecialFolder.MyComputer)))
            {
                // Try to get the files in the directory.
                try
                {
                    // The Where filters keep only exact .csv and .xml extensions, because a
                    // three-letter search pattern can also match longer extensions that start with
                    // it.
                    files = dir.EnumerateFiles("*.csv", SearchOption.TopDirectoryOnly)
                        .Where(a => a.Extension.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                        .Concat(dir.EnumerateFiles("*.xml", SearchOption.TopDirectoryOnly)
                        .Where(a => a.Extension.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)));

                    // Subfolders are added recursively; each recursive call searches its own
                    // subfolders while the enumerator is being walked here.
                    if (searchSubdirs)
                    {
                        foreach (var d in dir.EnumerateDirectories())
                        {
                            if (fileWorker.CancellationPending)
                            {
                                // On cancellation this directory's results are dropped, which the
                                // null check below turns into an empty sequence.
                                files = null;
                                break;
                            }
                            files = files.Concat(ImportResultsDialog.GetFilesFromFolder(d, searchSubdirs,
                                fileWorker));
                        }
                    }
                } // Ignore these exceptions.
                catch (UnauthorizedAccessException) { }
                catch (System.Security.SecurityException) { }
            }

            // Access or security exceptions skip the rest of this directory. Any files already
            // assigned before the failure are still returned.
            if (files == null)
                return Enumerable.Empty<FileInfo>();
            return files;
        }

        #region Import/ Export Results

        /// <summary>
        /// Order matters: the culture and paths are set and every row is queued before
        /// RunWorkerAsync, so the worker sees the full list. ShowDialog then blocks until the
        /// window closes, and a null result counts as false.
        /// </summary>
        protected bool Import(IEnumerable<string> files, string pathRoot, string destinationFolderPath)
        {
            this.uiCulture = CultureInfo.CurrentUICulture;
            this.basePath = pathRoot;
            this.folderPath = destinationFolderPath;
            foreach (string path in files)
                this.statusList.Add(new ImportResult(path, Properties.Resources.Queued));
            this.worker.RunWorkerAsync();
            return (bool)this.ShowDialog().GetValueOrDefault();
        }

        /// <summary>Reads the dataset of a file to import (.csv, .xml, .mtb); null, with the reason in the status, if it can't.</summary>
        internal static Dataset ReadDataset(string path, ImportResult status)
        {
            Dataset ds = null;
            switch (Path.GetExtension(path).ToLower())
            {
                case ".csv":
                    // A CSV is accepted only when LastError is blank and a file object came back;
                    // otherwise LastError becomes the row's status.
                    CSV file = CSV.Read(path);
                    if(string.IsNullOrWhiteSpace(CSV.LastError) && file != null)
                    {
                        // Readings are copied into a new list that is handed to the Dataset
                        // constructor.
                        List<ReadingValue> values = new List<ReadingValue>();
                        foreach (ReadingValue val in file.Readings)
                            values.Add(val);
                        ds = new Dataset(file.Device, file.Device.ReadingRate, values, file.IsRealTime);
                    }
                    else
                        status.Status = CSV.LastError;
                    break;
                case ".xml":
                    ds = Exporters.PocketPCXML.DeserializeToDataset(path);
                    break;
                // The default case is placed before ".mtb", but case order does not affect
                // matching in a switch.
                default:
                    status.Status = ExceptionsRes.UnrecognizedFileFormat;
                    break;
                case ".mtb":
                    // On failure the Mtb reader's LastError becomes the row's status.
                    if (!Exporters.Mtb.TryGetDataset(path, out ds))
                        status.Status = Exporters.Mtb.LastError;
                    break;
            }
            return ds;
        }

        /// <summary>
        /// Runs on the worker thread. StartActivity(true) is paired with StartActivity(false) in
        /// the finally block so it is undone on success, cancellation or failure.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MTDB.StartActivity(true);
                Thread.CurrentThread.CurrentUICulture = this.uiCulture;
                var sw = (BackgroundWorker)sender;
                Dictionary<string, DSDirectory> dirList = new Dictionary<string, DSDirectory>();
                int count = this.statusList.Count;
                // Each file is worth an equal share. With 4 files the step is 25, so after the
                // third file the progress is Math.Round(3 * 25) = 75.
                double stepProgress = 100.0 / count, percentage;
                this.currentIndex = 0;

                // Iterate through the queue and import the datasets.
                #region Import Datasets

                foreach (var status in this.statusList)
                {
                    // When the user pressed Stop, the current and all remaining rows are marked
                    // Cancelled. When the window is closing (autoClose), they are left as they are
                    // because the dialog will close.
                    if (sw.CancellationPending)
                    {
                        if (!this.autoClose)
                        {
                            int n = this.statusList.IndexOf(status);
                            while (n < this.statusList.Count)
                                this.statusList[n++].Status = Properties.Resources.Cancelled;
                        }
                        break;
                    } // If user tries to cancel, break from loop.

                    Dataset ds = null;
                    DSDirectory pDir = null;
                    string destDir = string.Empty;
                    string path = status.FullPath;
                    status.Status = Properties.Resources.Processing;
                    
                    try
                    {
                        ds = ReadDataset(path, status);
                        // A null dataset means ReadDataset already wrote the reason into the
                        // status; the file still counts toward progress.
                        if (ds == null) // Loading the dataset resulted in error
                        {
                            sw.ReportProgress((int)Math.Round(++currentIndex * stepProgress));
                            continue;
                        }
                        // A dataset counts as already imported when device name, serial number,
                        // start time, reading count, the triggered-data flag and the real-time
                        // flag all match an existing one.
                        if (MTDB.CheckForDuplicateDataset(ds.Device.Name, ds.Device.SerialNumber, ds.StartTime, 
                            ds.Readings.Count, ds.Device.Features.TriggerFeatures.TriggeredData, ds.IsRealtime))
                        {
                            status.Status = Properties.Resources.FileHasAlreadyBeenImported;
                            sw.ReportProgress((int)Math.Round(++currentIndex * stepProgress));
                            continue;
                        } // Do not import duplicate datasets.
                        destDir = folderPath;
                        // With folder structure preserved, the destination gains the file's
                        // directory minus basePath. A file directly in the selected root has an
                        // empty relative path and goes into the destination itself.
                        if (Settings.Default.PreserveFolderStructure)
                        {
                            string relPath = System.IO.Path.GetDirectoryName(path);
                            if (this.basePath != string.Empty)
                                relPath = relPath.Replace(this.basePath, string.Empty);
                            if (relPath != string.Empty)
                                destDir += @"\" + relPath;
                        }
                        // Folders are cached per destination path, so GetDatasetFolder runs once
                        // for each distinct destination in a run.
                        if (!dirList.TryGetValue(destDir, out pDir))
                        {
                            pDir = MTDB.GetDatasetFolder(destDir);
                            dirList.Add(destDir, pDir);
                        }
                        MTDB.ImportDataset(ds, pDir);
                        status.Status = Properties.Resources.Succeeded;
                    }
                    catch (System.Exception ex)
                    {
                        // Critical exceptions end the whole run and reach
                        // worker_RunWorkerCompleted as e.Error. Any other exception only fails
                        // this file, showing its innermost message, and the loop continues.
                        if (Utils.IsCriticalException(ex))
                            throw ex;
                        status.Status = ex.GetBaseException().Message;
                    }
                    // Every path through the loop advances progress exactly once per file, so the
                    // bar reaches 100 when all files are processed.
                    sw.ReportProgress((int)Math.Round(++currentIndex * stepProgress));
                }

                #endregion
                // Controls belong to the UI thread, so Stop is disabled through the Dispatcher
                // once the loop ends.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.SendOrPostCallback(delegate
                {
                    this.btnStop.SetValue(IsEnabledProperty, false);
                }), null);
            }
            catch
            {
                // The same disabling is done on failure before rethrowing, so the exception
                // reaches RunWorkerCompleted as e.Error.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.SendOrPostCallback(delegate
                {
                    this.btnStop.SetValue(IsEnabledProperty, false);
                }), null);
                throw;
            }
            finally
            {
                MTDB.StartActivity(false);
            }
        }

        /// <summary>
        /// If called off the UI thread, the handler re-invokes itself synchronously on the
        /// Dispatcher. Negative percentages are ignored, and valid ones update the bar and are
        /// passed on to the caller's handler.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                ProgressChangedEventHandler method = new ProgressChangedEventHandler(this.worker_ProgressChanged);
                base.Dispatcher.Invoke(DispatcherPriority.SystemIdle, method, sender, e);
            }
            else if (e.ProgressPercentage >= 0)
            {
                this.progressBar.Value = e.ProgressPercentage;
                this.OnProgressChanged(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Stores the outcome for btnClose_Click and notifies the caller. During a close request,
        /// setting DialogResult closes the window because the worker is no longer busy by then;
        /// otherwise Stop is swapped for Close so the user can read the results.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                RunWorkerCompletedEventHandler method = new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
                base.Dispatcher.Invoke(DispatcherPriority.SystemIdle, method, sender, e);
            }
            else
            {
                // Get the results.
                this.progressBar.Value = 0;
                this.error = e.Error;
                this.cancelled = e.Cancelled;
                this.OnOperationCompleted();
                if (this.autoClose)
                {
                    base.DialogResult = error == null && !cancelled;
                }
                else
                {
                    this.btnStop.Visibility = Visibility.Collapsed;
                    this.btnClose.Visibility = Visibility.Visible;
                }
            }
        }
        
        #endregion

        #region Event Handlers

        /// <summary>
        /// The button is disabled so cancellation is requested once. The worker stops before the
        /// next file, not in the middle of one.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            this.btnStop.IsEnabled = false;
            this.Cancel();
        }

        private void Cancel()
        {
            this.worker.CancelAsync();
        }

        /// <summary>
        /// Setting DialogResult closes the modal window and becomes the return value of the import.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = error == null && !cancelled;
        }

        /// <summary>
        /// Acts only when the mouse enters the text; the column index tells ToggleToolTip which
        /// column width to compare against.
        /// </summary>
        private void NameTextBlock_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;

            this.ToggleToolTip((TextBlock)sender, 0);
        }

        private void PathTextBlock_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;

            this.ToggleToolTip((TextBlock)sender, 1);
        }

        private void ResultTextBlock_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;

            this.ToggleToolTip((TextBlock)sender, 2);
        }

        /// <summary>
        /// The tooltip is shown only when the text is wider than its column, meaning it is cut off
        /// in the list.
        /// </summary>
        private void ToggleToolTip(TextBlock sender, int column)
        {
            (sender.ToolTip as ToolTip).Visibility = sender.ActualWidth >
                ((this.lstResults.View as GridView).Columns[column]).ActualWidth ?
                Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region override methods
        /// <summary>
        /// While the worker runs, every close request is cancelled. The first one also sets
        /// autoClose and requests cancellation so the window closes itself on completion. Once
        /// idle, the worker is disposed and the rows are cleared before closing normally.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (worker.IsBusy)
            {
                if (!worker.CancellationPending)
                {
                    this.autoClose = true;
                    this.btnStop.IsEnabled = false;
                    this.Cancel();
                }
                e.Cancel = true;
            }
            else
            {
                worker.Dispose();
                statusList.Clear();
                base.OnClosing(e);
            }
        }
        #endregion
    }
}
