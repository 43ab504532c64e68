/*
 * Abstract base for paginators that lay out a report for printing and preview. PageSize and
 * Padding call abstract hooks whenever their values change, so a derived paginator can lay out its
 * pages again. GetPaginator picks the derived type from the report's runtime type and uses margins
 * stored in preferences for each report type.
 */
using System;
using System.Printing;
using LORRIRIA.Reports;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    public abstract class ReportPaginator : DocumentPaginator, IDisposable
    {
        private MTReport _report;

        /// <summary>
        /// PageSize and Padding go through their setters, so the hooks run from this constructor
        /// before any derived constructor body. A zero size or all-zero padding equals the field's
        /// default value, so it fires no hook.
        /// </summary>
        public ReportPaginator(MTReport report, Size pageSize, Thickness padding)
        {
            this._report = report;
            this.PageSize = pageSize;
            this.Padding = padding;
        }

        public MTReport Report
        {
            get { return this._report; }
        }

        /// <summary>
        /// Returns this paginator by default; derived types may return a different one that is used
        /// only for the preview.
        /// </summary>
        public virtual DocumentPaginator GetPreviewPaginator()
        {
            return this;
        }

        public override IDocumentPaginatorSource Source
        {
            get { return new DocumentPaginatorSource(this); }
        }

        /// <summary>
        /// Graphs also receive the saved legend flag, and any other report type throws
        /// ArgumentException.
        /// </summary>
        public static ReportPaginator GetPaginator(MTReport report, Size pageSize)
        {
            if (report is MTGraph)
            {
                return new MTGraphPaginator(report as MTGraph, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Graph).Margin, Preferences.PrintSettings.ShowLegend);
            }
            else if (report is MTGrid)
            {
                return new MTGridPaginator(report as MTGrid, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Grid).Margin);
            }
            else if (report is MTStatisticsView)
            {
                return new MTStatisticsPaginator(report as MTStatisticsView, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Statistics).Margin);
            }

            throw new ArgumentException(ExceptionsRes.UnrecognizedReport);
        }

        private Thickness _padding;
        /// <summary>
        /// The setter on this property will trigger a call to OnPaddingChanged
        /// </summary>
        public Thickness Padding
        {
            get { return this._padding; }
            set
            {
                if(this._padding == value) return;
                this._padding = value;
                this.OnPaddingChanged();
            }
        }
        protected abstract void OnPaddingChanged();

        private Size _pageSize;
        /// <summary>
        /// The setter on this property will trigger a call to OnPageSizeChanged
        /// </summary>
        public override sealed Size PageSize
        {
            get { return this._pageSize; }
            set
            {
                // Equal values return early, so assigning the same size again does not run the
                // layout hook a second time.
                if (this._pageSize == value) return;
                this._pageSize = value;
                this.OnPageSizeChanged();
            }
        }
        protected abstract void OnPageSizeChanged();

        protected abstract void OnDispose();
        public void Dispose()
        {
            // Disposal is left entirely to the derived OnDispose.
            this.OnDispose();
        }
    }
}
