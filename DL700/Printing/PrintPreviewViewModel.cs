/*
 * Drives a print preview for a report. It pushes the page size and margin chosen in a
 * PrintSettingsViewModel into a ReportPaginator, renders that paginator's preview into an
 * in-memory XPS package, and exposes the result as Document for display. Any property change on
 * the settings model, or a toggle of ShowLegend, runs that refresh again, and a failed render
 * rolls the paginator back to its previous size and padding. Printing goes through a PrintDialog
 * with the same size and orientation, and SetDefault writes the current choices back to
 * Preferences.PrintSettings. The memory stream, package and PackageStore entry live until the next
 * render or Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Documents;
using MTCommon;
using LORRIRIA.Reports;
using System.Windows.Input;
using ObdaLio.Helpers;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    public class PrintPreviewViewModel : NotifyPropertyChangedBase, IDisposable
    {
        private IDocumentPaginatorSource _Document;
        private ReportPaginator _paginator;

        /// <summary>
        /// The order matters here: the paginator, the settings model and _showLegend must all be
        /// set before ForceDocumentRefresh, which reads all three to build the first preview.
        /// </summary>
        public PrintPreviewViewModel(ReportPaginator element, PrintOptions printOptions, bool showLegend)
        {
            this.PrintMe = new RelayCommand(this.PrintDocument);
            this.SetDefaultCommand = new RelayCommand(this.SetDefault);
            this.Paginator = element;
            this._settingsViewModel = new PrintSettingsViewModel(printOptions);
            // Any property change on the settings model rebuilds the preview, including a custom
            // margin being added and selected; Dispose removes this handler.
            this._settingsViewModel.PropertyChanged += SettingsViewModel_PropertyChanged;
            this._showLegend = showLegend;
            this.ForceDocumentRefresh();
        }

        public IDocumentPaginatorSource Document
        {
            get { return this._Document; }
            set
            {
                // This is a reference comparison, so only a different document object raises the
                // change notification.
                if (value == this._Document) return;
                this._Document = value;
                this.OnPropertyChanged("Document");
            }
        }

        public ReportPaginator Paginator
        {
            get { return this._paginator; }
            set
            {
                if (value == this._paginator) return;
                this._paginator = value;
                this.OnPropertyChanged("Paginator");
            }
        }

        public ICommand PrintMe { get; private set; }

        public ICommand SetCustomMargin { get; private set; }

        public ICommand SetDefaultCommand { get; private set; }

        private PrintSettingsViewModel _settingsViewModel;
        public PrintSettingsViewModel SettingsViewModel
        {
            get { return this._settingsViewModel; }
        }

        /// <summary>
        /// Only graph reports offer a legend, and ForceDocumentRefresh uses this to decide whether
        /// to cast the paginator to MTGraphPaginator.
        /// </summary>
        public bool HasLegend
        {
            get { return this.Paginator.Report.Type == ReportType.Graph; }
        }

        private bool _showLegend;
        public bool ShowLegend
        {
            get { return this._showLegend; }
            set
            {
                if (this._showLegend == value) return;
                this._showLegend = value;
                // The flag is announced first and the preview is then rendered again, so the
                // legend appears or disappears on screen.
                this.OnPropertyChanged("ShowLegend");
                this.ForceDocumentRefresh();
            }
        }

        private void PrintDocument(object o)
        {
            // User page ranges are enabled so the dialog can report PageRangeSelection.UserPages,
            // which is handled below; a cancelled or closed dialog returns without printing.
            var printDialog = new PrintDialog { UserPageRangeEnabled = true };
            if (!printDialog.ShowDialog().GetValueOrDefault()) return;

            var sizeAndOrientationHolder = this._settingsViewModel.SelectedPageSize;
            var printOrientation = this._settingsViewModel.SelectedOrientation;

            // Either selection can be null, for example when the printer reported no orientation;
            // in that case the dialog's own ticket value is kept.
            if (sizeAndOrientationHolder != null)
                printDialog.PrintTicket.PageMediaSize = sizeAndOrientationHolder.Size;
            if (printOrientation != null)
                printDialog.PrintTicket.PageOrientation = printOrientation.Orientation;
            try
            {
                // A user range wraps the full paginator in PageRangeDocumentPaginator; in both
                // branches the full paginator is printed, not the preview paginator shown on
                // screen.
                if (printDialog.PageRangeSelection == PageRangeSelection.UserPages)
                {
                    printDialog.PrintDocument(new PageRangeDocumentPaginator(this.Paginator, printDialog.PageRange), this.Paginator.Report.Title);
                }
                else
                {
                    printDialog.PrintDocument(this.Paginator, this.Paginator.Report.Title);
                }
            }
            catch (System.Printing.PrintQueueException)
            {
                // Print queue failures get a fixed message, while any other failure shows its own
                // message text.
                MessageBox.Show(PrintingRes.ReportCouldNotBePrinted, Resources.UnableToPrint);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(PrintingRes.ReportCouldNotBePrintedErrorFormat, ex.Message), Resources.UnableToPrint);
            }
        }

        private void ForceDocumentRefresh()
        {
            // The current size and padding are saved so that a failed render can put them back.
            var currentPaginatorSize = this.Paginator.PageSize;
            var currentPaginatorPadding = this.Paginator.Padding;
            // These assignments fire the paginator's layout hooks only when the new value differs
            // from the old one.
            this.Paginator.PageSize = PrintHelper.GetPrintSize(this._settingsViewModel.PrintTicket);
            this.Paginator.Padding = this._settingsViewModel.SelectedThickness.Thickness;

            if (this.HasLegend)
            {
                // This assumes that a graph report is paginated by MTGraphPaginator, which is what
                // ReportPaginator.GetPaginator creates for graphs.
                var graphPaginator = this.Paginator as MTGraphPaginator;
                graphPaginator.UpdateLegendVisibility(this.ShowLegend);
            }

            try
            {
                this.Document = GetPrintDocument(this.Paginator.GetPreviewPaginator());
            }
            catch (Exception ex)
            {
                // The saved layout is restored and the preview is rendered again; this second
                // render sits outside the try, so if it also fails the exception leaves this
                // method.
                this.Paginator.PageSize = currentPaginatorSize;
                this.Paginator.Padding = currentPaginatorPadding;
                this.Document = GetPrintDocument(this.Paginator.GetPreviewPaginator());
                MessageBox.Show(PrintingRes.UnableToLoadPrintPreviewColon + " " + ex.GetInnerMessage() + Environment.NewLine
                    + Environment.NewLine
                    + PrintingRes.PreviousSettingsRestored, Properties.Resources.UnableToLoad);
            }
        }

        public void Dispose()
        {
            this.FinishPrintDocument();
            this._settingsViewModel.PropertyChanged -= this.SettingsViewModel_PropertyChanged;
        }

        /// <summary>
        /// The in-memory package is registered under this fixed URI in the process-wide
        /// PackageStore, so the XpsDocument can resolve its parts; only one package can hold the
        /// URI at a time.
        /// </summary>
        private const string PACKAGE_URI_STRING = "memorystream://data.xps";
        private System.IO.MemoryStream xpsStream;
        private System.IO.Packaging.Package package;
        private System.Windows.Xps.Packaging.XpsDocument _currentDocument;

        private readonly System.Uri packageUri = new System.Uri(PACKAGE_URI_STRING);

        private System.Windows.Documents.FixedDocumentSequence GetPrintDocument(System.Windows.Documents.DocumentPaginator data)
        {
            // Releasing the previous package first frees the URI, because PackageStore holds one
            // package per URI.
            if (this._currentDocument != null) this.FinishPrintDocument();

            this.xpsStream = new System.IO.MemoryStream();
            this.package = System.IO.Packaging.Package.Open(this.xpsStream, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            System.IO.Packaging.PackageStore.AddPackage(this.packageUri, package);

            this._currentDocument = new System.Windows.Xps.Packaging.XpsDocument(package, System.IO.Packaging.CompressionOption.Maximum, PACKAGE_URI_STRING);
            var writhur = System.Windows.Xps.Packaging.XpsDocument.CreateXpsDocumentWriter(this._currentDocument);
            var printTicket = new System.Printing.PrintTicket();
            // The ticket's media size copies the paginator's page size, for example 816 by 1056
            // units for an 8.5 by 11 inch page at 96 units per inch.
            printTicket.PageMediaSize = new System.Printing.PageMediaSize(data.PageSize.Width, data.PageSize.Height);

            writhur.Write(data, printTicket);
            var sequence = this._currentDocument.GetFixedDocumentSequence();

            // The XpsDocument is closed after writing, but the package and stream are not disposed
            // until FinishPrintDocument, so the returned sequence can still be read from them.
            this._currentDocument.Close();
            return sequence;
        }

        private void FinishPrintDocument()
        {
            // Each step checks for null and clears its field, so calling this twice, or before any
            // render, does nothing extra.
            if (this._currentDocument != null)
            {
                System.IO.Packaging.PackageStore.RemovePackage(this.packageUri);
                this._currentDocument = null;
            }

            if (this.package != null)
            {
                ((IDisposable)this.package).Dispose();
                this.package = null;
            }

            if (this.xpsStream != null)
            {
                this.xpsStream.Dispose();
                this.xpsStream = null;
            }
        }

        private void SetDefault(object a)
        {
            // The method acts only if the user answers Yes. It then copies the legend flag, plus a
            // cloned ticket and margin from the settings model, into the preferences entry for
            // this report's type, and assigns the preferences object back.
            if (MessageBox.Show(Properties.Resources.ConfirmChangeDefault, CoolingFlagsRes.ChangeDefaultCoolingFlagsTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            ReportPrintOptions options = Preferences.PrintSettings;
            options.ShowLegend = this.ShowLegend;
            PrintOptions newPrintOptions = this._settingsViewModel.GetOptions();

            options.UpdateSettings(this.Paginator.Report.Type, newPrintOptions);
            Preferences.PrintSettings = options;
        }

        private void SettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.ForceDocumentRefresh();
        }
    }
}
