using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LORRIRIA.Cloud;
using LORRIRIA.Exporters;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using PRIRONOR.Cloud.Common;
using static VelleNix.ExtensionMethods;

namespace LORRIRIA
{
    /// <summary>The report workspace's members that the main window's parts call (the workspace is the dock site's documents).</summary>
    public partial class MainWindow
    {
        /// <summary>The number of loggers the cloud account has claimed.</summary>
        private int GetCurrentDeviceCount()
        {
            return CloudManager.Manager.LoggersClaimedByMyAccount.Length;
        }

        /// <summary>The number of loggers the cloud account may claim.</summary>
        private uint MaxDeviceCount
        {
            // A negative limit becomes 0 rather than wrapping in the uint cast. For example, -1
            // gives 0 instead of 4294967295.
            get { return (uint)Math.Max(0, CloudManager.Manager.MaximumAllowedLoggers); }
        }

        /// <summary>Tells the user that cloud monitoring of a logger could not be changed, and why.</summary>
        private void ShowCloudMonitoringError(CloudResult result)
        {
            // Queued through the dispatcher so it can be called from any thread. The message box
            // opens later, on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(this, Properties.CloudRes.CannotEnableCloudMonitoring.AddCloudResultCode(result), Title, MessageBoxButton.OK, MessageBoxImage.Warning)));
        }

        /// <summary>Exports the reports saved in these files to Excel, a workbook beside each file.</summary>
        private void ExpExcel(string[] files)
        {
            // Null and empty paths are skipped.
            foreach (string file in files.Where(f => !string.IsNullOrEmpty(f)))
            {
                // A file that does not load as an MTFFReport yields null and is passed over
                // without any message.
                MTReport report = (VelleNixFileFormat.Load(file) as MTFFReport)?.Report;
                // The workbook goes beside the source file with its extension swapped, so "run.x"
                // is saved as "run.xlsx".
                if (report != null)
                    new ExcelExporter(report).Save(Path.ChangeExtension(file, ".xlsx"));
            }
        }

        /// <summary>Saves the report of a workspace window where it was saved last, or asks where (never saved, or <paramref name="saveAs"/>).</summary>
        private void Save(ReportWindow window, bool saveAs)
        {
            MTReport report = window.ReportItem;
            if (saveAs || !report.Saved)
                report.UISave();
            else
                report.Save();
        }

        /// <summary>True when the report of that file is open already; its window is brought forward.</summary>
        private bool CheckReportIsAlreadyOpened(string file)
        {
            // Only reports last saved to a file are compared. A report last saved elsewhere never
            // counts as already open.
            ReportWindow window = MdiWindows.FirstOrDefault(w => w.ReportItem.LastSaveDestination == SaveDestination.File && VelleNix.Utils.ArePathsEqual(file, w.ReportItem.LastSaveLocation));
            window?.Activate();
            return window != null;
        }

        /// <summary>Back from the backstage to the reports: the report tab is shown.</summary>
        private void RibbonBackstageHomeButton_Click(object sender, RoutedEventArgs e)
        {
            ribbon.SelectedTab = reportTab;
        }

        /// <summary>Asks where to save a file of <paramref name="dataset"/> (named after its logger); null when the user cancels.</summary>
        private string GetSaveFilePath(VelleNix.Dataset dataset, string extension)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog { FileName = dataset.Device.SerialNumber + extension, DefaultExt = extension, Filter = VelleNixFileFormat.Filter, AddExtension = true };
            // The user cancelling gives null.
            return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>The save button is enabled while reports are open.</summary>
        private void SetSavebuttons()
        {
            _fileSaveRibbonButton.IsEnabled = OpenReports.Any();
        }
    }

    /// <summary>What a CSV import is told: the file, whether it is in the program's own CSV layout, and the logger the readings are of.</summary>
    public class ImportOptions
    {
        public string FilePath { get; set; }
        public bool ShowFormat { get; set; }
        public string SerialNumber { get; set; }
        public VelleNix.Device.DeviceModel Model { get; set; }
    }

    internal static class ActionExtensions
    {
        /// <summary>Runs the action off the UI thread; an error it throws is shown to the user (not written to the error log).</summary>
        internal static void BeginInvokeNonPersistentErrors(this Action action, Window owner)
        {
            // The continuation runs only when the action throws. It runs on a pool thread, so the
            // message box is sent to the owner's dispatcher. GetBaseException unwraps the
            // AggregateException to the innermost error.
            Task.Factory.StartNew(action).ContinueWith(t => owner.Dispatcher.BeginInvoke(new Action(() =>
                MessageBox.Show(owner, t.Exception.GetBaseException().Message, owner.Title, MessageBoxButton.OK, MessageBoxImage.Error))), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
