/*
 * Handles the main window's menu and ribbon commands: account changes, logout, re-signing a
 * report, opening report and legacy files, refreshing devices, showing help and exporting or
 * importing datasets. Opening goes through UIOpenFile, which sends each path either to
 * OpenLegacyFile or to UIDoOpenFile; both show their own error box and return false on failure, so
 * the caller only counts successes. Signing, renaming, closing and recolouring all act on the
 * shared CurrentReport, which the read-only audit-trail and diagnostics windows set to null. Most
 * changes that alter data are recorded with Secure.WriteToAuditTrail after they succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using VelleNix;
using VelleNix.Communications;
using Microsoft.WindowsAPICodePack.Dialogs;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;
using LORRIRIA.Security.Legacy;
using LORRIRIA.Wireless;
using ObdaLio;
using Path = System.IO.Path;
using WPFLocalizeExtension.Engine;
using Utils = VelleNix.Utils;
using WPFLocalizeExtension.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    public partial class MainWindow
    {
        #region Commands
        #region Top

        private void miChangePassword_Click(object sender, ExecutedRoutedEventArgs e)
        {
            Window pwDlg = new UserPasswordDialog();
            pwDlg.Owner = this;
            pwDlg.ShowDialog();
        }

        private void miChangeUserInfo_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Without a logged-in user there is no account to edit.
            if (Secure.CurrentUser == null)
                return;
            List<string> changes = new List<string>();
            // Shared by both handlers below: PropertyChanging stores the old value as text, and
            // PropertyChanged compares the new value against it, so only properties whose text
            // really changed are listed.
            string originalValue = null;
            Window accountDialog = new AccountSetupDialog(Secure.CurrentUser);
            accountDialog.Owner = this;
            // The property is read by reflection from User using the name in the event args, so
            // any User property the dialog edits is caught without naming it here.
            Secure.CurrentUser.PropertyChanging += (o, args) => originalValue = Convert.ToString(typeof(User).GetProperty(args.PropertyName).GetValue(o, null));
            Secure.CurrentUser.PropertyChanged += delegate(object o, PropertyChangedEventArgs args)
                                                      {
                                                          string newValue = Convert.ToString(typeof(User).GetProperty(args.PropertyName).GetValue(o, null));
                                                          if (originalValue != newValue)
                                                              changes.Add( "" + args.PropertyName +"");
                                                      };
            // The user is saved and audited only if the dialog was accepted and at least one value
            // differs.
            if (accountDialog.ShowDialog().GetValueOrDefault() && changes.Count > 0)
            {
                // Joins the names with the current culture's list separator; for example,
                // ["Email", "Phone"] with separator "," gives "Email, Phone". The blank check
                // leaves out the separator while the accumulated text is still empty.
                string changeString = changes.Aggregate((a, b) => a + (string.IsNullOrWhiteSpace(a) ? string.Empty : LocalizeDictionary.CurrentCulture.TextInfo.ListSeparator + " ") + b);
                Secure.UpdateUser(Secure.CurrentUser);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.UpdatedUserFormat, Secure.CurrentUser.Username, changeString));
            }
        }

        private void miLogout_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // Marks the logout as under way while the save prompts and window closes below run.
            logoutInProgress = true;

            // If the user cancels either save prompt, the logout stops here and nothing is closed.
            if (!ConfirmDownloadAndSave())
                return;

            if (!ConfirmMultiSave(null))
                return;

            // ToArray takes a snapshot because closing a window changes the DocumentWindows
            // collection during the loop.
            foreach (ReportWindow item in dockSite.DocumentWindows.Where(a => a is ReportWindow).ToArray())
            {
                item.Close();
            }

            WriteStatus(string.Empty);

            
            // The event is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invoke.
            var i = Logout;
            if (i != null)
                i(this, EventArgs.Empty);

            logoutInProgress = false;
        }
        /// <summary>
        /// Returns true only when an already signed report was signed again; unsigned reports, or
        /// users without SignReports permission, get false and see no prompt.
        /// </summary>
        private bool CurrentReportCheckSigning(MTReport report)
        {
            if (report.WasSigned && Secure.CurrentUserHasPermission(UserPermissions.SignReports))
            {
                // On Vista and later a task dialog with command links is used. Its links sign
                // inside resign_Click and close the dialog themselves, so an Ok result here means
                // the new signature was applied.
                if (Helpers.IsVista)
                {
                    TaskDialogCommandLink yes = new TaskDialogCommandLink("yesButton", Properties.Resources.ReSign, Properties.Resources.ReSignTheReport);
                    TaskDialogCommandLink no = new TaskDialogCommandLink("noButton", Properties.Resources.LeaveIt, Properties.Resources.DonTReSignTheReport);

                    yes.Click += resign_Click;
                    no.Click += leave_Click;
                    // Leaving the signature alone is the default choice, so pressing Enter keeps
                    // the existing signature.
                    no.Default = true;

                    TaskDialog dialog = new TaskDialog
                                            {
                                                Caption = Properties.Resources.ReportAlreadySigned,
                                                Text =
                                                    string.Format(SecurityRes.ConfirmOverWriteSignature, report.SignedUser),
                                                Icon = TaskDialogStandardIcon.Warning,
                                                OwnerWindowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle
                                            };

                    dialog.Controls.Add(yes);
                    dialog.Controls.Add(no);

                    if (dialog.Show() == TaskDialogResult.Ok)
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ReSignedReportFormat, CurrentReport.Title));
                        return true;
                    }
                }
                else if (MessageBox.Show(string.Format(SecurityRes.ConfirmOverWriteSignature, report.SignedUser), Properties.Resources.ReportAlreadySigned, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    bool result = UIResign(CurrentReport);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ReSignedReportFormat, CurrentReport.Title));
                    return result;
                }

            }

            return false;
        }
        /// <summary>
        /// Closes the hosting task dialog with Cancel, which makes CurrentReportCheckSigning return
        /// false.
        /// </summary>
        private void leave_Click(object sender, EventArgs e)
        {
            ((sender as TaskDialogCommandLink).HostingDialog as TaskDialog).Close(TaskDialogResult.Cancel);
        }
        private void resign_Click(object sender, EventArgs e)
        {
            // The dialog closes with Ok only if signing succeeded; otherwise it stays open, so the
            // user can try again or choose to leave the signature.
            if (UIResign(CurrentReport))
                ((sender as TaskDialogCommandLink).HostingDialog as TaskDialog).Close(TaskDialogResult.Ok);
        }
        /// <summary>
        /// Shows the electronic signature dialog and returns false if it is dismissed; otherwise
        /// returns the result of CurrentReport.Sign.
        /// </summary>
        private bool UIResign(MTReport toSign)
        {
            ElectronicSignatureDialog dlg = new ElectronicSignatureDialog();
            dlg.Owner = this;
            return dlg.ShowDialog().Value ? CurrentReport.Sign(dlg.Signature) : false;
        }

        /// <summary>
        /// Opens each path in order and reports how many loaded. For example, three files with one
        /// failure give the loaded-files message with 2. If nothing loads, the status line is
        /// cleared instead.
        /// </summary>
        public void UIOpenFile(IEnumerable<string> toOpen)
        {
            int numFilesOpened = 0;
            // The previous override cursor is restored in the finally block, so the wait cursor is
            // removed even when an open throws.
            Cursor previous = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                foreach (string file in toOpen)
                {
                    
                    WriteStatus(string.Format(Properties.Resources.LoadingFileFormat, file));
                    string ext = Path.GetExtension(file).ToLower();
                    // Legacy extensions go through the legacy parser only when security is
                    // enabled; otherwise they take the normal load path below.
                    if ((Secure.IsEnabled) && LegacyFileParser.SupportedExtensions.Contains(ext))
                    {
                        // Convert.ToInt32 turns the bool result into 1 or 0 for the success count.
                        numFilesOpened += Convert.ToInt32(OpenLegacyFile(file));
                    }
                    else
                    {
                        // Looks for a report window already showing this file by comparing the
                        // path with its last save location.
                        ReportWindow rw = dockSite.Documents.OfType<ReportWindow>().FirstOrDefault(a => VelleNix.Utils.ArePathsEqual(file, a.ReportItem.LastSaveLocation));
                        if (rw != null)
                        {
                            MessageBoxResult mbr = MessageBox.Show(string.Format(Properties.Resources.ConfirmReloadingOpenReport, rw.ReportItem.Title), Properties.Resources.ReportAlreadyOpen, MessageBoxButton.YesNoCancel);
                            // Cancel stops the whole batch, including files not yet opened; No
                            // skips only this file; Yes falls through and reloads it.
                            if (mbr == MessageBoxResult.Cancel)
                            {
                                Mouse.OverrideCursor = previous;
                                return;
                            }
                            else if (mbr == MessageBoxResult.No)
                            {
                                continue;
                            }
                        }

                        numFilesOpened += Convert.ToInt32(UIDoOpenFile(file));
                    }
                }
                if (numFilesOpened > 0)
                    WriteStatus(string.Format(Properties.Resources.SuccessfullyLoadedFilesFormat, numFilesOpened));
                else
                    WriteStatus(string.Empty);
            }
            finally
            {
                Mouse.OverrideCursor = previous;
            }

        }

        /// <summary>
        /// Loads a file and shows it. Collection files are only added to the open collections,
        /// while report files get a window, an audit entry and an MRU entry. Returns false after
        /// showing an error for any non-critical exception.
        /// </summary>
        private bool UIDoOpenFile(string file)
        {
            VelleNixFileFormat formatObject = null;
            try
            {
                formatObject = VelleNixFileFormat.Load(file);
                if (formatObject is MTFFCollectionReport)
                {
                    DBTables.OpenCollections.Add((formatObject as MTFFCollectionReport).Collection);
                }
                else
                {
                    // An open window for the same path is closed first, so a reload replaces the
                    // old window rather than duplicating it.
                    ReportWindow rw = dockSite.Documents.OfType<ReportWindow>().FirstOrDefault(a => VelleNix.Utils.ArePathsEqual(file, a.ReportItem.LastSaveLocation));
                    if (rw != null)
                    {
                        rw.Close();
                    }
                    // Any loaded object that is not a collection report is treated as an
                    // MTFFReport here.
                    GenerateReportWindow((formatObject as MTFFReport).Report);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.OpenedReportFromPathFormat, (formatObject as MTFFReport).Report.Title, file));
                    SaveToMRU(file);
                }
                return true;
            }
            catch (Exception e)
            {
                // Critical exceptions are rethrown; every other failure is reported to the user
                // and counted as not opened.
                if (Utils.IsCriticalException(e)) throw;
                MessageBox.Show(string.Format(Properties.Resources.ErrorOpeningFileFormat, file, e.GetInnerMessage()), Properties.Resources.UnableToOpenFile, MessageBoxButton.OK, MessageBoxImage.Error);
                // On the internal network the exception is also serialized to the shared error log
                // folder.
                if (Helpers.IsNetworkInternal)
                    ErrorHandler.SerializeException(e, Helpers.GetUNCPath("ErrorLog"));
                return false;
            }
        }

        /// <summary>
        /// Opens an audit-trail (.tsf) or report (.sdf) file. Returns false if the file is already
        /// open or fails to load.
        /// </summary>
        private bool OpenLegacyFile(string file)
        {
            try
            {
                // Legacy windows store their full path in ToolTip, so that value is used to find a
                // document already showing this file.
                DockingWindow existing = dockSite.Documents.FirstOrDefault(a => VelleNix.Utils.ArePathsEqual(file, a.ToolTip.ToString()));
                if (existing != null)
                {
                    // An already open file is brought to the front and returns false, so it is not
                    // counted as newly loaded.
                    existing.Activate();
                    return false;
                }
                string ext = Path.GetExtension(file).ToLower();
                switch (ext)
                {
                    case ".tsf":
                        // The audit trail is shown read-only in a grid bound to the table's
                        // default view.
                        DataTable table = LegacyFileParser.OpenAuditTrail(file);
                        ReadOnlyDocumentWindow dw = new ReadOnlyDocumentWindow(dockSite);
                        dw.Title = Path.GetFileName(file);
                        dw.ToolTip = file;
                        dw.Content = new AuditTrailGrid
                        {
                            DataContext = table.DefaultView
                        };
                        dw.CanAttach = true;
                        // The mouse handler is attached to the read-only window here, as it is for
                        // the diagnostics window.
                        dw.PreviewMouseDown += dw_PreviewMouseDown;
                        dw.Activate();
                        // An audit-trail window has no report behind it, so report commands are
                        // cleared.
                        CurrentReport = null;
                        break;
                    case ".sdf":
                        MTReport rep = LegacyFileParser.OpenSdf(file);
                        GenerateReportWindow(rep);
                        CurrentReport = rep;
                        break;
                    default:
                        // Any other extension throws; the catch below turns this into the usual
                        // error box and a false result.
                        throw new FileFormatException(new Uri(file), ExceptionsRes.UnrecognizedFileFormat);
                }

                return true;
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e)) throw;
                MessageBox.Show(string.Format(Properties.Resources.ErrorOpeningFileFormat, file, e.GetInnerMessage()), Properties.Resources.UnableToOpenFile, MessageBoxButton.OK, MessageBoxImage.Error);
                if (Helpers.IsNetworkInternal)
                    ErrorHandler.SerializeException(e, Helpers.GetUNCPath("ErrorLog"));
                return false;
            }

        }

        private void miCloseCurrent_Click(object sender, RoutedEventArgs e)
        {
            // Expects a report window holding CurrentReport to exist, because First throws if none
            // matches.
            bool result = dockSite.DocumentWindows.OfType<ReportWindow>().First(a => ReferenceEquals(a.ReportItem, CurrentReport)).Close();
        }

        private void CreateCollection_Click(object sender, ExecuteRoutedEventArgs e)
        {
            MTDB.CreateFolder(MTDB.RPTRoot, Properties.Resources.NewCollection, true);
            e.Handled = true;
        }

        private void RefreshAll_Click(object sender, RoutedEventArgs e)
        {
            // Each wireless manager announces itself before the device refresh below.
            foreach (MiWiManager provider in Providers.OfType<MiWiManager>())
                provider.AnnounceMe();

            // Busy devices are skipped. Wireless devices are refreshed only when IsMine is true,
            // and other devices only when they are not reading in real time.
            foreach (Device item in lstDevices.Items)
            {
                if (item.IsBusy)
                    continue;
                if (item is MiWiDevice ? !(item as MiWiDevice).IsMine : item.IsRealtimeReading)
                    continue;
                item.RefreshAsync();
            }
        }

        private void twDevices_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the devices tool window selects the Devices ribbon tab, and
            // tabDevices_Focused selects the window in return.
            ribbon.SelectedTab = tabDevices;
        }

        private void twDevices_GotMouseCapture(object sender, RoutedEventArgs e)
        {
        }

        private void twDevices_GotKeyboardFocus(object sender, RoutedEventArgs e)
        {
        }

        private void tabDevices_Focused(object sender, RoutedEventArgs e)
        {
            twDevices.IsSelected = true;
        }

        private void btnShowAlarmLog_Click(object sender, RoutedEventArgs e)
        {
            RealtimeAlarming.ShowLog();
        }

        private void btnErrors_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // A single error dialog instance is reused and shown without blocking. Opening it
            // clears the active-errors flag.
            this.errorDlg.Owner = this;
            this.errorDlg.Show();
            this.errorDlg.BringIntoView();
            ErrorsVM.HasActiveErrors = false;
        }

        private void ButtonMoreBackgroundColors_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Only graphs have a background colour. The picker starts from the current brush's
            // colour, which is read as a SolidColorBrush.
            if (CurrentReport is Reports.Graph.MTGraph)
            {
                ColorPickerDialog dlg = new ColorPickerDialog((((CurrentReport as Reports.Graph.MTGraph).BackgroundBrush as SolidColorBrush)).Color);
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    (CurrentReport as Reports.Graph.MTGraph).BackgroundBrush = new SolidColorBrush(dlg.SelectedColor);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedBackgroundColorOfGraphFormat, CurrentReport.Title));
                }
            }
        }

        private void btnTestW_Click(object sender, ExecuteRoutedEventArgs e)
        {
            Testing.TestBoardWChannels();
        }

        private void dockSite_WindowContextMenu(object sender, DockingMenuEventArgs e)
        {
            // Adds a Rename item only to the window menu of report windows.
            if (e.Window is ReportWindow && e.Kind == DockingMenuKind.Window)
            {
                MenuItem mi = new MenuItem();
                mi.Header = Properties.Resources.Rename;
                mi.Click += RenameReport_Click;
                // Both are inserted at index 3, so the separator ends up at 3 and Rename at 4. The
                // menu must already hold at least three items.
                e.Menu.Items.Insert(3, mi);
                e.Menu.Items.Insert(3, new Separator());
            }
        }
        /// <summary>
        /// Renames CurrentReport, which is the report of the window whose menu was opened, using
        /// the current title as the default input.
        /// </summary>
        private void RenameReport_Click(object sender, RoutedEventArgs e)
        {
            InputDialog id = new InputDialog(Properties.Resources.EnterNewReportNameColon, Properties.Resources.EnterNewReportName, CurrentReport.Title);
            if (id.ShowDialog().Value)
                CurrentReport.Title = id.Input;
        }
        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string helpFilePath = PrivateLabel.PrivateLabel.LabelingInformation.HelpFileName;
            // Simplified Chinese tags such as zh-Hans keep the full tag; every other culture uses
            // its two-letter code.
            CultureInfo ci = LocalizeDictionary.Instance.Culture;
            string cultureForHelp = ci.IetfLanguageTag.Contains("Hans") ? ci.IetfLanguageTag : ci.TwoLetterISOLanguageName;
            // Builds the name of a localized help file. For example, "Help.chm" with culture fr
            // becomes "Help(fr.chm". If that file is absent, the base file is used.
            string tempFilePath = helpFilePath.Replace(".chm", "(" + cultureForHelp + ".chm");
            if (File.Exists(tempFilePath))
                helpFilePath = tempFilePath;
            if (!File.Exists(helpFilePath))
            {
                MessageBox.Show(Properties.Resources.HelpMissingMsg, Properties.Resources.HelpMissingTitle);
                return;
            }
            // A string parameter names a topic, combined with the culture folder; for example, fr
            // and "intro.htm" give "fr\intro.htm". Without one, the open screen tip's help URI is
            // used, and otherwise the help file opens at its start.
            if (e.Parameter is String)
            {
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath, System.Windows.Forms.HelpNavigator.Topic, Path.Combine(cultureForHelp, e.Parameter.ToString()));
            }
            else if (ScreenTipService.CurrentScreenTip != null && ScreenTipService.CurrentScreenTip.HelpUri != null)
            {
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath, System.Windows.Forms.HelpNavigator.Topic, Path.Combine(cultureForHelp, ScreenTipService.CurrentScreenTip.HelpUri.OriginalString));
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath);
            }
        }

        /// <summary>
        /// Exports every dataset to a chosen folder through MTDB.MassExport.
        /// </summary>
        private void btnExportOldDatasets_Click(object sender, ExecuteRoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Properties.Resources.SelectFolder;
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DirectoryInfo di = new DirectoryInfo(fbd.SelectedPath);
                // Drive roots and read-only or system folders are refused before anything is
                // written.
                if(di.FullName == di.Root.FullName || di.Attributes.HasFlag(FileAttributes.ReadOnly) || di.Attributes.HasFlag(FileAttributes.System)) 
                {
                    MessageBox.Show(Properties.Resources.CannotExportToTheSelectedFolder);
                    return;
                }
                try
                {
                    MTDB.MassExport(fbd.SelectedPath);
                }
                catch (Exception ex)
                {
                    // An export failure is shown with its message, and the command ends.
                    MessageBox.Show(string.Format(Properties.Resources.UnableToSaveToFolderFormat, ex.Message), Properties.Resources.UnableToSave);
                    return;
                }
            }
        }
        private void btnImportDatasets_Click(object sender, ExecuteRoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Properties.Resources.SelectFolder;
            // The new-folder button is hidden, since an import needs a folder that already holds
            // files.
            fbd.ShowNewFolderButton = false;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ImportDatasets(fbd.SelectedPath);
            }
        }

        /// <summary>Imports the datasets of a folder's .dvf files (what Export old datasets writes) into the database.</summary>
        internal static void ImportDatasets(string folder)
        {
            DirectoryInfo di = new DirectoryInfo(folder);
            foreach (FileInfo fi in di.EnumerateFiles())
            {
                // The comparison is case-sensitive, so only files whose extension is exactly
                // ".dvf" are imported.
                if (fi.Extension != ".dvf") continue;
                // Each file's bytes are deserialized to a DatasetAlarmsStore, and its populated
                // dataset is imported into the database.
                MTDB.ImportDataset((Helper_Classes.SerializerHelper.DeserializeFromDB(File.ReadAllBytes(fi.FullName)) as DatasetAlarmsStore).GetPopulatedDataset(), null);
            }
        }
        private void btnThrow_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Fills the array with the values 0 through 126 and turns them into ASCII text, so the
            // thrown message contains every one of those characters.
            byte[] vals = new byte[127];
            for (int i = 0; i < vals.Length; i++)
            {
                vals[i] = (byte)i;
            }
            string final = System.Text.Encoding.ASCII.GetString(vals);

            // Throws on purpose so that unhandled-exception handling can be exercised.
            throw new DivideByZeroException("My message here" + final);
        }

        private void btnWirelessDiag_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Diagnostics use the first wireless manager found; without one, the user is told and
            // nothing opens.
            var wmp = Providers.OfType<MiWiManager>().FirstOrDefault();

            if (wmp == null)
            {
                MessageBox.Show(Properties.Resources.NoWirelessInterfacesConnected);
                return;
            }
            // The diagnostics view gets its own view model, which wraps the chosen manager.
            ReadOnlyDocumentWindow window = new ReadOnlyDocumentWindow(dockSite, "CtrlWirelessDiagnostics", Properties.Resources.WirelessDiagnostics, null, 
                new WirelessDiagnostics { DataContext = new WirelessDiagnosticsViewModel(wmp) });
            window.PreviewMouseDown += dw_PreviewMouseDown;
            window.Activate();
            // The diagnostics window is not a report, so CurrentReport is cleared.
            CurrentReport = null;
        }
        #endregion

        #endregion
    }
}
