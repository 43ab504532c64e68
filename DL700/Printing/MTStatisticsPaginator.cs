/*
 * Splits a statistics report into printed WPF pages made of a summary panel, a dataset summary
 * grid and a statistics grid. Repaginate measures an off-screen StatisticsPrintTemplate, splits
 * each grid's columns into horizontal slices that fit the page width (InitializeGridSizes,
 * FitColumn, CanFitColumns), then walks the rows page by page and records every output page as an
 * MTStatisticsPrintViewModel. GetPage later binds one shared template to a stored view model and
 * rebuilds its tables from the recorded row and column ranges. PageCount, GetPage and
 * FirstPageWithStatistics repaginate lazily whenever _isPageCountValid has been cleared by a
 * change of font size, column margin, padding or page size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using System.Windows.Media;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.PrintTemplates;
using LORRIRIA.Helper_Classes;
using MTCommon.Extensions;
using ObdaLio;
using System.Threading;
using System.Windows.Markup;
using System.Globalization;
using System.Collections;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Page layout is computed once into _pageViewModels and replayed by GetPage, so everything
    /// GetPage draws must be captured in a view model during Repaginate.
    /// </summary>
    public class MTStatisticsPaginator : ReportPaginator
    {
        //Backing variables
        private StatisticsPrintTemplate _template;
        /// <summary>
        /// Print sources wrapping the report's rows and column descriptions; the first serves the
        /// statistics grid, the second the dataset grid.
        /// </summary>
        private IGridPrintSource<StatisticsGridRow> _statisticsGridSource;
        private IGridPrintSource<DatasetSummaryVM> _datasetGridSource;
        /// <summary>
        /// One entry per output page in print order, horizontal pages included, so its count is the
        /// page count.
        /// </summary>
        private List<MTStatisticsPrintViewModel> _pageViewModels;
        /// <summary>
        /// Index into Properties where each horizontal slice of the dataset grid starts; empty when
        /// the dataset has no rows.
        /// </summary>
        private List<int> _datasetStartIndices;
        /// <summary>
        /// Number of tables placed side by side across the page width, each holding a further block
        /// of rows; forced to 1 when the columns need more than one horizontal slice.
        /// </summary>
        private int _datasetColumnsPerPage;
        /// <summary>
        /// Height of one rendered row, measured from the first item container in FitColumn and used
        /// to convert free page height into a row count.
        /// </summary>
        double _datasetGridRowHeight;
        Dictionary<PropertyDescription, double> _cachedDatasetColumnWidths;

        private List<NotifyingFakeList<DatasetSummaryVM>> _datasetSources;
        private List<NotifyingFakeList<StatisticsGridRow>> _statsSource;
        private List<int> _statsStartIndices;
        private int _statsColumnsPerPage;
        private double _statsGridRowHeight;
        private Dictionary<PropertyDescription, double> _cachedStatisticColumnWidths;

        /// <summary>
        /// Number of page models emitted by the end of the first vertical pass that placed
        /// statistics rows; 0 if none did.
        /// </summary>
        private int _firstPageWithStatistics;

        /// <summary>
        /// Lower bound applied to every measured column width in GetMaxColumnWidth.
        /// </summary>
        const double MIN_COLUMN_WIDTH = 20.0;

        /// <summary>
        /// Font and TypeFace are refreshed from the template's font family by each
        /// CreatePrintTemplate call; TypeFace stays null when no glyph typeface is available, which
        /// switches width measuring to FormattedText.
        /// </summary>
        Typeface Font;
        int _FontSize;
        GlyphTypeface TypeFace;

        /// <summary>
        /// Cleared by every setting that changes layout; set again only at the end of Repaginate.
        /// </summary>
        private bool _isPageCountValid;
        private double rowHeight = 10;

        /// <summary>
        /// The FontSize and ColumnMargin setters run here and differ from the zero defaults, so the
        /// paginator starts with an invalid page count and the first access repaginates.
        /// </summary>
        public MTStatisticsPaginator(MTStatisticsView report, Size pageSize, Thickness padding)
            : base(report, pageSize, padding)
        {
            _datasetGridSource = new DatasetGridPrintSource(report);
            _statisticsGridSource = new StatsGridPrintSource(report);
            _pageViewModels = new List<MTStatisticsPrintViewModel>();
            FontSize = 12;
            ColumnMargin = 30;
        }
        /// <summary>
        /// Widths are computed on first access and then kept; computing them uses Font, which is
        /// set by CreatePrintTemplate, and Repaginate creates the template before its first access.
        /// </summary>
        private Dictionary<PropertyDescription, double> CachedDatasetColumnWidths
        {
            get
            {
                if (_cachedDatasetColumnWidths == null)
                {
                    _cachedDatasetColumnWidths = new Dictionary<PropertyDescription, double>();
                    UpdateColumnWidths(_datasetGridSource, _cachedDatasetColumnWidths);
                }
                return _cachedDatasetColumnWidths;
            }
        }
        /// <summary>
        /// Same lazy cache as the dataset widths, built from the statistics source's properties.
        /// </summary>
        private Dictionary<PropertyDescription, double> CachedStatisticColumnWidths
        {
            get
            {
                if (_cachedStatisticColumnWidths == null)
                {
                    _cachedStatisticColumnWidths = new Dictionary<PropertyDescription, double>();
                    UpdateColumnWidths(_statisticsGridSource, _cachedStatisticColumnWidths);
                }
                return _cachedStatisticColumnWidths;
            }
        }
        /// <summary>
        /// Triggers a full repagination if any layout setting changed since the last one, so the
        /// value always matches the current pages.
        /// </summary>
        public int FirstPageWithStatistics
        {
            get
            {
                if (!_isPageCountValid)
                {
                    Repaginate();
                }
                return _firstPageWithStatistics;
            }
        }

        /// <summary>
        /// A changed value only marks the page count invalid; the new size is applied the next time
        /// list views are created.
        /// </summary>
        public int FontSize
        {
            get { return _FontSize; }
            set
            {
                if (_FontSize == value)
                    return;
                _FontSize = value;
                _isPageCountValid = false;
            }
        }

        /// <summary>
        /// Reading the count can run the whole layout pass; it is at least 1 after Repaginate
        /// because an empty run adds a single page.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (!_isPageCountValid)
                {
                    Repaginate();
                }
                return _pageViewModels.Count;
            }
        }
        public override bool IsPageCountValid
        {
            get { return _isPageCountValid; }
        }

        private double _columnMargin;
        /// <summary>
        /// Horizontal gap placed before every table after the first on a page, and the spacing
        /// assumed when CalMaxColumns counts how many tables fit side by side.
        /// </summary>
        public double ColumnMargin
        {
            get { return _columnMargin; }
            set
            {
                if (_columnMargin == value)
                    return;
                _columnMargin = value;
                _isPageCountValid = false;
            }
        }

        #region methods
        /// <summary>
        /// Does the heavy lifting of laying out the content accross pages
        /// </summary>
        private void Repaginate()
        {
            // The template is measured and arranged at PageSize, and the loop below probes it by
            // toggling element visibilities and comparing its DesiredSize with the page height.
            _template = CreatePrintTemplate();
            // The footer text is set before any measuring so its height is counted against every
            // page.
            _template.FooterText.Text = MTCommon.Utilities.GetAssemblyInfo(true, false, false, false, false, false, true);

            _pageViewModels.Clear();
            _datasetStartIndices = new List<int>();
            _statsStartIndices = new List<int>();
            _firstPageWithStatistics = 0;

            // Creates the column slices, side-by-side table counts and row heights for both grids;
            // this must run after the template exists because the width caches depend on the
            // template's font.
            InitializeGridSizes(_datasetGridSource, _datasetStartIndices, CachedDatasetColumnWidths, _template.DatasetGridPanel, out _datasetColumnsPerPage, out _datasetGridRowHeight);
            InitializeGridSizes(_statisticsGridSource, _statsStartIndices, CachedStatisticColumnWidths, _template.StatisticsGridPanel, out _statsColumnsPerPage, out _statsGridRowHeight);

            // Becomes true on the first vertical page where the dataset header fits, and stays
            // true from then on.
            bool hasHeaders = false;
            bool statsHeaders = false; //only set this to true when the gridwill actuall print
            // Ends the vertical page loop once every statistics row is placed or the statistics
            // grid is found empty.
            bool hasStatistics = false;

            // Vertical page number, 1-based; each vertical page may produce several horizontal
            // pages.
            int page = 0;
            int currentDatasetRow = 0;

            int currentStatsRow = 0;

            // Row cursors for the current horizontal slice; every slice of a vertical page
            // restarts from currentDatasetRow/currentStatsRow, so all horizontal pages of that
            // vertical page show the same rows.
            int datasetHorizontalStartIndex = 0;
            int statHorizontalStartIndex = 0;

            // Replaced for each horizontal page; whatever is left after the loop is reused by the
            // single fallback page added when no page was produced.
            GridDataSource<DatasetSummaryVM> datasetGridSource = new GridDataSource<DatasetSummaryVM>();
            GridDataSource<StatisticsGridRow> statsGridSource = new GridDataSource<StatisticsGridRow>();

            string secureSignature = string.Empty;
            string secureReason = string.Empty;

            while (!hasStatistics)
            {
                // Each pass starts with every section collapsed, so a section only appears when
                // the steps below choose to show it.
                page++;

                //Hide all elements unless needed
                _template.SummaryPanel.Visibility = Visibility.Collapsed;
                _template.SecureFooter.Visibility = Visibility.Collapsed;
                _template.DatasetHeader.Visibility = Visibility.Collapsed;
                _template.DatasetGridPanel.Visibility = Visibility.Collapsed;
                _template.StatHeader.Visibility = Visibility.Collapsed;
                _template.StatisticsGridPanel.Visibility = Visibility.Collapsed;

                //Reset Secure Signature
                secureSignature = string.Empty;
                secureReason = string.Empty;

                // Only the first vertical page carries the summary and, when secure mode is
                // enabled, the signature footer.
                if (page == 1)
                {
                    //Set visibility for summary panel
                    _template.SummaryPanel.Visibility = Visibility.Visible;

                    //Set visibility for secure signature panel
                    if (Security.Secure.IsEnabled)
                    {
                        // Chained assignment that shows the created-by and last-modified labels
                        // and values together.
                        _template.CreatedByLabel.Visibility = _template.CreatedByValue.Visibility = _template.LastModifiedLabel.Visibility = _template.LastModifiedValue.Visibility = Visibility.Visible;
                        _template.SecureFooter.Visibility = Visibility.Visible;
                        // A signed report gets the accepted or rejected text filled with first
                        // name, last name, user name and sign time, plus a reason line built from
                        // the comment.
                        if (Report.SignedUser!=null)
                        {
                            var user = Report.SignedUser;
                            secureSignature = string.Format(user.ChangesAccepted ? LORRIRIA.Properties.Resources.ElectronicSignatureAcceptedText : LORRIRIA.Properties.Resources.ElectronicSignatureRejectedText, user.FirstName, user.LastName, user.UserName,user.SignTime);
                            secureReason = string.Format(LORRIRIA.Properties.Resources.ElectronicSignatureMeaningFormat, user.Comment);
                            _template.txtReason.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Without a signer only the not-signed text is shown and the reason
                            // line is collapsed.
                            secureSignature = LORRIRIA.Properties.Resources.ReportNotSigned;
                            _template.txtReason.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        _template.SecureFooter.Visibility = Visibility.Collapsed;
                    }

                    // Re-layout so later DesiredSize checks include the summary and footer just
                    // made visible.
                    _template.UpdateLayout();
                }

                // The dataset header is tried on every page until it fits; a page too full for it
                // is emitted with only what it already shows, and the header is retried on the
                // next vertical page.
                if (!hasHeaders)
                {
                    _template.DatasetHeader.Visibility = Visibility.Visible;
                    if (!(hasHeaders = CheckBounds()))
                    {
                        _template.DatasetHeader.Visibility = Visibility.Collapsed;
                        AddPageUsingCurrentTemplate(page, 1, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
                        continue;
                    }
                }

                // Horizontal pages per vertical page: the larger slice count of the two grids,
                // e.g. 2 dataset slices and 3 statistics slices give 3, with the dataset grid
                // hidden on the third.
                int maxHorizontal = Math.Max(_datasetStartIndices.Count, _statsStartIndices.Count);
                bool isMultipleHorizontal = false;
                // Row counts of the first table placed on this vertical page; they are not reset
                // between horizontal pages, so each slice splits its rows into the same blocks and
                // rows line up across the horizontal pages.
                int maxColumnsPerPage = 0;
                int lastColumnsPerPage = 0;

                for (int horizontal = 1; horizontal <= maxHorizontal; horizontal++) //page counter for horizontal
                {
                    // Each horizontal page gets new panels and new GridDataSource objects because
                    // every page model keeps a reference to its own sources.
                    _template.DatasetGridPanel.Children.Clear();
                    _template.StatisticsGridPanel.Children.Clear();
                    datasetGridSource = new GridDataSource<DatasetSummaryVM>();
                    statsGridSource = new GridDataSource<StatisticsGridRow>();

                    // On later horizontal pages, sections shown on the first are set to Hidden
                    // instead of Collapsed so they keep their space and the grids sit at the same
                    // height as on the first horizontal page.
                    if (horizontal > 1)
                    {
                        _template.SecureFooter.Visibility = Visibility.Collapsed;
                        if (_template.SummaryPanel.Visibility == Visibility.Visible)
                        {
                            _template.SummaryPanel.Visibility = Visibility.Hidden;
                        }
                        if (_template.DatasetHeader.Visibility == Visibility.Visible)
                        {
                            _template.DatasetHeader.Visibility = Visibility.Hidden;
                        }
                        if (_template.StatHeader.Visibility == Visibility.Visible)
                        {
                            _template.StatHeader.Visibility = Visibility.Hidden;
                        }
                    }

                    //Set size and visibility for dataset grid
                    if (_datasetGridSource.DataObject.Count == 0)
                    {
                        // An empty dataset still shows the panel with all columns assigned but no
                        // row ranges, so GetPage adds no tables to it.
                        _template.DatasetGridPanel.Visibility = Visibility.Visible;
                        datasetGridSource.ColumnStartIndex = 0;
                        datasetGridSource.ColumnCount = _datasetGridSource.Properties.Count;
                    }
                    else if (currentDatasetRow < _datasetGridSource.DataObject.Count && horizontal-1 < _datasetStartIndices.Count)
                    {
                        // Marks the page set as multi-horizontal when the dataset columns needed
                        // more than one slice.
                        isMultipleHorizontal = _datasetStartIndices.Count > 1;

                        datasetHorizontalStartIndex = currentDatasetRow;
                        int datasetHorizontal = horizontal - 1;
                        // Column range of this slice runs from its start index to the next slice's
                        // start, or to the end; e.g. start indices [0,5,9] over 12 properties give
                        // slice 2 columns 5 to 8, ColumnCount 4.
                        int columnStartIndex = _datasetStartIndices[datasetHorizontal];
                        int columnEndIndex = _datasetGridSource.Properties.Count;
                        if (datasetHorizontal + 1 < _datasetStartIndices.Count)
                            columnEndIndex = _datasetStartIndices[datasetHorizontal + 1];

                        datasetGridSource.ColumnStartIndex = columnStartIndex;
                        datasetGridSource.ColumnCount = columnEndIndex - columnStartIndex;

                        _template.DatasetGridPanel.Visibility = Visibility.Visible;

                        GridView view;
                        // An empty probe table with only the repeated columns adds its header
                        // height to the template, so the remaining height is measured below the
                        // header.
                        ListView dummyListView = CreateListView(out view);

                        _template.DatasetGridPanel.Children.Add(dummyListView);
                        GridSetColumns(view, _datasetGridSource.ReoccurringProperties, CachedDatasetColumnWidths);

                        _template.UpdateLayout();
                        // Free height divided by row height gives how many rows fit; e.g. page
                        // 1000, template 700 and rows 20 high give 15.
                        double availableHeightDataset = (PageSize.Height - _template.DesiredSize.Height) / _datasetGridRowHeight;
                        if (availableHeightDataset < 1) //less than one row could be displayed
                        {
                            // Without room for one row the page is emitted without the dataset
                            // grid and the statistics grid is not tried for this horizontal page.
                            _template.DatasetGridPanel.Visibility = Visibility.Collapsed;
                            AddPageUsingCurrentTemplate(page, horizontal, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
                            continue;
                        }
                        // The probe is removed before the real tables are added.
                        _template.DatasetGridPanel.Children.Clear();

                        // Each pass adds one side-by-side table, starting where the previous one
                        // ended; e.g. 15 rows fit and 2 tables per page put rows 0–14 and 15–29
                        // here and leave the cursor at 30.
                        for (int i = 0; i < _datasetColumnsPerPage; i++) //fill page up with rows based on available space
                        {
                            // Stops adding tables once the row cursor has passed the last dataset
                            // row.
                            if (datasetHorizontalStartIndex > _datasetGridSource.DataObject.Count - 1)
                            {
                                break;
                            }
                            // Add the next table for dataset grid print out
                            dummyListView = CreateListView(out view);
                            _template.DatasetGridPanel.Children.Add(dummyListView);
                            GridSetColumns(view, _datasetGridSource.ReoccurringProperties, CachedDatasetColumnWidths);

                            // A table never takes more rows than fit or than remain, unless a row
                            // count has already been fixed for this vertical page.
                            int rowCountToUse = Math.Min((int)availableHeightDataset, _datasetGridSource.DataObject.Count - datasetHorizontalStartIndex);
                            //continue with the row count of the previous table if there is one
                            if (maxColumnsPerPage > 0)
                            {
                                rowCountToUse = maxColumnsPerPage;
                            }

                            int nextDatasetRowEndIndex = datasetHorizontalStartIndex + rowCountToUse; //end index
                            // The row range runs from the slice cursor to the computed end index;
                            // the cursor then moves to that end for the next table.
                            NotifyingFakeList<DatasetSummaryVM> vms = new NotifyingFakeList<DatasetSummaryVM>(_datasetGridSource.DataObject, datasetHorizontalStartIndex, nextDatasetRowEndIndex);

                            datasetHorizontalStartIndex = nextDatasetRowEndIndex;
                            datasetGridSource.ItemsSources.Add(vms);

                            dummyListView.ItemsSource = vms;

                            maxColumnsPerPage = rowCountToUse;
                        }
                    }
                    else if (_template.DatasetGridPanel.Visibility == Visibility.Visible)
                    {
                        // Dataset rows already ran out for this slice; hiding instead of
                        // collapsing keeps the statistics grid at the same position as on the
                        // earlier horizontal page.
                        _template.DatasetGridPanel.Visibility = Visibility.Hidden;
                    }

                    //Set size and visibility for statistics grid
                    if (_statisticsGridSource.DataObject.Count == 0)
                    {
                        // An empty statistics grid is shown as a header and empty panel, and the
                        // loop ends after this vertical page.
                        _template.StatHeader.Visibility = Visibility.Visible;
                        _template.StatisticsGridPanel.Visibility = Visibility.Visible;
                        statsGridSource.ColumnStartIndex = 0;
                        statsGridSource.ColumnCount = _statisticsGridSource.Properties.Count;
                        hasStatistics = true;
                    }
                    else if (currentStatsRow < _statisticsGridSource.DataObject.Count && horizontal - 1 < _statsStartIndices.Count)
                    {
                        // Either grid needing more than one horizontal slice marks the page as
                        // multi-horizontal.
                        isMultipleHorizontal |= (_statsStartIndices.Count > 1);

                        statHorizontalStartIndex = currentStatsRow;

                        _template.StatisticsGridPanel.Visibility = Visibility.Visible;

                        // The statistics header is shown only until the statistics grid has been
                        // placed once.
                        if (!statsHeaders)
                        {
                            _template.StatHeader.Visibility = Visibility.Visible;
                        }

                        // Probe table with the repeated columns so the bounds check includes the
                        // statistics header row.
                        GridView view;
                        ListView dummyListView = CreateListView(out view);

                        _template.StatisticsGridPanel.Children.Add(dummyListView);
                        GridSetColumns(view, _statisticsGridSource.ReoccurringProperties, CachedStatisticColumnWidths);

                        // Statistics are deferred when the header does not fit, or when they did
                        // not start on horizontal page 1, so they never begin midway through a row
                        // of horizontal pages; the page is emitted only if it already holds
                        // dataset tables.
                        if (!CheckBounds()|| (horizontal>1 && !statsHeaders))
                        {
                            if (datasetGridSource.ItemsSources.Count > 0)
                            {
                                _template.StatHeader.Visibility = Visibility.Collapsed;
                                _template.StatisticsGridPanel.Visibility = Visibility.Collapsed;
                                AddPageUsingCurrentTemplate(page, horizontal, isMultipleHorizontal, datasetGridSource, statsGridSource, secureSignature, secureReason);
                            }
                            continue;
                        }

                        // Same rows-that-fit calculation as the dataset grid, now measured below
                        // the dataset tables and statistics header.
                        double availableHeightStats = (PageSize.Height - _template.DesiredSize.Height) / _statsGridRowHeight;
                        if (availableHeightStats < 1)
                        {
                            if (datasetGridSource.ItemsSources.Count > 0)
                            {
                                _template.StatHeader.Visibility = Visibility.Collapsed;
                                _template.StatisticsGridPanel.Visibility = Visibility.Collapsed;
                                AddPageUsingCurrentTemplate(page, horizontal, isMultipleHorizontal, datasetGridSource, statsGridSource, secureSignature, secureReason);
                            }
                            continue;
                        }

                        // From here on, statistics pages no longer show the statistics header.
                        statsHeaders = true;

                        // Column range for this statistics slice, chosen the same way as for the
                        // dataset slice.
                        int columnStartIndex = _statsStartIndices[horizontal - 1];
                        int columnEndIndex = _statisticsGridSource.Properties.Count;
                        if (((horizontal - 1) + 1) < _statsStartIndices.Count)
                            columnEndIndex = _statsStartIndices[(horizontal - 1) + 1];

                        statsGridSource.ColumnStartIndex = columnStartIndex;
                        statsGridSource.ColumnCount = columnEndIndex - columnStartIndex;

                        // Only row ranges are recorded here; no tables are added because nothing
                        // is measured on this page after the statistics grid.
                        for (int i = 0; i < _statsColumnsPerPage; i++)
                        {

                            if (statHorizontalStartIndex > _statisticsGridSource.DataObject.Count - 1)
                            {
                                break;
                            }
                            // As with the dataset tables, the row count fixed by the first table
                            // is reused for the rest of this vertical page.
                            int rowCountToUse= Math.Min((int)availableHeightStats, _statisticsGridSource.DataObject.Count - statHorizontalStartIndex); 
                            //continue with the row count of the previous table if there is one
                            if (lastColumnsPerPage > 0)
                            {
                                rowCountToUse= lastColumnsPerPage;
                            }
                            int nextStatsRowEndIndex = statHorizontalStartIndex + rowCountToUse;

                            NotifyingFakeList<StatisticsGridRow> vms = new NotifyingFakeList<StatisticsGridRow>(_statisticsGridSource.DataObject, statHorizontalStartIndex, nextStatsRowEndIndex);
                            statHorizontalStartIndex = nextStatsRowEndIndex;
                            statsGridSource.ItemsSources.Add(vms);
                            lastColumnsPerPage = rowCountToUse;
                        }
                    }

                    // A page is emitted only if it is the first vertical page or holds any table,
                    // so a pass where both grids have run out adds nothing.
                    if (page == 1 || datasetGridSource.ItemsSources.Count > 0 || statsGridSource.ItemsSources.Count > 0)
                    {
                        AddPageUsingCurrentTemplate(page, horizontal, isMultipleHorizontal, datasetGridSource, statsGridSource, secureSignature, secureReason);
                    }
                }

                //Update the row counter
                currentDatasetRow = datasetHorizontalStartIndex;
                // Both cursors take the position reached by the last horizontal pass, which
                // matches the other passes because they use the same row counts.
                currentStatsRow = statHorizontalStartIndex;

                //If we havn't found the first page with statistics then this is it
                if (_firstPageWithStatistics < 1 && currentStatsRow > 0)
                {
                    // The count includes every horizontal page of this pass; e.g. two earlier
                    // pages plus two horizontal pages here give 4.
                    _firstPageWithStatistics = _pageViewModels.Count;
                }

                //When we have printed the last statistic then exit
                if (currentStatsRow >= _statisticsGridSource.DataObject.Count)
                {
                    // All statistics rows placed; the statistics grid is the last section, so
                    // pagination stops here.
                    hasStatistics = true;
                }
            }

            if (_pageViewModels.Count == 0)
            {
                // Guarantees at least one page by emitting the last computed sources with the
                // template's current visibilities.
                AddPageUsingCurrentTemplate(1, 1, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
            }

            //Now update the page footers
            int count = _pageViewModels.Count;
            // Footer numbering counts horizontal pages as separate pages; the running number and
            // the total are the two format arguments.
            int pageNumber=1;
            foreach (MTStatisticsPrintViewModel viewModel in _pageViewModels)
            {
                viewModel.PageFooter = string.Format(LORRIRIA.Properties.PrintingRes.PageNumFormat, pageNumber++, count);
            }

            // A fresh template replaces the layout one, which still holds probe tables and altered
            // visibilities; GetPage reuses this single instance for every page.
            _template = CreatePrintTemplate();
            _template.FooterText.Text = MTCommon.Utilities.GetAssemblyInfo(true, false, false, false, false, false, true);

            _isPageCountValid = true;
        }

        /// <summary>
        /// Splits the columns into horizontal slices: each FitColumn call returns the first column
        /// that did not fit, which becomes the next start index; e.g. returns of 5, 9 and 12 over
        /// 12 properties give [0,5,9]. The side-by-side count and row height come from the last
        /// call, the count drops to 1 when there are several slices, and empty data leaves both at
        /// 0 with no start indices.
        /// </summary>
        private void InitializeGridSizes<T>(IGridPrintSource<T> datasource, List<int> startIndices, Dictionary<PropertyDescription, double> cachedWidths, DockPanel panel, out int columnsPerPage, out double rowHeight)
        {
            double gridRowHeight = 0;
            int gridColumnsPerPage = 0;

            if (datasource.DataObject.Count > 0)
            {
                int i = 0;
                while (i < datasource.Properties.Count)
                {
				    startIndices.Add(i);
					i = FitColumn(i, datasource, cachedWidths, panel, out gridColumnsPerPage, out gridRowHeight);
                }
                if (startIndices.Count > 1)
                    gridColumnsPerPage = 1;
            }
            columnsPerPage = gridColumnsPerPage;
            rowHeight = gridRowHeight;
        }

        /// <summary>
        /// Copies the template's current visibilities into a new page model, so it must be called
        /// while those visibilities describe the page being emitted.
        /// </summary>
        private void AddPageUsingCurrentTemplate(int verticalPage, int horizontalPage, bool isMultipleHorizontal, GridDataSource<DatasetSummaryVM> datasetSources, GridDataSource<StatisticsGridRow> statsSources, string secureSignature, string secureReason)
        {
            var viewModel = new MTStatisticsPrintViewModel(Report as MTStatisticsView);
            viewModel.VerticalPageNum = verticalPage;
            viewModel.HorizontalPageNum = horizontalPage;
            viewModel.SummaryVisibility = _template.SummaryPanel.Visibility;
            viewModel.DatasetsHeaderVisibility = _template.DatasetHeader.Visibility;
            viewModel.DatasetsVisibility = _template.DatasetGridPanel.Visibility;
            viewModel.StatisticsHeaderVisibility = _template.StatHeader.Visibility;
            viewModel.StatisticsVisibility = _template.StatisticsGridPanel.Visibility;
            viewModel.SecureSignatureVisibility = _template.SecureFooter.Visibility;
            viewModel.SecureReasonVisibility = _template.txtReason.Visibility;
            viewModel.DatasetGridSources = datasetSources;
            viewModel.StatisticsGridSources = statsSources;
            viewModel.IsMultipleHorizontal = isMultipleHorizontal;
            viewModel.SecureSignature = secureSignature;
            viewModel.SecureReason = secureReason;
            _pageViewModels.Add(viewModel);
        }
        /// <summary>
        /// Forces a layout pass so DesiredSize reflects the latest visibility and content changes
        /// before comparing it with the page height.
        /// </summary>
        private bool CheckBounds()
        {
            _template.UpdateLayout();
            return _template.DesiredSize.Height <= PageSize.Height;
        }
        /// <summary>
        /// Measuring and arranging at PageSize gives the template valid layout slots and
        /// DesiredSize for the probing; it also resets Font and TypeFace from the template's font
        /// family.
        /// </summary>
        private StatisticsPrintTemplate CreatePrintTemplate()
        {
            var template = new StatisticsPrintTemplate();
            template.Padding = this.Padding;
            template.Measure(PageSize);
            template.Arrange(new Rect(new Point(0, 0), PageSize));

            Font = new Typeface(template.FontFamily.Source);
            Font.TryGetGlyphTypeface(out TypeFace);

            return template;
        }
        /// <summary>
        /// Tables dock left so several of them sit side by side in a DockPanel; scrollbars are
        /// hidden and content scrolling is turned off because the output is printed, not scrolled.
        /// </summary>
        private ListView CreateListView(out GridView view)
        {
            var listView = new ListView();

            listView.FontSize = FontSize;
            view = new GridView();
            listView.View = view;

            DockPanel.SetDock(listView, Dock.Left);

            ScrollViewer.SetVerticalScrollBarVisibility(listView, System.Windows.Controls.ScrollBarVisibility.Hidden);
            ScrollViewer.SetHorizontalScrollBarVisibility(listView, System.Windows.Controls.ScrollBarVisibility.Hidden);
            ScrollViewer.SetCanContentScroll(listView, false);

            return listView;
        }
        /// <summary>
        /// Get the largest value in the collection of strings.
        /// If TypeFace != null then uses the glyph advance widths, else uses the formatted text width
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        private double GetMaxColumnWidth(IEnumerable<object> strings, string format)
        {
            double width;
            if (TypeFace != null)
            {
                // When format contains "tt" (case-insensitive), DateTime values are formatted with
                // DateTime.ToString(format); every other value goes through string.Format with the
                // value as argument {0}.
                if (format != null)
                    width = strings.Max(a => MeasureTextWidth(a is DateTime && format.Contains("tt", StringComparison.InvariantCultureIgnoreCase) ? ((DateTime)a).ToString(format) : string.Format(format, a), FontSize, TypeFace) + 12); //Added 12 to ensure never cut off
                else
                    width = strings.Max(val => MeasureTextWidth(val.ToString(), FontSize, TypeFace) + 12); //Added 12 to ensure never cut off
            }
            else
            {
                if (format != null)
                    width = strings.Max(a => GetStringWidth(a is DateTime && format.Contains("tt", StringComparison.InvariantCultureIgnoreCase) ? ((DateTime)a).ToString(format) : string.Format(format, a), FontSize, Font) + 12); //Added 12 to ensure never cut off
                else
                    width = strings.Max(val => GetStringWidth(val.ToString(), FontSize, Font) + 12); //Added 12 to ensure never cut off
            }
            // Results below MIN_COLUMN_WIDTH are raised to it, e.g. a measured 14 becomes 20.
            return Math.Max(width, MIN_COLUMN_WIDTH);
        }
        /// <summary>
        /// Text is measured in the current thread culture with that culture's reading direction, so
        /// the widths match text printed in that culture.
        /// </summary>
        private double GetStringWidth(string s, double fontSize, Typeface typeface)
        {
            var FMT = new FormattedText(s, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
            return FMT.Width;
        }
        private double GetStringHeight(string s, double fontSize, Typeface typeface)
        {
            var FMT = new FormattedText(s, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
            return FMT.Height;
        }
        /// <summary>
        /// Sums the advance widths, in em units, of each character that has a glyph, ignores
        /// characters without one, and scales by the em size; e.g. advances 0.5 and 0.6 at size 12
        /// give 13.2.
        /// </summary>
        public static double MeasureTextWidth(string s, double emSize, GlyphTypeface glyphTypeface)
        {
            double totalWidth = 0;

            for (int n = 0; n < s.Length; n++)
            {
                char c = s[n];

                ushort glyphIndex;

                if (glyphTypeface.CharacterToGlyphMap.TryGetValue((int)c, out glyphIndex))
                {
                    double width = glyphTypeface.AdvanceWidths[glyphIndex];
                    totalWidth += width;
                }
            }
            return (totalWidth * emSize);
        }

        #endregion
        
        #region implementation
        /// <summary>
        /// pageNumber is the zero-based index into the stored page models; layout is redone first
        /// if any setting changed.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            if (!_isPageCountValid)
            {
                Repaginate();
            }

            var panel = _template;
            var viewModel = _pageViewModels[pageNumber];

            // The shared template still holds the previous page's tables, so both panels are
            // emptied before the stored page is rebuilt.
            panel.DatasetGridPanel.Children.Clear();
            panel.StatisticsGridPanel.Children.Clear();

            panel.DataContext = viewModel;

            // Tables are rebuilt only for sections the page model marks visible; Hidden sections
            // keep their space but get no content.
            if (viewModel.DatasetsVisibility  == Visibility.Visible)
            {
                AddGridsToPanel(panel.DatasetGridPanel, viewModel.DatasetGridSources, _datasetGridSource, CachedDatasetColumnWidths); 
            }

            if (viewModel.StatisticsVisibility == Visibility.Visible)
            {
                AddGridsToPanel(panel.StatisticsGridPanel, viewModel.StatisticsGridSources, _statisticsGridSource, CachedStatisticColumnWidths);
            }

            // A final layout pass so the visual is measured before it is wrapped in the
            // DocumentPage.
            panel.UpdateLayout();

            // The page uses PageSize for both its size and content box, with an empty bleed box.
            return new DocumentPage(panel, PageSize, new Rect(), new Rect(new Point(0, 0), PageSize));
        }
        /// <summary>
        /// Builds one table per stored row range; each shows the repeated columns followed by this
        /// page's column slice, and every table after the first is offset by ColumnMargin.
        /// </summary>
        private void AddGridsToPanel<T>(DockPanel panel, GridDataSource<T> gridSources, IGridPrintSource<T> datasource, Dictionary<PropertyDescription, double> columnWidthCache)
        {
            for (int i = 0; i < gridSources.ItemsSources.Count; i++)
            {
                IEnumerable<T> source = gridSources.ItemsSources[i];
                GridView view;
                var listView = CreateListView(out view);
                if (i > 0)
                {
                    listView.Margin = new Thickness(ColumnMargin, listView.Margin.Top, listView.Margin.Right, listView.Margin.Bottom);
                }
                panel.Children.Add(listView);
                GridSetColumns(view, datasource.ReoccurringProperties, columnWidthCache);
                GridSetColumns(view, datasource.Properties.Skip(gridSources.ColumnStartIndex).Take(gridSources.ColumnCount), columnWidthCache);
                listView.ItemsSource = source;
            }
        }
        /// <summary>
        /// Every repeated and regular property gets one cached width; a property present in both
        /// lists would make Dictionary.Add throw.
        /// </summary>
        private void UpdateColumnWidths<T>(IGridPrintSource<T> datasource, Dictionary<PropertyDescription, double> columnWidthCache)
        {
            //Need to know the width of each column when they are all added together
            //Calculate the maximum width of each potential column
            foreach (var column in new List<PropertyDescription>(datasource.ReoccurringProperties.Concat(datasource.Properties).ToList()).Select(a => new Tuple<PropertyDescription, double>(a, GetMaxColumnWidth(a, datasource))))
                columnWidthCache.Add(column.Item1, column.Item2);
        }

        /// <summary>
        /// An empty source yields 0; otherwise the width is the larger of the widest value and the
        /// bold heading plus 8, e.g. values up to 60 and a 70-wide heading give 78.
        /// </summary>
        private double GetMaxColumnWidth<T>(PropertyDescription property, IGridPrintSource<T> datasource)
        {
            if (datasource.DataObject.Count == 0) 
                return 0;
            var source = property.GetValues(datasource.DataObject);
            return Math.Max(GetMaxColumnWidth(source, property.StringFormat), 8 + GetStringWidth(property.Heading, FontSize, new Typeface(Font.FontFamily, Font.Style, FontWeights.Bold, Font.Stretch))); //Added to the header text 
        }

        //The main method call, should find out how many columns it can fit
        private int FitColumn<T>(int startIndex, IGridPrintSource<T> dataSource, Dictionary<PropertyDescription, double> widthCache, DockPanel panel, out int maxAvailableColumns, out double rowHeight)
        {
            panel.Children.Clear();

            GridView view;
            ListView dummyListView = CreateListView(out view);
            panel.Children.Add(dummyListView);

            // One bound row is enough to create a row container whose height is read below.
            var temp = new NotifyingFakeList<T>(dataSource.DataObject, 0, 1);
            dummyListView.ItemsSource = temp;
            //Take a Y slice so that these can be used to calculate how many lines they can take up and also the column width so
            //That it can be properly positioned as a column

            int lastFittingIndex = startIndex;
            // The panel's layout slot, set when the template was arranged, gives the width
            // available to a table.
            var availableSize = LayoutInformation.GetLayoutSlot(panel);

            // Repeated columns go in first because every table repeats them, so they always take
            // part of the width.
            GridSetColumns(view, dataSource.ReoccurringProperties, widthCache);
            // Adds regular columns from startIndex until the table is too wide; the returned index
            // is the first column that did not fit.
            lastFittingIndex = CanFitColumns(dummyListView, dataSource, widthCache, lastFittingIndex, availableSize.Width);

            
            // How many tables as wide as the probe fit across the panel, allowing for ColumnMargin
            // between them.
            maxAvailableColumns = CalMaxColumns(availableSize.Width, dummyListView.DesiredSize.Width, ColumnMargin);

            // Throws when not even one regular column fits beside the repeated ones; this also
            // stops InitializeGridSizes from looping on the same start index.
            if (lastFittingIndex == startIndex)
                throw new ArgumentException(LORRIRIA.Properties.ExceptionsRes.UnableToFitPageContents);

            // Row height is read from the container of the single bound row after the layout
            // passes in CanFitColumns.
            rowHeight = (dummyListView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).ActualHeight;

            return lastFittingIndex;
        }
        /// <summary>
        /// Appends one column per description with its binding format, converter and cached width;
        /// a description missing from the cache makes the lookup throw.
        /// </summary>
        private void GridSetColumns(GridView view, IEnumerable<PropertyDescription> descriptions, Dictionary<PropertyDescription, double> widthCache)
        {
            foreach (PropertyDescription property in descriptions)
            {
                view.Columns.Add(new GridViewColumn()
                {
                    DisplayMemberBinding = new CultureAwareBinding(property.Name)
                    {
                        StringFormat = property.StringFormat,
                        Converter = property.Converter,
                        ConverterParameter = property.ConverterParameter
                    },
                    Header = property.Heading,
                    Width = widthCache[property]
                });
            }
        }
        //Start with the min set of columns and continue adding column until can't fit any more
        private int CanFitColumns<T>(ListView view, IGridPrintSource<T> dataSource, Dictionary<PropertyDescription, double> widthCache, int colStartIndex, double maxWidth)
        {
            for (int i = colStartIndex; i < dataSource.Properties.Count; ++i)
            {
                PropertyDescription property = dataSource.Properties[i];

                (view.View as GridView).Columns.Add(
                    new GridViewColumn()
                    {
                        DisplayMemberBinding = new CultureAwareBinding(property.Name)
                        {
                            StringFormat= property.StringFormat
                        },
                        Header = property.Heading,
                        Width = widthCache[property]
                    }
                    );

                if (!CanFit(view, maxWidth))
                    return i;
            }
            return dataSource.Properties.Count;
        }
        /// <summary>
        /// A table exactly as wide as maxWidth counts as not fitting because the comparison is
        /// strict.
        /// </summary>
        private bool CanFit(ListView view, double maxWidth)
        {
            view.InvalidateArrange();
            view.UpdateLayout();
            return maxWidth > view.DesiredSize.Width;
        }
        /// <summary>
        /// n tables need n column widths plus n−1 margins, so n = floor((total + margin) / (column
        /// + margin)); e.g. 700 wide, 200-wide tables and margin 30 give floor(730/230) = 3, using
        /// 660.
        /// </summary>
        private int CalMaxColumns(double totalWidth, double columnWidth, double margin)
        {
            //The amount of extra space if margin were not taken into account
            double extraSpace = totalWidth + margin;

            //The extra space between each column
            double extraMarginSpace = columnWidth + margin;

            //How many times number of columns does it take to cover the total width
            return (int)Math.Floor(extraSpace / extraMarginSpace);

        }

        /// <summary>
        /// Padding and page size change the available area, so the next page request repaginates.
        /// </summary>
        protected override void OnPaddingChanged()
        {
            _isPageCountValid = false;
        }
        protected override void OnPageSizeChanged()
        {
            _isPageCountValid = false;
        }
        protected override void OnDispose()
        {
        }
        #endregion

        #region overrides

        /// <summary>
        /// Preview uses a separate paginator built around this one.
        /// </summary>
        public override DocumentPaginator GetPreviewPaginator()
        {
            return new MTStatisticsPreviewPaginator(this);
        }
        #endregion
    }
}
