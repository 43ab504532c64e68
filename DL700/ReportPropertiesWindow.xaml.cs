/*
 * Shows a report's properties in a dialog and prints them. When the data context changes, the
 * signature panel is filled from the report's signed user. Printing copies the properties grid
 * and, depending on the report, adds sections for sterilization info, cooling flags, value lines
 * and time markers. It then splits these elements across fixed pages sized to the printer's
 * imageable area. The flag and time marker sections reuse the item sources and column widths of
 * the lists already shown in the window, so those lists must have generated their item containers
 * before printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.PrintTemplates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Security;
using System.IO;
using System.Printing;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for ReportPropertiesWindow.xaml
    /// </summary>
    public partial class ReportPropertiesWindow : Window
    {
        public ReportPropertiesWindow()
        {
            InitializeComponent();
        }

        /// <summary>Shows the report's signature (accepted or rejected, by whom, when and its meaning) or that it is not signed.</summary>
        private void window_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // The context is either an MTReport or an IReportPreview; for anything else sig ends
            // up null.
            var sig = DataContext is MTReport report ? report.SignedUser : ( DataContext as DirectoryClasses.IReportPreview )?.SignedUser;
            // With security disabled the method returns before touching any signature controls, so
            // they are left as they are.
            if ( !Secure.IsEnabled )
                return;
            if ( sig != null )
            {
                var message = sig.ChangesAccepted ? Properties.Resources.ElectronicSignatureAcceptedText : Properties.Resources.ElectronicSignatureRejectedText;
                txtSig.Text = String.Format( message, sig.FirstName, sig.LastName, sig.UserName, sig.SignTime );
                txtReason.Text = String.Format( Properties.Resources.ElectronicSignatureMeaningFormat, sig.Comment );
                pnlSig.Visibility = Visibility.Visible;
                txtNoSig.Visibility = Visibility.Collapsed;
            }
            else
            {
                txtNoSig.Text = Properties.Resources.ReportNotSigned;
                txtNoSig.Visibility = Visibility.Visible;
                pnlSig.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Closes the dialog with a true result.
        /// </summary>
        private void Button_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = true;
        }

        private void btnPrint_Click( object sender, RoutedEventArgs e )
        {
            // Nothing is built or printed unless the user confirms the print dialog.
            var printDialog = new PrintDialog();
            if ( printDialog.ShowDialog() == true )
            {
                var report = DataContext as MTReport; 
                // title stays null when the context is neither type, and String.Format then
                // inserts an empty string for it.
                var title = report != null ? report.Title : ( DataContext as DirectoryClasses.IReportPreview )?.Title;

                List<UIElement> elementList = new List<UIElement>();
                // Read from the live window before cloning so the printed copy shows the same
                // signature state as the screen.
                var bStoreSignature = pnlSig.Visibility == Visibility.Visible;
                // Round-tripping through XAML text builds a separate copy of the grid, since the
                // live propsGrid already has a parent in the window and cannot also be placed on a
                // printed page.
                var clone = (Grid)XamlReader.Load( XmlReader.Create( new StringReader( XamlWriter.Save(propsGrid) ) ) );
                clone.HorizontalAlignment = HorizontalAlignment.Left;
                clone.Margin = new Thickness( 0, 30, 0, 0 );

                var printTitle = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    FontSize = 23,
                    Text = String.Format( Properties.Resources.ReportPropertiesTitleFormat, title )
                };

                if ( Secure.IsEnabled )
                {
                    if ( bStoreSignature )
                    {
                        // Looks up the copy of the signature panel inside the clone, not the
                        // window's own control; a null result is simply ignored.
                        var pnlsig = clone.FindName( "pnlSig" ) as StackPanel;
                        if ( pnlsig != null )
                            pnlsig.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        var txtnosig = clone.FindName( "txtNoSig" ) as TextBlock;
                        if ( txtnosig != null )
                            txtnosig.Visibility = Visibility.Visible;
                    }
                }

                // The title and properties grid always come first; the sections below are
                // appended, and printed, in this order.
                elementList.Add( printTitle );
                elementList.Add( clone );

                // Sterilization summaries are only added for statistics reports with at least one
                // entry, one summary per entry, each as wide as the on-screen grid.
                if ( report != null && report.Type == ReportType.Statistics )
                {
                    var statView = report as MTStatisticsView;
                    if ( statView.SterilizationInfo.Count > 0 )
                    {
                        var sterilizationTitleText = CreateTitleText( StatisticsRes.Sterilization, new Thickness( 0, 30, 0, 0 ) );
                        elementList.Add( sterilizationTitleText );

                        foreach ( var sterilization in statView.SterilizationInfo )
                        {
                            var sterilizationSummary = new SterilizationSummaryView { Margin = new Thickness( 3, 20, 0, 0 ), DataContext = sterilization, HorizontalAlignment = HorizontalAlignment.Left, Width=propsGrid.ActualWidth };
                            elementList.Add( sterilizationSummary );
                        }
                    }
                }

                // Only dataset view states listed in flagList that have at least one cooling flag
                // get a printed flag grid.
                if ( report != null && report.CoolingFlags != null && report.CoolingFlags.DisplayFlags )
                {
                    var coolingFlagsTitleText = CreateTitleText( Properties.Resources.CoolingFlags, new Thickness( 0, 30, 0, 0 ) );
                    elementList.Add( coolingFlagsTitleText );

                    foreach ( var viewState in flagList.Items.OfType<DatasetViewState>().Where( a => ( a.CoolingFlags != null && a.CoolingFlags.Count > 0 ) ).ToList() )
                    {
                        elementList.Add( CreateFlagGrid( viewState ) );
                    }
                }

                // The value line section appears only for graphs with at least one visible value
                // line; its grid binds to the whole graph.
                if ( report != null && report.Type == ReportType.Graph )
                {
                    var graph = report as MTGraph;
                    if ( graph.ValueLines.Any( a => a.IsVisible ) )
                    {
                        var valuelineTitleText = CreateTitleText( Properties.Resources.RibbonCommandManageValueLinesLabel, new Thickness( 0, 30, 0, 0 ) );
                        elementList.Add( valuelineTitleText );
                        var vlgrid = new ValueLineGrid { Margin = new Thickness( 3, 20, 0, 0 ), DataContext = graph };
                        elementList.Add( vlgrid );
                    }
                }

                if ( report != null && report.TimeMarkerCollections.Any( a => a.IsVisible ) )
                {
                    // Time marker sections are printed only for graph and grid reports, one view
                    // per visible collection.
                    if ( report.Type == ReportType.Graph || report.Type == ReportType.Grid )
                    {
                        var timeMarkerTitleText = CreateTitleText( Properties.Resources.RibbonCommandManageTimeMarkersLabel, new Thickness( 0, 30, 0, 0 ) );
                        elementList.Add( timeMarkerTitleText );
                        foreach ( var prop in report.TimeMarkerCollections.Where( a => a.IsVisible ) )
                        {
                            elementList.Add( CreateTimeMarkerCollectionView( prop ) );
                        }
                    }
                }

                // The page size comes from the imageable area of the selected printer and ticket,
                // so the area the printer cannot print on is excluded.
                PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities( printDialog.PrintTicket );
                var maxSize = new Size( capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight );
                FixedDocument doc = new FixedDocument();
                doc.DocumentPaginator.PageSize = maxSize;
                // Templates are kept so footers can be numbered once the total page count is
                // known.
                var printedPages = new List<ReportPropertiesPrintTemplate>();
                // Each pass fills one page; the do-while guarantees at least one page.
                do
                {
                    FixedPage page = new FixedPage { Width = doc.DocumentPaginator.PageSize.Width };
                    ReportPropertiesPrintTemplate topTemplate = new ReportPropertiesPrintTemplate();
                    // A fresh template has not been measured, so its desired height starts at zero
                    // and the loop is entered.
                    while ( topTemplate.DesiredSize.Height < maxSize.Height )
                    {
                        UIElement nextElement = elementList.FirstOrDefault();
                        if ( nextElement != null )
                        {
                            topTemplate.MainPanel.Children.Add( nextElement );
                            topTemplate.UpdateLayout();
                            topTemplate.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
                            // An element that overflows is taken back and stays first in the list
                            // for the next page; the loop then ends because DesiredSize still
                            // holds the overflowing height. If it is the only element on the page
                            // it is kept, so an element taller than a page gets a page of its own
                            // instead of looping forever. Example with page height 1000 and
                            // heights 400, 500, 300: 400 and 500 fit (900), adding 300 gives 1200,
                            // so 300 is removed and starts page two.
                            if ( topTemplate.DesiredSize.Height > maxSize.Height && topTemplate.MainPanel.Children.Count > 1 )
                                topTemplate.MainPanel.Children.Remove( nextElement );
                            else
                                elementList.RemoveAt( 0 );
                        }
                        else
                            break;
                    }
                    page.Children.Add( topTemplate );
                    page.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
                    // Arranged at the imageable area's origin and size so the page gets an actual
                    // width and height, which are then applied to the template.
                    page.Arrange( new Rect( new Point( capabilities.PageImageableArea.OriginWidth, capabilities.PageImageableArea.OriginHeight ), maxSize ) );

                    topTemplate.Width = page.ActualWidth;
                    topTemplate.Height = page.ActualHeight;

                    // IAddChild is how a FixedPage is attached to a PageContent in code.
                    PageContent pageContent = new PageContent { Width = doc.DocumentPaginator.PageSize.Width };
                    ( ( IAddChild ) pageContent ).AddChild( page );
                    topTemplate.UpdateLayout(); // dont know why, but we have to updatelayout once again for correct layout 
                    doc.Pages.Add( pageContent );
                    printedPages.Add( topTemplate );
                }
                while ( elementList.Count > 0 );

                // Each footer gets its 1-based page number and the total page count, then is laid
                // out again.
                var curPage = 1;
                foreach ( var printedPage in printedPages )
                {
                    printedPage.FooterText.Text = String.Format( PrintingRes.PageNumFormat, curPage++, printedPages.Count );
                    printedPage.UpdateLayout();
                }

                // A failure while printing is reported in a message box with the innermost
                // exception's message instead of propagating.
                try
                {
                    printDialog.PrintDocument( doc.DocumentPaginator, String.Format( Properties.Resources.ReportPropertiesTitleFormat, title ) );
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( String.Format( PrintingRes.ReportPropertiesCouldNotBePrintedErrorFormat, ex.GetBaseException().Message ), Properties.Resources.UnableToPrint );
                }
            }
        }

        /// <summary>
        /// Section heading with the same font size as the print title.
        /// </summary>
        private TextBlock CreateTitleText( string text, Thickness margin )
        {
            return new TextBlock { Margin = margin, HorizontalAlignment = HorizontalAlignment.Left, FontSize = 23, Text = text };
        }

        /// <summary>
        /// Builds a printable copy of a view state's cooling flag list. It finds the container
        /// flagList generated for the view state and the summary display inside it, shares that
        /// display's items source, and copies each column's on-screen width plus 5 so the printed
        /// columns match. The printed grid view must not have more columns than the on-screen grid.
        /// </summary>
        private CoolingFlagGrid CreateFlagGrid( DatasetViewState viewstate )
        {
            var summary = flagList.ItemContainerGenerator.ContainerFromItem( viewstate ).FindChild<CoolingFlagsSummaryDisplay>();
            var glview = new CoolingFlagGrid();
            glview.DataContext = viewstate;
            glview.FlagList.ItemsSource = summary.grid.ItemsSource;
            var gridView = glview.FlagList.View as GridView;
            for ( var i = 0; i < gridView.Columns.Count; i++ )
            {
                gridView.Columns[i].Width = summary.grid.Columns[i].ActualWidth + 5;
            }
            // Measured and arranged at its desired size so it already has a size when the
            // pagination loop measures it inside a page template.
            glview.UpdateLayout();
            glview.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
            glview.Arrange( new Rect( glview.DesiredSize ) );
            return glview;
        }

        /// <summary>
        /// Same pattern as CreateFlagGrid for a time marker collection: the container
        /// timeMarkerList generated for the collection supplies the items source and the column
        /// widths, each widened by 5.
        /// </summary>
        private TimeMarkerCollectionPrintView CreateTimeMarkerCollectionView( TimeMarkerCollection collection )
        {
            var grid = timeMarkerList.ItemContainerGenerator.ContainerFromItem( collection ).FindChild<TimeMarkerGrid>();
            var timeMarkerCollectionView = new TimeMarkerCollectionPrintView();
            timeMarkerCollectionView.DataContext = collection;
            timeMarkerCollectionView.MarkerList.ItemsSource = grid.grid.ItemsSource;
            var gridView = timeMarkerCollectionView.MarkerList.View as GridView;
            for ( var i = 0; i < gridView.Columns.Count; i++ )
            {
                gridView.Columns[i].Width = grid.grid.Columns[i].ActualWidth + 5;
            }
            // Laid out here so the pagination loop measures a fully sized view.
            timeMarkerCollectionView.UpdateLayout();
            timeMarkerCollectionView.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
            timeMarkerCollectionView.Arrange( new Rect( timeMarkerCollectionView.DesiredSize ) );
            return timeMarkerCollectionView;
        }
    }
}
