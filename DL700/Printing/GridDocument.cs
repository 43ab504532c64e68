/*
 * Builds a paginated, printable name/value listing from a source object of type T. A subclass
 * supplies titled sections through GetSections. AddPagesFromSource turns the title, a printed-date
 * header (plus the current user when Security.Secure.IsEnabled), the section and subsection
 * headings, and their entries into rows of text elements, then fills GridLayoutTemplate pages with
 * those rows until each page's measured height reaches the printable height. AddPagesFromSource
 * can be called several times and its pages accumulate. GenerateDocument should be called
 * afterwards, because it wraps every accumulated template in a FixedPage and numbers the pages
 * against the total at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VelleNix;
using LORRIRIA.Reports.PrintTemplates;

namespace LORRIRIA.Printing
{
    public abstract class GridListDocumentGenerator < T >
    {
        private const int SectionMargin = 15;
        private const int SubsectionMargin = 5;
        private const int GridColumnSpacerWidth = 100;
        /// <summary>
        /// Captured once in the constructor, so every page from every AddPagesFromSource call shows
        /// the same printed time.
        /// </summary>
        private string _creationTime;
        private Rect _printablePageArea;
        private Func<T, string> _titleSelector;
        /// <summary>
        /// Grows with each AddPagesFromSource call and is never cleared; GenerateDocument reads all
        /// of it.
        /// </summary>
        private List < GridLayoutTemplate > _pageTemplates;

        protected abstract IEnumerable<IGridListSection<T>> GetSections( T source );

        public GridListDocumentGenerator( Rect printablePageArea, Func<T, string> titleSelector )
        {
            _creationTime = DateTime.Now.ToString( Helpers.GetDateTimeFormat( ) ) + " " + MTTimeZone.GetSystemTimezoneAbbreviation( );
            _printablePageArea = printablePageArea;
            _titleSelector = titleSelector;
            _pageTemplates = new List<GridLayoutTemplate>( );
        }

        public void AddPagesFromSource( T source )
        {

            // Each tuple becomes one grid row: Item1 goes in column 0 or spans three columns, and
            // Item2 goes in column 2 or is null for a full-width row.
            List<Tuple<UIElement, UIElement>> elementPairs = new List<Tuple<UIElement, UIElement>>( );
            List<GridListEntry> headerEntries = new List<GridListEntry>( );
            IEnumerable<IGridListSection<T>> sections = GetSections( source );
            headerEntries.Add( new GridListEntry( ) { Name = Properties.Resources.PrintedDateColon, Value = _creationTime } );
            if ( Security.Secure.IsEnabled )
            {
                headerEntries.Add( new GridListEntry( ) { Name = Properties.Resources.PrintedByColon, Value = Security.Secure.CurrentUserName } );
            }

            TextBlock title = new TextBlock( )
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                FontWeight = FontWeights.Bold,
                FontSize = new TextBlock( ).FontSize + 3,
                Text = _titleSelector.Invoke( source )
            };
            Separator titleBottomline = new Separator( )
            {
                BorderThickness = new Thickness( 1 ),
                BorderBrush = Brushes.Black
            };

            // Spanning columns 0 to 2 lets the title and rule run across both the name and value
            // columns.
            Grid.SetColumnSpan( title, 3 );
            Grid.SetColumnSpan( titleBottomline, 3 );
            elementPairs.Add( new Tuple<UIElement, UIElement>( title, null ) );
            elementPairs.Add( new Tuple<UIElement, UIElement>( titleBottomline, null ) );
            
            foreach ( GridListEntry headerEntry in headerEntries )
            {
                TextBlock valueElement = new TextBlock( );
                TextBlock nameElement = new TextBlock( );
                {
                    nameElement.HorizontalAlignment = valueElement.HorizontalAlignment = HorizontalAlignment.Left;
                }
                nameElement.Text = headerEntry.Name;
                valueElement.Text = headerEntry.Value;
                Grid.SetColumn( nameElement, 0 );
                Grid.SetColumn( valueElement, 2 );
                elementPairs.Add( new Tuple<UIElement, UIElement>( nameElement, valueElement ) );
            }

            foreach ( IGridListSection<T> section in sections )
            {
                TextBlock sectionTitle = new TextBlock( )
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    FontWeight = FontWeights.Bold,
                    FontSize = new TextBlock( ).FontSize + 2,
                    Text = section.Heading,
                    Margin = new Thickness( 0, 15, 0, 0 )
                };
                Grid.SetColumnSpan( sectionTitle, 3 );
                elementPairs.Add( new Tuple<UIElement, UIElement>( sectionTitle, null ) );
                // Set true after each subsection ends. A following subsection with a heading
                // clears it, since the heading carries its own top margin. A following subsection
                // without a heading gives its first entry a 5-unit top gap instead. For example,
                // subsection A (headed) then B (no heading) puts a gap above B's first entry. A
                // headless subsection with no entries leaves the flag true for the next one. The
                // flag resets to false at each section start, so a section's first entries get no
                // gap.
                bool prevSubsectionEmpty = false;
                foreach ( GridListSubsection subsection in section.GetSubsections( source ) )
                {
                    if ( !String.IsNullOrWhiteSpace( subsection.Heading ) )
                    {
                        TextBlock subsectionTitle = new TextBlock( )
                        {
                            HorizontalAlignment = HorizontalAlignment.Left,
                            FontWeight = FontWeights.Bold,
                            Text = subsection.Heading,
                            Margin = new Thickness( 0, 5, 0, 0 )
                        };
                        Grid.SetColumnSpan( subsectionTitle, 3 );
                        elementPairs.Add( new Tuple<UIElement, UIElement>( subsectionTitle, null ) );
                        prevSubsectionEmpty = false;
                    }
                    foreach ( GridListEntry entry in subsection.Entries )
                    {
                        TextBlock nameElement = new TextBlock( );
                        TextBlock valueElement = new TextBlock( );
                        {
                            nameElement.HorizontalAlignment = valueElement.HorizontalAlignment = HorizontalAlignment.Left;
                        }
                        nameElement.Text = entry.Name;
                        valueElement.Text = entry.Value;
                        if ( prevSubsectionEmpty )
                        {
                            prevSubsectionEmpty = false;
                            nameElement.Margin = new Thickness( 0, 5, 0, 0 );
                            valueElement.Margin = new Thickness( 0, 5, 0, 0 );
                        }
                        Grid.SetColumn( nameElement, 0 );
                        Grid.SetColumn( valueElement, 2 );
                        elementPairs.Add( new Tuple<UIElement, UIElement>( nameElement, valueElement ) );
                    }
                    prevSubsectionEmpty = true;
                }
            }
            
            // Each pass builds one page. The do-while always produces at least one page, and the
            // title row ensures the list is never empty here.
            do
            {
                GridLayoutTemplate template = new GridLayoutTemplate( );
                template.MainPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                Grid.SetIsSharedSizeScope( template.MainPanel, true );
                // Rows already present in a new template are skipped, so the overflow check below
                // can never remove the first row added to a page. A single row taller than the
                // page is kept alone instead of being retried forever.
                int firstRowIndex = template.MainPanel.RowDefinitions.Count;
                // DesiredSize is zero before the first Measure, so an empty template always
                // accepts at least one row.
                while ( template.DesiredSize.Height < _printablePageArea.Size.Height && elementPairs.Count > 0 )
                {
                    Tuple<UIElement, UIElement> nextPair = elementPairs.First( );
                    UIElement elementA, elementB;
                    {
                        elementA = nextPair.Item1;
                        elementB = nextPair.Item2;
                    }
                    template.MainPanel.RowDefinitions.Add( new RowDefinition( ) { Height = GridLength.Auto } );
                    int templateRowIndex = template.MainPanel.RowDefinitions.Count - 1;
                    Grid.SetRow( elementA, templateRowIndex );
                    template.MainPanel.Children.Add( elementA );
                    if ( elementB != null )
                    {
                        Grid.SetRow( elementB, templateRowIndex );
                        template.MainPanel.Children.Add( elementB );
                    }
                    template.UpdateLayout( );
                    // Measuring with unbounded space yields the template's natural height, which
                    // is compared to the printable height.
                    template.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );
                    // On overflow the row is undone and the pair stays at the head of the list for
                    // the next page. DesiredSize is not re-measured after the removal, so it still
                    // exceeds the page height and ends the inner loop. For example, with a page
                    // height of 1000 and rows measuring 980, a 40-high row gives 1020, so the row
                    // is removed and a new page begins.
                    if ( template.DesiredSize.Height > _printablePageArea.Size.Height && templateRowIndex > firstRowIndex )
                    {
                        template.MainPanel.Children.Remove( elementA );
                        template.MainPanel.Children.Remove( elementB );
                        template.MainPanel.RowDefinitions.RemoveAt( templateRowIndex );
                    }
                    else
                    {
                        elementPairs.RemoveAt( 0 );
                    }
                }
                _pageTemplates.Add( template );
            }
            while ( elementPairs.Count > 0 );
        }

        /// <summary>
        /// Builds a new FixedDocument from every template accumulated so far, one page per
        /// template.
        /// </summary>
        public FixedDocument GenerateDocument( )
        {
            FixedDocument newDocument = new FixedDocument( );
            {
                newDocument.DocumentPaginator.PageSize = _printablePageArea.Size;
            }
            // The total counts pages from all sources added, so page numbering runs continuously
            // across them.
            int pageCount = _pageTemplates.Count;
            int pageIndex = 1;
            foreach ( GridLayoutTemplate pageTemplate in _pageTemplates )
            {
                FixedPage newPage = new FixedPage( )
                {
                    Width = _printablePageArea.Size.Width
                };
                newPage.Children.Add( pageTemplate );
                // The page is measured and then arranged into the printable rectangle so that
                // ActualWidth and ActualHeight are valid for sizing the template.
                newPage.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );
                newPage.Arrange( _printablePageArea );
                pageTemplate.Width = newPage.ActualWidth;
                pageTemplate.Height = newPage.ActualHeight;
                PageContent newPageContent = new PageContent
                {
                    Width = _printablePageArea.Size.Width
                };
                (( System.Windows.Markup.IAddChild )newPageContent ).AddChild( newPage );
                newDocument.Pages.Add( newPageContent );
                // The footer is filled after the page is placed, and UpdateLayout then refreshes
                // the template so the text is laid out before printing.
                pageTemplate.FooterText.Text = String.Format( Properties.PrintingRes.PageNumFormat, pageIndex++, pageCount );
                pageTemplate.UpdateLayout( );
            }
            return newDocument;
        }
    }

    /// <summary>
    /// A null or whitespace Heading produces no heading row, and the entries then follow directly,
    /// with a top gap when an earlier subsection in the same section exists.
    /// </summary>
    public class GridListSubsection
    {
        public string Heading { get; set; }
        public IEnumerable<GridListEntry> Entries { get; set; }
    }
}
