/*
 * Runs the main window's file commands: opening files from a dialog or the recent list, saving the
 * current report to a file or the database, exporting it to XPS, importing files or folders,
 * printing, print preview and the options dialog. Most handlers act on CurrentReport and return
 * early when it is null. A successful file save passes the saved path to SaveToMRU, which updates
 * the recent-document manager and then rebuilds the Windows jump list from it. Printing and
 * preview take the report's content out of its DocumentWindow while a paginator lays it out, then
 * put it back. The options dialog records time format, culture and time-zone settings before it
 * opens, then uses them to decide which open views to refresh.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Threading;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Reflection;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Markup;
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.DocumentManagement;
using DocumentReference = ActiproSoftware.Windows.DocumentManagement.DocumentReference;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Printing;
using System.Windows.Forms;
using System.Windows.Controls.Primitives;
using ObdaLio;
using LORRIRIA.PrivateLabel;
using Microsoft.VisualBasic;
using System.Threading.Tasks;
using System.Windows.Interop;
using WPFLocalizeExtension.Engine;
using System.Resources;
using System.Linq;
using System.Diagnostics;
using PRIRONOR.Cloud.DB;
using PRIRONOR.Cloud;
using MessageBox = System.Windows.MessageBox;
using PrintDialog = System.Windows.Controls.PrintDialog;
using TreeView = System.Windows.Controls.TreeView;
using DataGrid = System.Windows.Controls.DataGrid;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Window Methods

        
        /// <summary>
        /// Occurs when the open button is clicked on the ribbon.  Opens any valid legacy or MT File format file
        /// Also handles recently opened files.
        /// </summary>
        /// <param name="sender">Button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            // The cast succeeds only when the event came through a command binding; a
            // DocumentReference parameter means an entry in the recent-documents list was picked.
            ExecutedRoutedEventArgs recentlyOpenedClicked = e as ExecutedRoutedEventArgs;
            bool showOpenFileDialog;
            IEnumerable<string> filesToOpen = null;

            if (recentlyOpenedClicked != null && recentlyOpenedClicked.Parameter is DocumentReference)
            {
                // The location is unescaped so that File.Exists and the opener receive a plain
                // file-system path.
                string filename = Uri.UnescapeDataString((recentlyOpenedClicked.Parameter as DocumentReference).Location.LocalPath);
                if (File.Exists(filename))
                {
                    filesToOpen = new string[] { filename };
                    // Despite its name, the flag here only tells the end of the method to open the
                    // file; no dialog is shown for a recent entry.
                    showOpenFileDialog = true;
                }
                else
                {
                    MessageBox.Show(Properties.Resources.FileCouldNotBeFound, Properties.Resources.MissingFile);
                    showOpenFileDialog = false;
                }
            }
            else
            {
                string filter = VelleNixFileFormat.Filter;
                // With security enabled, audit trail (.tsf) and legacy data (.sdf) filter pairs
                // are appended after the base filter, so they appear as extra choices in the
                // dialog.
                if (Secure.IsEnabled)
                {
                    filter += string.Format(@"|{0} Files|*.tsf", SecurityRes.AuditTrail);
                    filter += string.Format(@"|{0} Files|*.sdf", SecurityRes.LegacyDataFile);
                }
                OpenFileDialog openFile = new OpenFileDialog
                {
                    DefaultExt = VelleNixFileFormat.Extension,
                    Filter = filter,
                    Multiselect = true,
                    ValidateNames = true
                };
                // A parameter whose text is "MyDocuments" starts the dialog in the "Sample Files"
                // folder beside the executing assembly, not in the user's Documents folder.
                if (recentlyOpenedClicked != null && recentlyOpenedClicked.Parameter != null && recentlyOpenedClicked.Parameter.ToString() == "MyDocuments")
                {
                    openFile.InitialDirectory = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "Sample Files");
                }

                // On cancel the flag stays false, so the FileNames read on the next line are never
                // passed on.
                showOpenFileDialog = openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                filesToOpen = openFile.FileNames;
            }

            if (showOpenFileDialog)
            {
                // Every selected path goes to UIOpenFile in a single call, whether it came from
                // the dialog or from one recent entry.
                UIOpenFile(filesToOpen);
            }
        }

        /// <summary>
        /// Occurs when the user selects to save from the ribbon.  Saves to the UI/Premier DB if the file was opened from the DB
        /// Otherwise, saves the file to the location it was last saved to
        /// </summary>
        /// <param name="sender">Button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            // A missing or unmodified report ends the save at once, and e.Handled is left unset on
            // this path.
            if (CurrentReport == null || !CurrentReport.Modified)
                return;

            // The save runs only when CurrentReportCheckSigning returns false for the report.
            if (!CurrentReportCheckSigning(CurrentReport))
            {
                try
                {
                    UpdateUIStatus(string.Format(Properties.Resources.SavingFormat, CurrentReport.Title));
                    
                    // For a file destination, LastSaveDestination is read again after Save, so the
                    // audit entry records where the report ended up and whether the location was a
                    // database or a path.
                    if (CurrentReport.LastSaveDestination == SaveDestination.File)
                    {
                        CurrentReport.Save();
                        if (CurrentReport.LastSaveDestination == SaveDestination.Database)
                        {
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, CurrentReport.Title));
                        }
                        else if (CurrentReport.LastSaveDestination == SaveDestination.File)
                        {
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToFileFormat, CurrentReport.Title, CurrentReport.LastSaveLocation));
                        }
                        // The recent list is updated only on the file branch; database saves never
                        // reach SaveToMRU here.
                        SaveToMRU(CurrentReport.LastSaveLocation);
                    }
                    else if (CurrentReport.LastSaveDestination == SaveDestination.Database)
                    {
                        // A false result from the database helper clears the status and returns
                        // before any success message or audit entry is written.
                        if (!UIResponseHelpers.UISaveToDatabase(CurrentReport, this))
                        {
                            UpdateUIStatus(string.Empty);
                            return;
                        }
                    }

                    // The success status and the signed/unsigned audit entry follow both the file
                    // and the database branch.
                    UpdateUIStatus(string.Format(Properties.Resources.SuccessfullySavedFormat, CurrentReport.Title));

                    // A signed report's audit entry also carries the full name of the user who
                    // signed it.
                    Secure.WriteToAuditTrail(!CurrentReport.IsSigned ? string.Format(Properties.Resources.SavedReportUnsignedFormat, CurrentReport.Title) : string.Format(Properties.Resources.SavedReportSignedFormat, CurrentReport.Title, CurrentReport.SignedUser.FullName));

                    // When the report directory view is selected, its entry for this report is
                    // refreshed so the list shows the new save state.
                    if (DirectoryVM.SelectedDirectory is RPTDirectoryViewModel)
                    {
                        (DirectoryVM.SelectedDirectory as RPTDirectoryViewModel).RefreshReport(CurrentReport);
                    }
                }
                catch (UnauthorizedAccessException) //file is probably already open
                {
                    // After reporting the access failure, Save As is offered at once; it is called
                    // with null arguments, which miSaveAsMTFF_Click tolerates.
                    MessageBox.Show(Properties.Resources.UnableToSave, Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                    miSaveAsMTFF_Click(null, null);
                }
                catch (Exception ex)
                {
                    // Any other failure only shows the message returned by GetInnerMessage; the
                    // report stays modified in memory.
                    MessageBox.Show(string.Format(Properties.Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage()), Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            e.Handled = true;
        }

        /// <summary>The Save as split button: saves to the destination chosen in its gallery (database or file), which is remembered.</summary>
        private void miSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the gallery's selected item, when one is selected, is stored as the
            // remembered format; with no selection the previously stored setting decides.
            var item = _recentSaveTypeMdiSplitButton.Gallery.SelectedItem as GalleryItem;
            if (item != null)
                Settings.Default.MostRecentSaveFormat = (string)item.Tag;
            // Only the exact value "Database" routes to the database save; any other stored value
            // saves to a file.
            if (Settings.Default.MostRecentSaveFormat == "Database")
                miSaveAsDB_Click(sender, e);
            else
                miSaveAsMTFF_Click(sender, e);
        }

        /// <summary>
        /// Occurs when the user selects to save the file to the database
        /// </summary>
        /// <param name="sender">button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miSaveAsDB_Click(object sender, RoutedEventArgs e)
        {
            // The early return skips only an unchanged report already saved to the database, so an
            // unchanged report last saved to a file can still be copied into the database.
            if (CurrentReport == null || (!CurrentReport.Modified && CurrentReport.LastSaveDestination == SaveDestination.Database))
                return;
            if (!CurrentReportCheckSigning(CurrentReport))
            {
                try
                {
                    UpdateUIStatus(string.Format(Properties.Resources.SavingFormat, CurrentReport.Title));
                    
                    // The helper does the database work and any user interaction; false clears the
                    // status and skips the success message and audit entry.
                    if (!UIResponseHelpers.UISaveToDatabase(CurrentReport, this))
                    {
                        UpdateUIStatus(string.Empty);
                        return;
                    }
                    UpdateUIStatus(string.Format(Properties.Resources.SuccessfullySavedFormat, CurrentReport.Title));
                    // The audit entry has the same signed/unsigned form that miSave_Click writes.
                    Secure.WriteToAuditTrail(!CurrentReport.IsSigned ? string.Format(Properties.Resources.SavedReportUnsignedFormat, CurrentReport.Title) : string.Format(Properties.Resources.SavedReportSignedFormat, CurrentReport.Title, CurrentReport.SignedUser.FullName));

                    // The directory view is refreshed as in miSave_Click, so a report list on
                    // screen reflects the new save.
                    if (DirectoryVM.SelectedDirectory is RPTDirectoryViewModel)
                    {
                        (DirectoryVM.SelectedDirectory as RPTDirectoryViewModel).RefreshReport(CurrentReport);
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(string.Format(Properties.Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage()), Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Occurs when the user wants to save to an MTFF to a Local File System.  This can be a network drive, NAS, Shared Location, or their local computer
        /// </summary>
        /// <param name="sender">Button that generated the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miSaveAsMTFF_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentReport == null)
                return;
            // UISave shows the save dialog and writes the file; the recent list is updated only
            // when it returns true.
            if (UIResponseHelpers.UISave(CurrentReport))//Saves the report to an MTFF file in the UI
            {
                SaveToMRU(CurrentReport.LastSaveLocation);
            }
            // e is null when this runs as the fallback from miSave_Click after an access failure.
            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// Saves the specified file to the recently opened files list
        /// </summary>
        /// <param name="file">FQFN of the file</param>
        private void SaveToMRU(string file)
        {

            // An empty path breaks into an attached debugger; in every case the method then
            // returns without changing the recent list.
            if (string.IsNullOrWhiteSpace(file))
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                return;
            }
            // The Uri constructor needs an absolute path; a relative one throws
            // UriFormatException.
            Uri testUri = new Uri(file);
            // Matching on Uri equality makes a second save of the same path update the existing
            // entry instead of adding a duplicate.
            DocumentReference docRef = recentDocManager.Documents.FirstOrDefault(dr => dr.Location == testUri) as DocumentReference;
            if (docRef == null)
            {
                docRef = new DocumentReference();
                docRef.Location = new Uri(file);
                docRef.Name = Path.GetFileName(file);
                recentDocManager.Documents.Add(docRef);
            }
            
            // Both new and existing entries get the current time, and the manager then rebinds its
            // filtered view so the recent list shows the change.
            docRef.LastOpenedDateTime = DateTime.Now;
            recentDocManager.RebindFilteredDocuments();
            // Each MRU update also rebuilds the jump list.
            UpdateJumpList();
        }

        /// <summary>
        /// Updates the jump list with the new files
        /// </summary>
        private void UpdateJumpList()
        {
            // The jump list is cleared and rebuilt from scratch each time, so it always mirrors
            // the manager's collection.
            JumpList jumpList = JumpList.GetJumpList(App.Current);
            jumpList.JumpItems.Clear();
            // At most the first 10 documents are taken, in the order the Documents collection
            // holds them.
            foreach (IDocumentReference dr in recentDocManager.Documents.Take(10))
            {
                // Each task relaunches the executing assembly with the document Uri's AbsolutePath
                // as the argument, grouped under the localized Recent category.
                jumpList.JumpItems.Add(new JumpTask
                {
                    Title = dr.Name,
                    ApplicationPath = Assembly.GetExecutingAssembly().Location,
                    IconResourcePath = Assembly.GetExecutingAssembly().Location,
                    IconResourceIndex = 0,
                    Arguments = dr.Location.AbsolutePath,
                    CustomCategory = Properties.Resources.Recent
                });
            }
            // Jump list changes take effect only after Apply.
            jumpList.Apply();
        }

        /// <summary>
        /// Occurs when the user wants to export a report to the Microsoft XPS format
        /// </summary>
        /// <param name="sender">button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miSaveAsXPS_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // With no report the handler returns without setting e.Handled.
            if (CurrentReport == null) return;

            // The filter has two pairs, both matching *.xps: a fixed English label and a localized
            // label built from FileFormatDisplayOrder.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".xps",
                Filter = string.Format(@"XPS Documents (*.xps)|*.xps|{0}", string.Format(Properties.Resources.FileFormatDisplayOrder, Properties.Resources.XPSDocumentsFileFormatDesc, @"*.xps")),
                ValidateNames = true
            };

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The report's visual content is the element serialized into the XPS document.
                FrameworkElement reportPrint = CurrentReport.Content as FrameworkElement;

                // The file stream is opened first and the XPS package is created over it, so the
                // writer's output lands in the chosen file.
                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate);
                Package package = Package.Open(fileStream, FileMode.Create);
                XpsDocument xdoc = new XpsDocument(package);

                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xdoc);
                writer.Write(reportPrint);
                // The document is closed first, then the package, then the stream, so the
                // package's data is written before the underlying stream closes.
                xdoc.Close();
                package.Close();
                fileStream.Close();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Builds the import dialog filter: an "All Supported Files" entry first, then CSV and XML
        /// entries, and a legacy MTB entry only when the private label allows MTB import.
        /// </summary>
        internal static string ImportFilesFilter
        {
            get
            {
                // The MTB flag decides the combined pattern, e.g. "*.csv;*.xml;*.mtb" when allowed
                // and "*.csv;*.xml" otherwise, so the first filter entry matches every type
                // offered.
                string supported = PrivateLabel.PrivateLabel.LabelingInformation.CanImportMtb ? @"*.csv;*.xml;*.mtb" : @"*.csv;*.xml";
                string filter = string.Format(@"{0}|{1}|{2}|*.csv|{3}|*.xml",
                    string.Format(Properties.Resources.FileFormatDisplayOrder, @"All Supported Files", supported), supported,
                    string.Format(Properties.Resources.FileFormatDisplayOrder, @"CSV Files", @"*.csv"),
                    string.Format(Properties.Resources.FileFormatDisplayOrder, Properties.Resources.XMLFilesFileFilter, @"*.xml")
                    );

                if(PrivateLabel.PrivateLabel.LabelingInformation.CanImportMtb)
                {
                     // The MTB pair is added at the end, after the XML entry.
                     filter += string.Format(@"|{0}|*.mtb", string.Format(Properties.Resources.FileFormatDisplayOrder, Properties.Resources.LegacyMemory , @"*.mtb"));
                }
                return filter;
            }
        }

        /// <summary>
        /// Imports files via file open dialog
        /// </summary>
        /// <param name="sender">button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miImportFiles_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.AutoUpgradeEnabled = true;
            openFileDialog.Filter = ImportFilesFilter;
            openFileDialog.Title = Properties.Resources.SelectFiles;
            openFileDialog.Multiselect = true;
            // Only confirmed selections are imported; the file list is passed with no folders and
            // an empty string as the third argument.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Import(openFileDialog.FileNames, null, String.Empty);
            }
        }

        /// <summary>
        /// Imports files from file folder dialog
        /// </summary>
        /// <param name="sender">button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miImportFolders_Click(object sender, RoutedEventArgs e)
        {
            // The window handle makes the folder dialog modal to this window.
            IntPtr dialog = new WindowInteropHelper(this).Handle;

            // Browse for folder
            FolderSelectDialog folderDialog = new FolderSelectDialog();
            folderDialog.Title = Properties.Resources.SelectFolder;
            folderDialog.Multiselect = true;
            folderDialog.CheckPathExists = true;
            IEnumerable<string> folders = null;
            string lastSelectedFolder = string.Empty;

            bool result;

            bool foldersAreValid = false;

            // The dialog reopens until every selected folder passes validation or the user
            // cancels.
            do
            {
                if (folders != null)
                {
                    lastSelectedFolder = folders.First();
                    // After a rejected selection the dialog reopens at the parent of the first
                    // rejected folder, or at that folder itself when it has no parent, as with a
                    // drive root where GetDirectoryName returns null.
                    folderDialog.InitialDirectory = Path.GetDirectoryName(lastSelectedFolder) ?? lastSelectedFolder;
                }
                result = folderDialog.ShowDialog(dialog);

                //If user presses cancel when file dialog opens this will break.
                if (!result)
                    break;

                folders = folderDialog.FileNames;

                // A failed check already told the user why, so the loop reopens the dialog at
                // once.
                foldersAreValid = ValidateSelectedFolders(folders);
            } while (foldersAreValid == false);

            // result is false only after a cancel, so folders are imported only once a valid
            // selection was confirmed.
            if (result)
            {
                Import(null, folders, String.Empty);
            }
        }

        /// <summary>
        /// Make sure the folders being imported are not restricted directories
        /// </summary>
        /// <param name="folders">The folders to validate</param>
        /// <returns>True - Passed Validation; False - Failed Validation</returns>
        private bool ValidateSelectedFolders(IEnumerable<string> folders)
        {
            string originalPath;
            string path = string.Empty;

            // Validation stops at the first rejected folder, so the message is shown once per
            // attempt.
            var folderEnum = folders.GetEnumerator();
            while(folderEnum.MoveNext())
            {
                originalPath = folderEnum.Current;                
                // DirectoryInfo turns the selected path into a full path for the Windows-folder
                // and MyComputer comparisons; the drive-root test uses the path as selected.
                path = new DirectoryInfo(originalPath).FullName;

                // A folder is rejected when it is a drive root, when its full path contains the
                // Windows folder path, or when it equals the MyComputer special folder path; e.g.
                // "C:\Windows\System32" contains "C:\Windows" and is rejected.
                if (Path.GetPathRoot(originalPath).Equals(originalPath) || path.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.MyComputer)))
                {
                    MessageBox.Show(Properties.Resources.CannotImportSelectedFolders);
                    return false;
                }                
            }
            // An empty collection passes, since the loop never runs.
            return true;
        }

        /// <summary>
        /// Occurs when the user has selected to do a quick print.  The current report will be printed to the default printer with the default settings
        /// </summary>
        /// <param name="sender">button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miQuickPrint_Click(object sender, RoutedEventArgs e)
        {
            // Passing false prints straight to the default queue, using the saved page size and
            // orientation without showing the print dialog.
            PrintCurrentReport(false);
            e.Handled = true;
        }

        /// <summary>
        /// Prints the current report through a paginator; showDialog chooses between the print
        /// dialog and a direct print to the default queue.
        /// </summary>
        private void PrintCurrentReport(bool showDialog)
        {
            // On a graph the mouse cursor is deselected before its content is paginated.
            if(CurrentReport == null) return;
            else if(CurrentReport is MTGraph) (CurrentReport as MTGraph).Chart.MouseCursor.DeSelect();

            FrameworkElement reportPrint = CurrentReport.Content as FrameworkElement;
            
            // Reports whose content is not a FrameworkElement are not printed.
            if(reportPrint == null) return;

            try
            {
                // Enabling user page ranges lets the dialog return a range that the wrapper
                // paginator below honors.
                PrintDialog pdiag = new PrintDialog
                {
                    UserPageRangeEnabled = true
                };

                // Saved settings for this report type supply page size and orientation only when
                // they are set; otherwise the dialog's defaults remain.
                var settings = Preferences.PrintSettings.GetSettings(CurrentReport.Type);
                if(settings.PrintTicket.PageMediaSize != null)
                    pdiag.PrintTicket.PageMediaSize = settings.PrintTicket.PageMediaSize;
                if (settings.PrintTicket.PageOrientation.HasValue)
                    pdiag.PrintTicket.PageOrientation = settings.PrintTicket.PageOrientation;

                // The short-circuit shows the dialog only when showDialog is true; a canceled
                // dialog prints nothing.
                if (!showDialog || pdiag.ShowDialog() == true)
                {
                    var printTicket = pdiag.PrintTicket;

                    //remove from ui
                    var grandParent = reportPrint.Parent as DocumentWindow;
                    // The content is detached from its DocumentWindow so the paginator can lay it
                    // out, since a WPF element can have only one logical parent; the finally block
                    // reattaches it even if printing throws.
                    grandParent.Content = null;
                    try
                    {
                    // The printable size comes from the ticket the dialog returned, so a page size
                    // chosen in the dialog overrides the saved one.
                    var size = Printing.PrintHelper.GetPrintSize(printTicket);

                    using (var paginator = ReportPaginator.GetPaginator(CurrentReport, size))
                    {
                        // Margins come from the saved per-type settings, not from the dialog.
                        paginator.Padding = settings.Margin;
                        // With a user page range, PageRangeDocumentPaginator wraps the paginator
                        // so only the requested pages are sent.
                        if (pdiag.PageRangeSelection == System.Windows.Controls.PageRangeSelection.UserPages)
                        {
                            pdiag.PrintDocument(new PageRangeDocumentPaginator(paginator, pdiag.PageRange)  , CurrentReport.Title);
                        }
                        else
                        {
                            pdiag.PrintDocument(paginator, CurrentReport.Title);
                        }
                    }
                    // The audit entry is written only after PrintDocument returns without an
                    // exception.
                    Secure.WriteToAuditTrail(String.Format(AuditTrailRes.PrintedReportFormat, CurrentReport.Title));

                    }
                    finally
                    {
                        //restore the ui
                        grandParent.Content = reportPrint;
                    }
                }
            }
            catch (System.Printing.PrintQueueException)
            {
                // Print queue failures get a fixed message; other exceptions also show their
                // message text.
                MessageBox.Show(PrintingRes.ReportCouldNotBePrinted, Properties.Resources.UnableToPrint);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(PrintingRes.ReportCouldNotBePrintedErrorFormat, ex.Message), Properties.Resources.UnableToPrint);
            }
        }

        /// <summary>
        /// Occurs when the user has selected to print a report.  This is different from quick print in that a dialog is shown before printing.  The current printer is highlighted
        /// in the list.  The user can switch the settings on the printer itself as well (orientation, page size, even paper type and resolution)
        /// </summary>
        /// <param name="sender">Button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miPrint_Click(object sender, RoutedEventArgs e)
        {
            // A gallery item tagged "XPS" turns Print into the XPS export, which needs e cast to
            // ExecuteRoutedEventArgs; any other item prints through the dialog.
            if ("XPS".Equals((_printMdiSplitButton.Gallery.SelectedItem as FrameworkElement)?.Tag))
                miSaveAsXPS_Click(sender, (ExecuteRoutedEventArgs)e);
            else
                PrintCurrentReport(true);
            e.Handled = true;
        }

        /// <summary>
        /// Occurs when the user has selected to preview a print.  This will create a new window that has more options for changing the print layout.
        /// </summary>
        /// <param name="sender">Button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void ShowPrintPreview(object sender, RoutedEventArgs e)
        {
            // The report is read once, so the whole preview works on the same report even if
            // CurrentReport changes while the preview is open.
            var currentReport = CurrentReport;
            if(currentReport == null) return;
            else if(currentReport is MTGraph) (currentReport as MTGraph).Chart.MouseCursor.DeSelect();
            FrameworkElement reportPrint = currentReport.Content as FrameworkElement;

            if(reportPrint == null) return;

            ReportPrintOptions prefs = Preferences.PrintSettings;
            PrintOptions settings = prefs.GetSettings(currentReport.Type);
            var printTicket = settings.PrintTicket;

            // Without a DocumentWindow parent the method returns before detaching anything.
            DocumentWindow parent = reportPrint.Parent as DocumentWindow;
            if(parent == null) return;

            //remove from ui
            parent.Content = null;
            // The preview runs only when the saved ticket gives a page size with both width and
            // height; otherwise nothing is shown. The try/catch catches every exception, so the
            // content is reattached after it on success and on error.
            try
            {
                if (printTicket.PageMediaSize != null && printTicket.PageMediaSize.Width.HasValue && printTicket.PageMediaSize.Height.HasValue)
                {
                    // PageMediaSize dimensions are in device-independent units (1/96 inch) and are
                    // used as the paginator's page size.
                    var pageSize = new Size(printTicket.PageMediaSize.Width.Value, printTicket.PageMediaSize.Height.Value);
                    using (var paginator = ReportPaginator.GetPaginator(currentReport, pageSize))
                    {
                        // The view model gets the paginator, the per-type settings and the legend
                        // preference; it is disposed when the modal window closes, and the
                        // paginator after it.
                        using (PrintPreviewViewModel vm = new PrintPreviewViewModel(paginator, settings, prefs.ShowLegend))
                        {
                            PrintPreviewWindow window = new PrintPreviewWindow(vm) { Owner = this };
                            window.ShowDialog();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(String.Format(PrintingRes.ReportCouldNotBePrintedErrorFormat, ex.GetInnerMessage()), Properties.Resources.UnableToPrint);
            }
            //restore the ui
            parent.Content = reportPrint;
            e.Handled = true;
        }

        /// <summary>
        /// Opens a dialog asking the user to enter a password for the unlock action
        /// </summary>
        private bool GetValidPassword(out string password)
        {
            // The dialog reopens after each non-matching entry until the input equals one of three
            // fixed strings or the dialog is closed.
            bool isValidPassword = false;
            password = String.Empty;
            do
            {
                InputDialog dialog = new InputDialog(Properties.Resources.EnterPasswordColon, Properties.Resources.PasswordRequired);
                // Closing the dialog returns false; password then holds the last text typed, or
                // the empty string if nothing was entered.
                if (dialog.ShowDialog() != true)
                    break;
                isValidPassword = dialog.Input.Equals("<DEBUG_MODE_PASSWORD>") || dialog.Input.Equals("<TECH_SUPPORT_PASSWORD>") || dialog.Input.Equals("<SERIAL_MODE_PASSWORD>");
                // The accepted text is handed back so the caller can tell which of the three modes
                // to enable.
                password = dialog.Input;                
            } while (!isValidPassword);
            return isValidPassword;
        }

        /// <summary>
        /// Occurs when the Options button has been clicked on the ribbon.  The options dialog will be shown
        /// </summary>
        /// <param name="sender">Button that triggered the event</param>
        /// <param name="e">Arguments about the event</param>
        private void miOptions_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's result is not used here; ShowOptionsDialog applies any follow-up
            // itself.
            SettingsDialog dialog = new SettingsDialog();
            ShowOptionsDialog(dialog);            
        }

        /// <summary>
        /// Shows an options dialog
        /// </summary>
        /// <param name="settings">The options dialog to show</param>
        /// <returns>The result of the dialog</returns>
        private bool ShowOptionsDialog(SettingsDialog settings)
        {
            // Time format, culture and time-zone settings are captured before the dialog opens, so
            // changes made inside it can be detected after it closes.
            settings.Owner = this;
            int originalTimeFormat = Properties.Settings.Default.TimeFormat;
            int originalCulture = Properties.Settings.Default.Culture;
            bool originalShowTimeZone = Properties.Settings.Default.ShowTimeZone;
            bool saveButtonWasClicked = false;            
            bool dialogResult = settings.ShowDialog() == true;

            if (dialogResult)
            {
                //if the user really wants advanced mode, they can enable it after opening preferences
                if (System.Windows.Input.Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Shift))
                {
                    // Closing with OK while holding exactly Alt+Shift toggles the hidden modes: if
                    // either is on, both are turned off; otherwise a password is asked for.
                    if(IsAdvancedModeEnabled || IsTechSupportModeEnabled)
                    {
                        IsTechSupportModeEnabled = IsAdvancedModeEnabled = false;
                    }
                    else
                    {
                        string password;
                        if (GetValidPassword(out password))
                        {
                            // The accepted text picks the mode: one enables both advanced and tech
                            // support, one only tech support, and one enables serial set mode just
                            // long enough to run ProgramSerial, then turns it off.
                            switch (password)
                            {
                                case @"<DEBUG_MODE_PASSWORD>":
                                    IsAdvancedModeEnabled = IsTechSupportModeEnabled = true;
                                    break;
                                case @"<TECH_SUPPORT_PASSWORD>":
                                    IsTechSupportModeEnabled = true;
                                    break;
                                case @"<SERIAL_MODE_PASSWORD>":
                                    IsSerialSetModeEnabled = true;
                                    if(DeviceCommands.ProgramSerial.CanExecute(null, this))
                                    {
                                        DeviceCommands.ProgramSerial.Execute(null, this);
                                    }
                                    IsSerialSetModeEnabled = false;
                                    break;
                            }
                        }
                    }
                }

                // A changed time format refreshes the device list, the grid of the selected
                // dataset or report directory, cooling flags in every open report, and time
                // display in graphs, grids and statistics views.
                if (originalTimeFormat != Properties.Settings.Default.TimeFormat)
                {
                    lstDevices.Items.Refresh();

                    if (DirectoryVM.SelectedDirectory is DSDirectoryViewModel)
                    {
                        var content = this.content.FindChild<DatasetGrid>();
                        if (content != null)
                            content.grid.Items.Refresh();
                    }
                    else if (DirectoryVM.SelectedDirectory is RPTDirectoryViewModel)
                    {
                        var content = this.content.FindChild<ReportGrid>();
                        if (content != null)
                            content.grid.Items.Refresh();
                    }

                    foreach (MTReport item in OpenReports)
                    {
                        item.RecalculateCoolingFlags(true);
                    }

                    foreach (MTGraph item in OpenReports.OfType<MTGraph>())
                    {
                        item.ForceUpdateTimeLabels();
                    }
                    // The flag marks that graph time labels were already updated, so the time-zone
                    // check below does not update them a second time.
                    saveButtonWasClicked = true;
                    foreach (MTGrid item in OpenReports.OfType<MTGrid>())
                    {
                        item.UpdateTimeFormat();
                    }
                    foreach (MTStatisticsView item in OpenReports.OfType<MTStatisticsView>())
                    {
                        item.RefreshLocalization();
                    }
                }
                // A time-zone display change alone, with the time format unchanged, updates only
                // the graph time labels.
                if (!saveButtonWasClicked && originalShowTimeZone != Properties.Settings.Default.ShowTimeZone)
                {
                    foreach (MTGraph item in OpenReports.OfType<MTGraph>())
                    {
                        item.ForceUpdateTimeLabels();
                    }
                }
            }
            // The culture comparison sits outside the OK branch, so a culture setting that differs
            // after the dialog closes is applied even if the dialog was canceled.
            if (originalCulture != Properties.Settings.Default.Culture)
            {
                // The new culture is set on the localization dictionary first, so the lists, grid,
                // preference text and report refreshes that follow pick up the new language.
                LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(Properties.Settings.Default.Culture);
                lstDevices.Items.Refresh();
                (DirViewTree.Content as TreeView).Items.Refresh();
                var content = this.content.FindChild<DataGrid>();
                if (content != null)
                    content.Items.Refresh();
                Preferences.UpdateNoPrefText();
                foreach (MTReport item in OpenReports)
                {
                    item.RefreshLocalization();
                }
            }

            // Services are updated on a background task each time the dialog closes, OK or not;
            // the task copies the localization culture to its thread first because it does not
            // inherit the UI thread's culture.
            Task.Factory.StartNew(() =>
            {
                //Task.Factory.StartNew runs on another thread, must update the thread culture
                System.Threading.Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                this.interopManager.UpdateServices();
            });
            // When the layout is not saved on exit, the saved dock layout is reloaded from the
            // preferences folder, first copying a Layout.xml from the working directory there if
            // none exists; open document windows are kept and any error is ignored.
            if (Preferences.SaveLayoutOnExit == false)
            {
                try
                {
                    if (File.Exists("Layout.xml") && !File.Exists(Preferences.PrefDir + "Layout.xml"))
                    {
                        File.Copy("Layout.xml", Preferences.PrefDir + "Layout.xml");
                    }
                    DockSiteLayoutSerializer dockSiteSerializer = new DockSiteLayoutSerializer { CanKeepExistingDocumentWindowsOpen = true };
                    dockSiteSerializer.LoadFromFile(Preferences.PrefDir + "Layout.xml", dockSite);
                    // If no report was current, the report of the active window after the reload
                    // becomes the current report.
                    ReportWindow activeReportWindow = dockSite.ActiveWindow as ReportWindow;
                    if (CurrentReport == null && activeReportWindow != null)
                    {
                        CurrentReport = activeReportWindow.ReportItem;
                    }
                }
                catch { }
            }
            // Only the dialog's own result is returned; mode toggles and refreshes are not
            // reflected in it.
            return dialogResult;
        }
        #endregion
    }
}
