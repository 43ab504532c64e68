/*
 * Handles the main window's tool commands: showing debug and network-graph windows, beeping
 * selected wireless boards, minimising to and restoring from a tray icon, toggling a fast-timeout
 * flag, batch-exporting log files to CSV, viewing a memory dump, parsing pasted hex into a virtual
 * device, and editing pressure coefficients. Batch export, coefficient writing and dump download
 * run on background workers, while their dialogs and viewers are opened on the UI thread. The tray
 * handlers share the trayIcon field: window_StateChanged shows the icon and hides the window, and
 * RestoreWindow reverses both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Definitions;
using ObdaLio;
using LORRIRIA.Reports;
using LORRIRIA.Wireless;

namespace LORRIRIA
{
    /// <summary>
    /// Main Window
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        // Added on to the menu to display all messages we have
        private void btnMessages_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Wraps a new DebugMessages view in a read-only document hosted by dockSite and
            // activates it so it comes to the front.
            new ReadOnlyDocumentWindow(dockSite, Strings.DebugMessagesTitle, Strings.DebugMessagesTitle, null, new DebugMessages()).Activate();
        }
        
        //Plays the buzzer on a device to locate it in the room
        private void Locate_Click(object sender, RoutedEventArgs e)
        {
            // OfType keeps only the wireless boards from the selection, so other selected device
            // types are skipped rather than causing a cast failure.
            foreach (BoardWMiWiDevice device in lstDevices.SelectedItems.OfType<BoardWMiWiDevice>())
            {
                device.Beep(60);
            }
        }
        
        //Shows us an RSSI window
        private void btnRSSI_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Only the first connected MiWiManager is used; when none is connected the button does
            // nothing.
            MiWiManager manager = connectedDevices.OfType<MiWiManager>().FirstOrDefault();
            if (manager != null)
            {
                NetworkGraphDisplay networkGraphDisplay = new NetworkGraphDisplay(manager);
                new ReadOnlyDocumentWindow(dockSite, "Network Graph", LORRIRIA.Properties.Resources.WirelessDiagnostics , null, networkGraphDisplay).Activate();
                // The same graph instance that feeds the display is handed to
                // GenerateReportWindow, so the report and the graph window share one data source.
                GenerateReportWindow(networkGraphDisplay.Graph);
            }
        }

        private void window_StateChanged(object sender, EventArgs e)
        {
            // Hides to the tray only when a tray icon exists and the MinimizeToTray setting is on;
            // otherwise the window is left minimised as usual.
            if (WindowState == WindowState.Minimized && trayIcon != null)
                if (LORRIRIA.Properties.Settings.Default.MinimizeToTray)
                {
                    trayIcon.Visible = true;
                    // Hide takes the window off screen entirely; RestoreWindow reverses this
                    // together with the icon's visibility.
                    Hide();
                }
        }

        /// <summary>
        /// Wired to a Windows Forms tray icon, hence the Forms mouse event types; right and middle
        /// double clicks are ignored.
        /// </summary>
        private void trayIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //restore the window when it is double clicked
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                RestoreWindow();
            }
        }

        private void RestoreWindow()
        {
            //hides the trayIcon
            trayIcon.Visible = false;
            //show the window
            Show();
            // Show has to run first, because a hidden window cannot take focus.
            Focus();
            //this makes the window normal
            WindowState = WindowState.Normal;
        }

        private void btnFastTimeout_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Flips the shared fastTimeout flag and mirrors it onto the checked state of the
            // ribbon button that raised the command, so the button shows the current mode.
            fastTimeout = !fastTimeout;
            ((sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)).IsChecked = fastTimeout;
        }
        
        private void btnTCConvert_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Opens a modeless converter window with a fresh view model each time, so nothing
            // carries over between openings.
            new Helper_Classes.TCConverterHelper() { DataContext = new Helper_Classes.TCConverterVM() }.Show();
        }

        private void BatchExport_Click(object sender, ExecuteRoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg;

            string filter = FileFormat.VelleNixFileFormat.Filter;
            string ext = FileFormat.VelleNixFileFormat.Extension;

            // Multiselect lets several log files be exported in one batch, and the filter limits
            // the picker to the log file format.
            dlg = new System.Windows.Forms.OpenFileDialog { DefaultExt = ext, Filter = filter, Multiselect = true, ValidateNames = true };

            // A version of zero or less skips the check entirely and falls into the larger limits
            // below; only versions 1 to 10 are refused.
            int version = LORRIRIA.Helpers.GetExcelVersion();
            if (version > 0)
            {
                if (version < 11)
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.UnsupportedExcelVersionMessage, LORRIRIA.Properties.Resources.UnsupportedExcelVersionTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            // Starting below zero leaves the limits a little short of the sheet sizes: 65536 - 7 =
            // 65529 rows for version 11, and 1048576 - 7 = 1048569 otherwise. Each chunk written
            // below holds this many rows.
            int maxRows = -7;
            int atATime = -2;
            if (version == 11) // < Office 2007
            {
                maxRows += 65536;
                atATime += 256;
            }
            else
            {
                maxRows += 1048576;
                atATime += 16384;
            }

            // All work starts only after the picker is confirmed; cancelling creates nothing.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] files = dlg.FileNames;

                // Runs on the progress dialog's worker thread; files is captured before the worker
                // starts, so the picker itself is never read from the worker.
                DoWorkEventHandler logLoading = (obj, args) =>
                {
                    string dir;
                    // Output goes beside the first selected file, so every selected file exports
                    // into the same CSVExport subfolder.
                    if (files.Length >= 1)
                      dir = System.IO.Path.GetDirectoryName(files[0]);
                    else
                      return;

                    // CreateDirectory does nothing when the folder already exists, so repeated
                    // batches reuse it.
                    System.IO.Directory.CreateDirectory(dir + "\\CSVExport");
                    // Bare file names of the whole selection, compared later against chunk names
                    // built from each source path.
                    var allFileNames = files.Select(s=>s.Split('\\').Last()).ToList();
                    
                    int errorOccurs = 0;
                    for (int i = 0; i < files.Length; ++i)
                    {
                        string fileString = files[i];
                        VelleNix.LogFile log = new VelleNix.LogFile(files[i], false);
                        var options =
                            VelleNix.Services.ExcelExportOptions.CreateDefaultOptions(log);
                        // Drops the first detail entry of VelleNix type from the default options,
                        // if one exists, before the format is switched to CSV.
                        var details =
                            options.Details.Where(s => s.DetailType == VelleNix.Services.ExcelDetailType.VelleNix).FirstOrDefault();
                        if(details != null)
                            options.RemoveDetail(details);
                        options.Properties.ExportFormat =
                            VelleNix.Services.ExportFormat.CSV;

                        string fileName = log.DownloadInformation.SerialNumber;
                        // Matches a space followed by a bracketed number, as in a serial such as
                        // 'AB123 (2)'; only such serials go through the renaming loop below.
                        System.Text.RegularExpressions.Regex formatChanged = new System.Text.RegularExpressions.Regex(@"\s\(\d{1,}\)");
                        if (formatChanged.IsMatch(log.DownloadInformation.SerialNumber))
                        {
                            string fileNamecheck = dir + "\\CSVExport\\" + log.DownloadInformation.SerialNumber.Split(' ')[0] + "." + options.Properties.CurrentExportFormat;
                            int copy = 1;
                            int dot = fileString.LastIndexOf(".");
                            // Probes AB123.1<ext>, AB123.2<ext> and so on in CSVExport, where
                            // <ext> is the source file's extension from its last dot, stopping at
                            // the first name not on disk.
                            do
                            {
                                string extension = fileString.Substring(fileString.IndexOf(".", dot));
                                fileNamecheck = dir + "\\CSVExport\\" + log.DownloadInformation.SerialNumber.Split(' ')[0] + "." + copy + extension;
                                copy++;
                            } while (System.IO.File.Exists(fileNamecheck));
                            // Takes the text after the last backslash and before its first dot, so
                            // 'AB123.3.cd7' yields 'AB123'; the copy number only drives the
                            // probing loop and does not reach fileName.
                            fileName = fileNamecheck.Substring(fileNamecheck.LastIndexOf("\\"), fileNamecheck.Length - fileNamecheck.LastIndexOf("\\"));
                            fileName = fileName.Substring(1, fileName.Length - 1);
                            fileName = fileName.Split('.')[0];

                        }

                        string fileLocation = dir + "\\CSVExport\\" + fileName + "." + options.Properties.CurrentExportFormat;

                        // An existing target is only counted in errorOccurs; the export still goes
                        // ahead.
                        if (File.Exists(fileLocation))
                        {
                          errorOccurs++;
                        }

                        // A range is kept only when the defaults supply a selected range with both
                        // indices non-negative.
                        if (!String.IsNullOrWhiteSpace(options.SelectedRange) && options.MinIndex > -1 && options.MaxIndex > -1)
                        {
                            options.IsRange = true;
                            options.RangeType = RangeType.Index;
                        }
                        else
                            options.IsRange = false;

                        // Logs with at least maxRows records are split into numbered chunk files,
                        // and smaller logs are written as one file in the else branch. With
                        // maxRows 65529 and 150000 records, the loop writes records 0 to 65528 as
                        // _1 and 65529 to 131057 as _2, and the remaining 18942 go to _3.
                        if (log.DataCount >= maxRows)
                        {
                            long start = 0;
                            long remainingRows = log.DataCount;
                            int sheetCount = 1;
                            List<string> strList = new List<string>();
                            while (remainingRows >= maxRows)
                            {
                                options.IsRange = true;
                                options.RangeType = RangeType.Index;
                                long end = start + maxRows;
                                options.MinIndex = start;
                                // Indices start through end - 1 give each chunk exactly maxRows
                                // records.
                                options.MaxIndex = end - 1;
                                if (options.Properties.CurrentExportFormat != ExportFormat.ColumnFormattedCSV ||
                                    options.Properties.CurrentExportFormat != ExportFormat.VelleNixCSV)
                                    options.Properties.CurrentExportFormat = ExportFormat.ColumnFormattedCSV;
                                // thisSheet keeps the number this chunk is written under, because
                                // sheetCount moves on right after a successful write.
                                int thisSheet = sheetCount;
                                while (true)
                                {

                                    string excelFileName = @dir + @"\CSVExport\" + fileName + "_" + (sheetCount) + "." + options.Properties.CurrentExportFormat;
                                    // When the chunk file already exists, nothing is written and
                                    // sheetCount stays put, so the next chunk reuses the same
                                    // number.
                                    if (File.Exists(excelFileName))
                                    {
                                        errorOccurs++;
                                        break;
                                    }
                                    options.ExportToFile(excelFileName);
                                    ++sheetCount;
                                    break;
                                }
                                int extension = fileString.LastIndexOf(".");
                                string ready = fileString.Substring(0, extension);
                                while (true)
                                {
                                    ready = fileString.Substring(0, extension) + "_" + (thisSheet);
                                    if (allFileNames.Contains(ready+".cd7"))
                                    {
                                        errorOccurs++;
                                        break;
                                    }
                                    break;
                                }
                                // Passes the chunk file just written, numbered sheetCount - 1
                                // after the increment, to the service's Convert and opens the
                                // returned path as a LogFile that is not kept.
                                new VelleNix.LogFile(VelleNix.ServiceBase.GetInstance().Convert(@dir + @"\CSVExport\" + fileName + "_" + (sheetCount - 1) + "." + options.Properties.CurrentExportFormat), false);
                                start = end;
                                remainingRows -= maxRows;
                            }
                            // The tail begins where the last full chunk ended, and MaxIndex is set
                            // to -1 for its upper end while the format switches to VelleNixCSV.
                            options.MinIndex = start;
                            options.MaxIndex = -1;
                            options.Properties.CurrentExportFormat = ExportFormat.VelleNixCSV;

                            string lastExcelFileName = @dir + @"\CSVExport\" + fileName + "_" + (sheetCount) + "." + options.Properties.CurrentExportFormat;

                            if (!File.Exists(lastExcelFileName))
                                options.ExportToFile(@dir + @"\CSVExport\" + fileName + "_" + (sheetCount) + "." + options.Properties.CurrentExportFormat);
                            else
                            {
                                errorOccurs++;
                            }
                            new VelleNix.LogFile(VelleNix.ServiceBase.GetInstance().Convert(@dir + @"\CSVExport\" + fileName + "_" + (sheetCount) + "." + options.Properties.CurrentExportFormat), false);

                            // Deletes both the .cd7 and .CSV files for every chunk number from 1
                            // to sheetCount; File.Delete does not throw when a file is absent.
                            for (int deleting = 1; deleting <= sheetCount; ++deleting)
                            {
                                System.IO.File.Delete(@dir + "\\CSVExport\\" + fileName + "_" + deleting + ".cd7");
                                System.IO.File.Delete(@dir + "\\CSVExport\\" + fileName + "_" + deleting + ".CSV");

                            }
                        }
                        else
                        {
                            if (options.Properties.CurrentExportFormat != ExportFormat.VelleNixCSV)
                                options.Properties.CurrentExportFormat = ExportFormat.VelleNixCSV;
                            options.IsRange = true;
                            options.RangeType = RangeType.Index;
                            // The format was just forced to VelleNixCSV, so this always yields
                            // .csv here.
                            string excelFileExtension = options.Properties.CurrentExportFormat == ExportFormat.ExcelOpenXml ||
                                                        options.Properties.CurrentExportFormat == ExportFormat.Excel ? ".xlsx" : ".csv";
                            // An existing target only raises an information box; the export below
                            // still runs and writes to that same path.
                            if (File.Exists(@dir + @"\CSVExport\" + fileName + excelFileExtension))
                              MessageBox.Show(
                                "The file to be exported to '" + @dir + @"\CSVExport\" + fileName + excelFileExtension +
                                "' already exists.  This file was either a file with the same serial number, " +
                                "or a file overflow from excel.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                            options.ExportToFile(@dir + @"\CSVExport\" + fileName + excelFileExtension);
                        }

                        // The log is disposed only while Telegraphs.Reading is non-null; the
                        // forced collection then waits for finalizers before the next file is
                        // opened.
                        if (VelleNix.Telegraphs.Reading != null)
                        {
                            log.Dispose();
                        }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                };

                // With cancellation off, the batch runs through every selected file once started,
                // and the indeterminate bar shows no per-file progress.
                ProgressDialog loadProgDiag = new ProgressDialog(LORRIRIA.Properties.OptionsRes.Exporting, false)
                {
                    Owner = Application.Current.MainWindow,
                    SupportsCancellation = false,
                    CancelText = LORRIRIA.Properties.Resources.Cancel,
                    IsIndeterminate = true,
                };
                loadProgDiag.RunWorkerThreadShowDialog(logLoading, null);
            }
        }

        private void MemoryDump_Click(object sender, ExecuteRoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            // DoDownload(true) runs off the UI thread, and the completion handler runs back on the
            // UI thread, where the viewer window can be created.
            worker.DoWork += (obj, args) => DoDownload(true);
            worker.RunWorkerCompleted += (sender2, args) =>
            {
                try
                {
                    // First throws when nothing is selected; that lands in the catch and shows the
                    // unable-to-open message.
                    var firstDevice = GetSelectedDevices().First();
                    
                    //Strip the '@' symbol and convert to donwload
                    byte[] logFileBytes = firstDevice.ModelInfo.Concat(firstDevice.Configuration).ToArray();
                    // File has been downloaded, now open it with a viewer
                    DataViewer viewer = new DataViewer(logFileBytes) { Owner = Application.Current.MainWindow };
                    viewer.Show();

                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(LORRIRIA.Properties.Resources.UnableToOpenFile, LORRIRIA.Properties.Resources.UnableToOpenFile, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
            worker.RunWorkerAsync();
        }

        private void DeviceParser_Click(object sender, ExecuteRoutedEventArgs e)
        {
          // Payloads longer than size bytes take a 16-byte metadata header, and shorter ones a
          // 4-byte header.
          int size = 271;
          try
          {
            var dialog = new ErrorDeviceParseDialog { Owner = this };
            var vm = new ErrorDeviceParseVM(new Helper_Classes.ViewService(dialog));
            dialog.DataContext = vm;
            var dlgReturn = dialog.ShowDialog();
            if (dlgReturn.GetValueOrDefault())
            {
              // A line counts as hex data only if it contains two consecutive digits or uppercase
              // letters. Every space-separated token on such a line is then parsed as hex, so a
              // non-hex token throws FormatException, and a value above FF throws
              // OverflowException, into the catch below.
              Regex hexFilter = new Regex(@"[0-9A-Z]{2}");
              List<byte> byteList = new List<byte>();
              foreach (var line in vm.ReportText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
              {
                if (hexFilter.IsMatch(line))
                {
                  foreach (var byteString in line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                  {
                    byteList.Add(byte.Parse(byteString.Trim(), System.Globalization.NumberStyles.AllowHexSpecifier));
                  }
                }
              }
              if (byteList.Count == 0)
              {
                MessageBox.Show("No details provided, please try again", "Device Parser");
                return;
              }

              // For example, 300 parsed bytes exceed 271, so the first 16 become meta and the
              // other 284 data; 100 bytes give 4 meta and 96 data.
              int v1 = byteList.Count > size ? 16 : 4;
              byte[] meta = byteList.Take(v1).ToArray();
              byte[] data = byteList.Skip(v1).ToArray();
              // A virtual device built from the parsed bytes is shown in the properties dialog,
              // modally over this window.
              new DevicePropertiesDialog(Device.CreateVirtualDevice(META: meta, DATA: data)) { Owner = this }.ShowDialog();

            }
          }
          catch (Exception ex)
          {
            // GetInnerMessage puts the innermost failure text in the box so it can be copied.
            MessageBox.Show(string.Format("Something went wrong, please copy the following to an email and send to support@vendor.example\n{0}", ex.GetInnerMessage()), "Error");
          }
        }
        
        private void PressureCoefficients_Click(object sender, RoutedEventArgs e)
        {
            // Works only when the selected item is a PR140; any other selection returns silently.
            PR140 device = lstDevices.SelectedItem as PR140;
            if (device == null)
                return;

            var dialog = new PressureCoefficientsDialog();
            dialog.Owner = this;
            var viewService = new Helper_Classes.ViewService(dialog);
            var vm = new PressureCoefficientsVM(viewService);
            dialog.DataContext = vm;

            // Copies the device's coefficients into the view model by index, so vm.Coefficients
            // must hold at least as many entries as the device list or this throws.
            for (int i = 0; i < device.LinearisationCoefficients.Count; ++i)
                vm.Coefficients[i].Value = device.LinearisationCoefficients[i];
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                // Writing happens only after both the dialog's OK and a second Yes confirmation.
                if (System.Windows.MessageBox.Show(Strings.CoefficientsChangeWarning, Strings.ChangeCoeffientsTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ProgressDialog progDiag = new ProgressDialog(Strings.SettingCoefficients, true) { Owner = App.Current.MainWindow, Title = Strings.SetValueTitle, IsIndeterminate = true };
                    progDiag.RunWorkerThreadShowDialog((obj, args) =>
                    {
                        // Runs on the progress worker and replaces the whole list from the view
                        // model, so the device ends up with exactly as many coefficients as
                        // vm.Coefficients holds before SaveMetaData is called.
                        device.LinearisationCoefficients.Clear(); vm.Coefficients.ToList().ForEach(p => device.LinearisationCoefficients.Add(p.Value));
                        device.SaveMetaData();
                    });
                }
            }
        }
    }
}
