/*
 * Handles datasets read from devices, trims open graph reports to freshly downloaded device
 * series, disposes finished background workers and sets the batch status icon. A dataset read
 * event from a MiWiDevice runs the series check, which removes datasets that match none of the
 * downloaded ones from any graph report sharing at least one of them. The event then hands the
 * dataset to realtime alarming on the UI thread when an open graph report shows its device.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VelleNix;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using PRIRONOR.Cloud.DB.API;
using LORRIRIA.Cloud;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    #region Enums

    /// <summary>
    /// An Enum that shows project options
    /// </summary>
    public enum ProjectOptions
    {
        None, //0
        InProcess, //1
        Completed,  //2
        MTCloud //3
    }

    /// <summary>
    /// An Enum that shows the Report menu options
    /// </summary>
    public enum ReportOptions
    {
        None, // 0
        ProjectReportList,  // 1
        Graph, // 2
        GraphList, // 3
        Summary, // 4
        SummaryList, // 5
        Pdf // 6
    }

    /// <summary>
    /// an Enum that shows the options on the devices menu.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum RefreshStates
    {
        None,
        ActiveScan,
        PassiveScan
    }
    #endregion

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Private Methods

        private void CheckForLoggerSeriesStart(IEnumerable<VelleNix.Dataset> downloadedData)
        {
            // A report qualifies when any of its datasets has an equal device with the same
            // StartDate as a downloaded dataset; reports sharing nothing are left untouched.
            var reports = OpenReports.Where(a => a.Type == ReportType.Graph).Where(a => a.Children.Datasets.Any(b =>
            {
                return downloadedData.Any(c => c.Device.Equals(b.Device) && c.Device.StartDate == b.Device.StartDate);
            }));

            foreach (var report in reports)
            {
                var children = report.Children;

                // Example: a report holding devices A and B, with only A downloaded, loses B.
                // ToArray snapshots the list first so removing children does not change the
                // collection being enumerated.
                children.Datasets.Where(a => downloadedData.Any(b => a.Device.Equals(b.Device) && a.Device.StartDate == b.Device.StartDate) == false).ToArray().ForEach(a => children.RemoveChild(children.GetChild(a)));
            }
        }

        /// <summary>
        /// Meant as a RunWorkerCompleted handler; it only disposes the worker that raised it.
        /// </summary>
        private void FtpFileClean(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).Dispose();
        }

        private void FtpSendEmail(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).Dispose();
        }

        private void VelleNixDevice_DatasetRead(object sender, DatasetReadEventArgs e)
        {
            Dataset dataset = e.Dataset;
            Device device = dataset.Device;
            if (dataset.Device is MiWiDevice)
                if (dataset.Device.StartDate == device.StartDate)
                    CheckForLoggerSeriesStart(new List<Dataset> { dataset });

            // Dispatcher.Invoke runs the add on the window's thread and blocks the caller until it
            // finishes.
            if (OpenReports.Where(a => a.Type == ReportType.Graph).SelectMany(a => a.Children.Datasets).Any(a => a.Device.Equals(device)))
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => dataset.AddTo(RealtimeAlarming.RealtimeDatasets)));
        }

        private void PopulateBatchState()
        {
            // TryFindResource yields null for a missing key, which leaves the content empty.
            var drawing = (Drawing)this.TryFindResource(DownloadedIcon);

            if (UnviewedLatestProject != null)
                drawing = (Drawing)this.TryFindResource(ArchiveWarningIcon);

            this.batchState.Content = drawing;
        }
        #endregion
    }
}
