/*
 * Wraps saving, deleting and database folder picking for reports and datasets in dialogs,
 * status-bar messages and audit-trail entries. The save methods show a file dialog and switch to a
 * wait cursor for the write, restoring the previous cursor in a finally block. They write the
 * success status and audit line only after the save call returns. The delete methods first set
 * aside items that are open in MainWindow.OpenReports. They then either delete the rest
 * permanently after one final yes/no or move them to a recycle directory. The prompt methods
 * return false when the user cancels, so callers can stop what they were doing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using ObdaLio;
using MTCommon;
using LORRIRIA.Reports;
using System.Collections.Generic;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using LORRIRIA.Exporters;
using LORRIRIA.FileFormat;
using LORRIRIA.Security;

namespace LORRIRIA.Helper_Classes
{
    internal static class UIResponseHelpers
    {
        #region Save and DB Interaction Helpers

        /// <summary>
        /// Saves report to disk
        /// </summary>
        /// <param name="report">The Report to Save to a File</param>
        /// <returns>true if saved sucessfully, false otherwise</returns>
        /// <exception cref="System.ArgumentNullException">thrown if report is null</exception>
        public static bool UISave(this MTReport report)
        {
            // The suggested file name is the title with every character from
            // Path.GetInvalidFileNameChars removed, plus trailing dots.
            System.Windows.Forms.SaveFileDialog fileOptions = new System.Windows.Forms.SaveFileDialog
            {
                AutoUpgradeEnabled = true,
                FileName = SanitizeStringForFileName(report.Title),
                DefaultExt = VelleNixFileFormat.Extension,
                Filter = VelleNixFileFormat.Filter + Resources.ExcelFiles,
                ValidateNames = true,
                Title = Resources.SaveToFile
            };

            System.Windows.Forms.DialogResult result = fileOptions.ShowDialog();
            // Starts true so that only a thrown save clears it; a cancelled dialog is handled
            // separately by the result check on return.
            bool wasSuccessful = true;

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The current override cursor is kept so the finally block can put it back, even
                // if an outer caller had already set one.
                Cursor temp = Mouse.OverrideCursor;
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    MainWindow.WriteStatus(string.Format(Resources.SavingFormat, report.Title));
                    // FilterIndex is 1-based. Case 1 writes the native format through report.Save,
                    // and case 2 exports through OpenXmlExporter.
                    switch (fileOptions.FilterIndex)
                    {
                        case 1:
                            report.Save(fileOptions.FileName);
                            break;
                        case 2:
                            new OpenXmlExporter(report).Save(fileOptions.FileName);
                            break;
                    }
                    MainWindow.WriteStatus(string.Format(Resources.SuccessfullySavedFormat, report.Title));
                    // Reached only when the save did not throw; the audit entry records both the
                    // title and the chosen path.
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToFileFormat, report.Title, fileOptions.FileName));
                }
                catch (Exception e)
                {
                    // Save errors are shown here and not rethrown, so the caller learns of the
                    // failure only through the false return.
                    MessageBox.Show(string.Format(Resources.ErrorOccurredWhileSavingFormat,
                                                    e.GetInnerMessage()),
                                                    Resources.UnableToSave,
                                                    MessageBoxButton.OK, 
                                                    MessageBoxImage.Hand);
                    wasSuccessful = false;
                }
                finally
                {
                    Mouse.OverrideCursor = temp;
                }
            }
            // Cancel returns false, OK followed by an exception returns false, and OK followed by
            // a completed save returns true.
            return result == System.Windows.Forms.DialogResult.OK && wasSuccessful;
        }

        /// <summary>
        /// Saves report collection to disk
        /// </summary>
        /// <param name="report">The Report Collection to Save to a File</param>
        /// <returns>true if saved sucessfully, false otherwise</returns>
        /// <exception cref="System.ArgumentNullException">thrown if report is null</exception>
        public static bool UISave(MTReportCollection report)
        {
            // Unlike the single-report overload, the collection's Name is used unsanitized, only
            // the native filter is offered, and exceptions are not caught.
            System.Windows.Forms.SaveFileDialog fileOptions = new System.Windows.Forms.SaveFileDialog
            {
                FileName = report.Name,
                DefaultExt = VelleNixFileFormat.Extension,
                Filter = VelleNixFileFormat.Filter,
                ValidateNames = true
            };

            System.Windows.Forms.DialogResult result = fileOptions.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Cursor temp = Mouse.OverrideCursor;
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    MainWindow.WriteStatus(string.Format(Resources.SavingFormat, report.Name));
                    report.Save(fileOptions.FileName);
                    MainWindow.WriteStatus(string.Format(Resources.SuccessfullySavedFormat, report.Name));
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToFileFormat, report.Name, fileOptions.FileName));
                }
                finally
                {
                    // The cursor is restored before any save exception leaves the method.
                    Mouse.OverrideCursor = temp;
                }
            }
            // Any OK result returns true, because a failed save leaves through an exception
            // instead.
            return result == System.Windows.Forms.DialogResult.OK;
        }

        public static bool UISaveToDatabase(MTReport report, Window owner)
        {
            // A report that is unmodified and has no previous save destination is skipped entirely
            // and reported as saved.
            if (report.Modified || report.LastSaveDestination != SaveDestination.None)
            {
                // A positive DatabaseKey means the report already has a database record, so it is
                // saved in place without asking for a folder, and control falls through to return
                // true.
                if (report.DatabaseKey > 0)
                {
                    report.Save(SaveDestination.Database);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, report.Title));
                }
                else
                {
                    // The constructor arguments match the pair that PromptReportFolder passes to
                    // PromptDatabaseFolder.
                    TreeViewSelectWindow window = new TreeViewSelectWindow(false, true)
                    {
                        AllowDeletedItemsSelection = false,
                        Title = Resources.SelectFolder,
                        Owner = owner,
                    };
                    bool? result = window.ShowDialog();

                    // A null dialog result, from closing the window without accepting, is treated
                    // as a cancel.
                    if (result.GetValueOrDefault())
                    {
                        RPTDirectoryViewModel directory = window.SelectedDirectory as RPTDirectoryViewModel;
                        // If the selection is not an RPTDirectoryViewModel, for instance when
                        // nothing is selected, the report goes into MTDB.RPTRoot.
                        RPTDirectory report_folder = directory == null ? MTDB.RPTRoot : directory.Directory;

                        report.Save(SaveDestination.Database, report_folder);
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, report.Title));
                        return true;
                    }
                    // The dialog was cancelled, so the report stays unsaved and the caller gets
                    // false.
                    return false;
                }
            }
       
            return true;
        }


        public static void ConfirmDatasetDelete(IEnumerable<Dataset> datasets, bool permanentDelete = false)
        {
            var datasetsToDelete = new List<Dataset>();
            var warnings = new List<string>();

            foreach (var dataset in datasets)
            {
                // A dataset is in use when its DatasetID equals the DatabaseKey of a dataset child
                // of any open report.
                if (MainWindow.OpenReports.Any(r => r.Children.Datasets.Select(d => d.DatabaseKey).Contains(dataset.DatasetID)))
                {
                    warnings.Add(dataset.GetFullString());
                    continue;
                }

                // ToArray runs the reference query once, for both the Length check and the title
                // list.
                Report[] dependentReports = MTDB.GetReferencedReports(dataset).ToArray();
                if (dependentReports.Length != 0)
                {
                    string dependantReport = string.Empty;
                    foreach (Report report in dependentReports)
                    {
                        dependantReport += report.Title + "\r\n";
                    }

                    // The caption is the dataset's User_DeviceID. Any answer other than Yes skips
                    // only this dataset.
                    if (MessageBox.Show(string.Format(Resources.ConfirmRemoveDatasetFromReportsFormat, dataset.GetFullString(), dependantReport), dataset.User_DeviceID, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        continue;
                }
                datasetsToDelete.Add(dataset);
            }
            // If even one dataset is in use, nothing is deleted, including datasets the user
            // already confirmed. With three selected and one open, the result is one warning and
            // zero removals.
            if (warnings.Count > 0)
            {
                // The Count check guarantees at least one element for Aggregate, which throws on
                // an empty sequence. The names are joined with a comma and a line break.
                MessageBox.Show(string.Format(Resources.DatasetsInUseFormat, warnings.Aggregate((u, v) => u + ",\r\n" + v)), Resources.CannotDeleteSelectedDatasets);
            }
            else if (datasetsToDelete.Count > 0)
            {
                if (permanentDelete)
                {
                    // A single confirmation covers the whole batch; answering No deletes none of
                    // them.
                    if (MessageBox.Show(Resources.ConfirmPermDeleteDatasets, Resources.AreYouSure, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        return;

                    foreach (Dataset dataset in datasetsToDelete)
                    {
                        MTDB.DeleteDataset(dataset);
                    }
                }
                else
                {
                    foreach (var dataset in datasetsToDelete)
                    {
                        // Non-permanent deletion moves each dataset into MTDB.RecycleDSDirectory.
                        MTDB.MoveDataset(dataset, MTDB.RecycleDSDirectory);
                    }
                }
            }
        }

        public static void ConfirmReportDelete(IEnumerable<Report> reports, bool permanentDelete = false)
        {
            var reportsToDelete = new List<Report>();

            foreach (var report in reports)
            {
                // Open reports are matched by DatabaseKey against ReportID. Unlike datasets, each
                // open report gets its own message and is skipped, while the others still go
                // ahead.
                if (MainWindow.OpenReports.Count(r => r.DatabaseKey == report.ReportID) > 0)
                {
                    MessageBox.Show(string.Format(Resources.ReportCannotBeDeletedWhileOpenFormat,
                                                  report.Title));
                    continue;
                }
                reportsToDelete.Add(report);
            }

            if (reportsToDelete.Count > 0)
            {
                if (permanentDelete)
                {
                    // One confirmation covers every report left in the batch.
                    if (MessageBox.Show(Resources.ConfirmPermDeleteReports, Resources.AreYouSure, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        return;

                    foreach (Report report in reportsToDelete)
                    {
                        MTDB.DeleteReport(report);
                    }
                }
                else
                {
                    foreach (var report in reportsToDelete)
                    {
                        // Non-permanent deletion moves each report into MTDB.RecycleRPTDirectory.
                        MTDB.MoveReport(report, MTDB.RecycleRPTDirectory);
                    }
                }
            }
        }

        /// <summary>
        /// Prompts the user with a dialog that will ask them to save a modified report
        /// </summary>
        /// <param name="report">the report to prompt the user with a save dialog for</param>
        /// <exception cref="System.ArgumentNullException">thrown if report is null</exception>
        public static bool PromptSaveReport(MTReport report)
        {
            // True tells the caller it may go on, for example to close the report. An unmodified
            // report goes straight to purging.
            bool returnValue = true;
            if (report.Modified)
            {
                MessageBoxResult result = MessageBox.Show( string.Format(Resources.PromptSaveReportFormat, report.Title),
                                                           Resources.UnsavedChanges,
                                                           MessageBoxButton.YesNoCancel);

                // Yes saves to the report's own last destination. No falls to default and discards
                // the changes but still returns true. Cancel returns false.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        try
                        {
                            report.Save();
                            //WriteAuditTrail happens here
                            switch (report.LastSaveDestination)
                            {
                                // The audit entry follows whichever destination the save ended at;
                                // any other destination value writes no entry.
                                case SaveDestination.Database:
                                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, report.Title));
                                    break;
                                case SaveDestination.File:
                                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToFileFormat, report.Title, report.LastSaveLocation));
                                    break;
                            }
                            
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(string.Format(Resources.ErrorOccurredWhileSavingFormat,
                                                           e.GetInnerMessage()),
                                                           Resources.UnableToSave,
                                                           MessageBoxButton.OK,
                                                           MessageBoxImage.Hand);
                            // A failed save returns false, so the report is not purged and its
                            // edits stay cached.
                            returnValue = false;
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        returnValue = false;
                        break;
                    default:
                        break;
                }
                
            }

            // The report is purged from the cache only when the caller may proceed, which keeps
            // cancelled or failed reports intact.
            if (returnValue) report.PurgeFromCache();
            return returnValue;
        }

        /// <summary>
        /// Prompts the user to select a dataset folder in the database, must use an instance of ViewService
        /// </summary>
        /// <param name="service">An instance of ViewService</param>
        /// <param name="directory">The directory the user selected</param>
        public static bool PromptDatasetFolder(ViewService service, out string directory)
        {
            // Dataset folders only: allowDataset is true and allowReport is false.
            return PromptDatabaseFolder(true, false, service, out directory);
        }

        /// <summary>
        /// Prompts the user to select a report folder in the database, must use an instance of ViewService
        /// </summary>
        /// <param name="service">An instance of ViewService</param>
        /// <param name="directory">The directory the user selected</param>
        public static bool PromptReportFolder(ViewService service, out string directory)
        {
            // Report folders only: allowDataset is false and allowReport is true.
            return PromptDatabaseFolder(false, true, service, out directory);
        }

        private static bool PromptDatabaseFolder(bool allowDataset, bool allowReport, ViewService service, out string directory)
        {
            TreeViewSelectWindow window = new TreeViewSelectWindow(allowDataset, allowReport) { AllowDeletedItemsSelection = false };
            // ViewService.ShowDialog sets the parent window as owner and runs the dialog on its
            // dispatcher. A null result counts as a cancel.
            if (service.ShowDialog(window).GetValueOrDefault())
            {
                // A confirmed dialog whose selection is not a DBDirectoryViewModel still returns
                // false.
                if (window.SelectedDirectory is DBDirectoryViewModel)
                {
                    string directoryPath = (window.SelectedDirectory as DBDirectoryViewModel).Directory.GetFullDirectoryPath();
                    directory = directoryPath;
                    return true;
                }
            }

            // The out parameter must be assigned on every path, so failures hand back an empty
            // string.
            directory = string.Empty;
            return false;
        }

        /// <summary>
        /// Removes all invalid characters from a string that will be converted to a file name
        /// </summary>
        /// <param name="fileName">the input string</param>
        /// <returns>the sanitized filename string</returns>
        public static string SanitizeStringForFileName(string fileName)
        {
            // Escaping makes backslash and any other regex metacharacters among the invalid
            // characters match literally inside the character class.
            string invalid = Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            // The first alternative strips a trailing run of dots, together with any invalid
            // characters just before it. The second alternative strips every other run of invalid
            // characters. For example, "Run: 5/6..." loses the colon, the slash and the final
            // dots, giving "Run 56".
            string invalidPattern = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalid);

            // A null title reaching this line makes Regex.Replace throw ArgumentNullException.
            return Regex.Replace(fileName, invalidPattern, "");
        }
        #endregion
    }
}
