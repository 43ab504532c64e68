/*
 * Holds the page size, orientation and margin choices for printing a report, backed by a
 * PrintTicket that the first public constructor clones from the given PrintOptions. That
 * constructor asks the default print queue, or failing that the first local queue, for its
 * capabilities to list page sizes, and fills in a missing orientation. SetSelections then matches
 * the ticket and margin against the offered choices. Size and orientation selections write
 * straight into the ticket, while the margin lives only in SelectedThickness. GetOptions builds a
 * fresh PrintOptions from the current state, and each selection raises PropertyChanged for a
 * listening preview.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MTCommon;
using System.Printing;
using LORRIRIA.Reports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Printing.Interop;
using ObdaLio.Helpers;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    public class PrintSettingsViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// There are only two choices, so a ticket orientation outside these two leaves
        /// SelectedOrientation null.
        /// </summary>
        private OrientationITHolder[] _orientiations = new[] { 
            new OrientationITHolder { Orientation = PageOrientation.Portrait, Text = PrintingRes.Portrait },
            new OrientationITHolder { Orientation = PageOrientation.Landscape, Text = PrintingRes.Landscape}
        };
        public OrientationITHolder[] Orientations { get { return this._orientiations; } }

        private OrientationITHolder _selectedOrientation;
        public OrientationITHolder SelectedOrientation
        {
            get { return this._selectedOrientation; }
            set
            {
                if (value == this._selectedOrientation) return;
                this._selectedOrientation = value;
                // The choice is written into the ticket that GetOptions later clones and that the
                // preview reads when sizing its pages.
                this._printTicket.PageOrientation = this._selectedOrientation.Orientation;
                this.OnPropertyChanged("SelectedOrientation");
            }
        }

        /// <summary>
        /// Margins are in WPF device-independent units of 1/96 inch, given either as one uniform
        /// value or as left, top, right, bottom. 96 is one inch on every side and 48 is half an
        /// inch. 72/96 is three quarters of an inch at the sides and one inch at top and bottom,
        /// and 192/96 is two inches at the sides.
        /// </summary>
        private ObservableCollection<ThicknessITHolder> _thicknesses = new ObservableCollection<ThicknessITHolder>
        {
            new ThicknessITHolder{ Thickness = new Thickness(96), Text = PrintingRes.Normal },
            new ThicknessITHolder{ Thickness = new Thickness(48), Text = PrintingRes.Narrow },
            new ThicknessITHolder{ Thickness = new Thickness(72, 96, 72, 96), Text = PrintingRes.Moderate },
            new ThicknessITHolder{ Thickness = new Thickness(192, 96, 192, 96), Text = PrintingRes.Wide }
        };
        public ReadOnlyObservableCollection<ThicknessITHolder> Thicknesses
        {
            // Each get returns a new read-only wrapper over the same collection, so custom margins
            // added later show through it.
            get { return new ReadOnlyObservableCollection<ThicknessITHolder>(this._thicknesses); }
        }

        private ThicknessITHolder _selectedThickness;
        public ThicknessITHolder SelectedThickness
        {
            get { return this._selectedThickness; }
            set
            {
                if (value == this._selectedThickness) return;
                this._selectedThickness = value;
                this.OnPropertyChanged("SelectedThickness");
            }
        }

        private PageSizeITHolder[] _availablePageSizes;
        public PageSizeITHolder[] AvailablePageSizes
        {
            get { return this._availablePageSizes; }
        }

        private PageSizeITHolder _selectedPageSize;
        public PageSizeITHolder SelectedPageSize
        {
            get { return this._selectedPageSize; }
            set
            {
                if (value == this._selectedPageSize) return;
                this._selectedPageSize = value;
                // Updating the ticket here changes the page size the preview computes from
                // PrintTicket.
                this._printTicket.PageMediaSize = this._selectedPageSize.Size;
                this.OnPropertyChanged("SelectedPageSize");
            }
        }

        private PrintTicket _printTicket;
        internal PrintTicket PrintTicket
        {
            get { return this._printTicket; }
        }

        public PrintSettingsViewModel(PrintOptions printOptions)
            : this()
        {            
            // The ticket is cloned so that selections made here leave the caller's PrintOptions
            // unchanged; the second constructor edits the passed-in ticket directly instead.
            var printTicket = printOptions.PrintTicket.Clone();
            this._printTicket = printTicket;

            var dialog = new PrintDialog();

            PrintCapabilities capabilities = null;

            var printQueue = dialog.PrintQueue;
            try
            {
                // With no default queue, this falls back to the first local queue, but only when
                // some printer is installed.
                if (printQueue == null && System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0)
                {
                    printQueue = new LocalPrintServer().GetPrintQueues().FirstOrDefault();
                }

                if (printQueue != null)
                    capabilities = printQueue.GetPrintCapabilities(printTicket);
            }
            catch (Exception ex)
            {
                // A failure while finding the queue or its capabilities is only shown to the user;
                // construction continues with capabilities null, so the page sizes then come from
                // the ticket alone.
                MessageBox.Show(ex.GetInnerMessage());
            }

            // A ticket without an orientation first takes the queue's user ticket value, then its
            // default ticket value. If the queue sets neither, the orientation stays unset and
            // SelectedOrientation ends up null; with no queue at all it becomes Portrait.
            if (!printTicket.PageOrientation.HasValue)
            {
                if (printQueue != null)
                {
                    if (printQueue.UserPrintTicket.PageOrientation.HasValue)
                        printTicket.PageOrientation = printQueue.UserPrintTicket.PageOrientation.Value; 
                    else if (printQueue.DefaultPrintTicket.PageOrientation.HasValue)
                        printTicket.PageOrientation = printQueue.DefaultPrintTicket.PageOrientation.Value;
                } 
                else
                {
                    printTicket.PageOrientation = PageOrientation.Portrait;
                }
            }

            var list = new List<PageSizeITHolder>();
            if (capabilities != null)
            {
                // Each size the printer supports becomes a choice; a missing name, height or width
                // falls back to its default value, which is 0 for the dimensions.
                foreach (PageMediaSize pageSize in capabilities.PageMediaSizeCapability)
                {
                    list.Add(new PageSizeITHolder { Size = pageSize, Text = ((PageMediaSizeNameDesc)pageSize.PageMediaSizeName.GetValueOrDefault()).GetDescription(), Height = pageSize.Height.GetValueOrDefault(), Width = pageSize.Width.GetValueOrDefault() });
                }
            }
            else
            {
                // Without capabilities, the ticket's current size is the only choice offered.
                var pageSize = printTicket.PageMediaSize;
                list.Add(new PageSizeITHolder { Size = pageSize, Text = ((PageMediaSizeNameDesc)pageSize.PageMediaSizeName.GetValueOrDefault()).GetDescription(), Height = pageSize.Height.GetValueOrDefault(), Width = pageSize.Width.GetValueOrDefault() });
            }
            this._availablePageSizes = list.ToArray();
            this.SetSelections(printOptions);
        }

        public PrintSettingsViewModel(PrintOptions settings, IEnumerable<PageSizeITHolder> pageSizes)
            : this()
        {
            this._printTicket = settings.PrintTicket;
            this._availablePageSizes = pageSizes.ToArray();
            this.SetSelections(settings);
        }

        /// <summary>
        /// Both public constructors run this first, so SetCustomMargin exists before SetSelections
        /// may add a custom margin.
        /// </summary>
        private PrintSettingsViewModel() 
        {
            this.SetCustomMargin = new RelayCommand(this.SetCustomMarginSize);
        }            
   
        public ICommand SetCustomMargin { get; private set; }

        public PrintOptions GetOptions()
        {
            var options = new PrintOptions();
            // Cloning keeps the returned options independent of later edits to this model.
            options.PrintTicket = this._printTicket.Clone();
            options.Margin = this.SelectedThickness.Thickness;
            return options;
        }

        private void SetCustomMarginSize(object nullObj)
        {
            var dm = new PrintMarginInputDialog();
            // A cancelled dialog adds nothing.
            if (!dm.ShowDialog().GetValueOrDefault()) return;
            this.AddCustomMarginSize(dm.MarginResult);
        }

        private void AddCustomMarginSize(Thickness margin)
        {
            var newItem = new ThicknessITHolder { Thickness = margin, Text = PrintingRes.CustomMargin };
            // Each call appends a new entry, even for a margin already in the list. Setting
            // SelectedThickness then raises PropertyChanged, which a subscribed preview answers
            // with a refresh.
            this._thicknesses.Add(newItem);
            this.SelectedThickness = newItem;
        }

        private void SetSelections(PrintOptions settings)
        {
            var printTicket = this._printTicket;
            // Page size is matched by media size name only, not by its dimensions, and stays null
            // when nothing matches. These fields are set directly, so no PropertyChanged is raised
            // for size or orientation.
            this._selectedPageSize = this.AvailablePageSizes.FirstOrDefault(a =>
                a.Size.PageMediaSizeName == printTicket.PageMediaSize.PageMediaSizeName);
            this._selectedOrientation = this.Orientations.FirstOrDefault(a => a.Orientation == printTicket.PageOrientation);
            // A margin must match on all four sides. For example, a saved margin of 96 on every
            // side selects Normal, while 50 on every side adds a new custom entry and selects it.
            var matchingThickness = this.Thicknesses.FirstOrDefault(a => a.Thickness == settings.Margin);
            if (matchingThickness != null)
            {
                this._selectedThickness = matchingThickness;
            }
            else
            {
                this.AddCustomMarginSize(settings.Margin);
            }
        }

    }
}
