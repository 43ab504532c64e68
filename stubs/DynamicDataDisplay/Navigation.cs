// Stand-in for DynamicDataDisplay (the maker's fork; outside library, not served): mouse navigation of the plotting
// area (pan, wheel zoom, box / horizontal / vertical zoom), axis navigation, the mouse cursor read-out and the
// plotter's context menu.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay.Charts;

namespace Microsoft.Research.DynamicDataDisplay.Navigation
{
    public enum eMouseFunction { Default, CursorCoordinate, CursorSelect, BoxZoom, HorizontalZoom, VerticalZoom }

    internal static class Zoom
    {
        /// <summary>The master plotter and every dependent plotter drawn in it.</summary>
        internal static Plotter2D[] AllPlotters(Plotter2D plotter)
        {
            var master = plotter is DependentPlotter d && d.Plotter is Plotter2D m ? m : plotter;
            return new[] { master }.Concat(master.Children.OfType<DependentPlotter>()).ToArray();
        }

        /// <summary>Shows the data under a screen rectangle, horizontally and/or vertically.</summary>
        internal static void ToScreenRect(Plotter2D plotter, Rect screen, bool horizontal, bool vertical)
        {
            var t = plotter.Transform;
            Point a = t.ScreenToData(screen.BottomLeft), b = t.ScreenToData(screen.TopRight);
            var rect = plotter.Visible;
            if (horizontal) { rect.XMin = a.X; rect.Width = b.X - a.X; }
            if (vertical) { rect.YMin = a.Y; rect.Height = b.Y - a.Y; }
            plotter.Visible = rect;
        }

        /// <summary>Scales the visible rectangle about a screen point.</summary>
        internal static void About(Plotter2D plotter, Point screen, double factor, bool horizontal, bool vertical)
        {
            Rect output = plotter.Transform.ScreenRect;
            double left = horizontal ? screen.X - (screen.X - output.Left) * factor : output.Left;
            double top = vertical ? screen.Y - (screen.Y - output.Top) * factor : output.Top;
            ToScreenRect(plotter, new Rect(left, top, horizontal ? output.Width * factor : output.Width, vertical ? output.Height * factor : output.Height), horizontal, vertical);
        }
    }

    /// <summary>Navigation of the plotting area with the mouse, as chosen by MouseFunction.</summary>
    public class MouseNavigation : FrameworkElement, IPlotterElement, INotifyPropertyChanged
    {
        private eMouseFunction mouseFunction;
        private Point? dragStart;
        private Rectangle band;

        public Plotter Plotter { get; private set; }

        public eMouseFunction MouseFunction
        {
            get { return mouseFunction; }
            set
            {
                if (mouseFunction == value) return;
                mouseFunction = value;
                Cursor = value == eMouseFunction.Default ? Cursors.Hand : value == eMouseFunction.CursorCoordinate || value == eMouseFunction.CursorSelect ? Cursors.Arrow : Cursors.Cross;
                if (Plotter is Plotter2D plotter) plotter.CentralGrid.Cursor = Cursor;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MouseFunction)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private Grid Area => ((Plotter2D)Plotter).CentralGrid;

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            Area.MouseLeftButtonDown += Area_MouseLeftButtonDown;
            Area.MouseMove += Area_MouseMove;
            Area.MouseLeftButtonUp += Area_MouseLeftButtonUp;
            Area.MouseWheel += Area_MouseWheel;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Area.MouseLeftButtonDown -= Area_MouseLeftButtonDown;
            Area.MouseMove -= Area_MouseMove;
            Area.MouseLeftButtonUp -= Area_MouseLeftButtonUp;
            Area.MouseWheel -= Area_MouseWheel;
            Plotter = null;
        }

        private bool IsZoomFunction => MouseFunction == eMouseFunction.BoxZoom || MouseFunction == eMouseFunction.HorizontalZoom || MouseFunction == eMouseFunction.VerticalZoom;

        private void Area_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled || !Area.CaptureMouse()) return;
            dragStart = e.GetPosition(Area);
            if (IsZoomFunction)
            {
                band = new Rectangle { Stroke = Brushes.Gray, StrokeDashArray = new DoubleCollection { 2, 2 }, Fill = new SolidColorBrush(Color.FromArgb(30, 0, 0, 255)),
                    HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, IsHitTestVisible = false };
                Area.Children.Add(band);
            }
            e.Handled = true;
        }

        private void Area_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragStart == null) return;
            Point now = e.GetPosition(Area);
            if (band != null)
            {
                Rect r = BandRect(dragStart.Value, now);
                band.Margin = new Thickness(r.Left, r.Top, 0, 0);
                band.Width = r.Width;
                band.Height = r.Height;
                return;
            }
            Vector shift = dragStart.Value - now;
            foreach (var plotter in Zoom.AllPlotters((Plotter2D)Plotter))
                Zoom.ToScreenRect(plotter, Rect.Offset(plotter.Transform.ScreenRect, shift), true, true);
            dragStart = now;
        }

        private void Area_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragStart == null) return;
            Area.ReleaseMouseCapture();
            if (band != null)
            {
                Area.Children.Remove(band);
                band = null;
                Rect r = BandRect(dragStart.Value, e.GetPosition(Area));
                if (r.Width > 3 && r.Height > 3)
                    foreach (var plotter in Zoom.AllPlotters((Plotter2D)Plotter))
                        Zoom.ToScreenRect(plotter, r, MouseFunction != eMouseFunction.VerticalZoom, MouseFunction != eMouseFunction.HorizontalZoom);
            }
            dragStart = null;
            e.Handled = true;
        }

        /// <summary>The dragged rectangle; horizontal and vertical zooms span the whole height or width.</summary>
        private Rect BandRect(Point a, Point b)
        {
            Rect r = new Rect(a, b);
            if (MouseFunction == eMouseFunction.HorizontalZoom) { r.Y = 0; r.Height = Area.ActualHeight; }
            if (MouseFunction == eMouseFunction.VerticalZoom) { r.X = 0; r.Width = Area.ActualWidth; }
            return r;
        }

        private void Area_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double factor = System.Math.Pow(1.2, -e.Delta / 120.0);
            Point at = e.GetPosition(Area);
            foreach (var plotter in Zoom.AllPlotters((Plotter2D)Plotter))
                Zoom.About(plotter, at, factor, true, true);
            e.Handled = true;
        }
    }

    /// <summary>The context menu of a plotter (set on its MouseNavigation) or of an axis: the items bound to PlotterContextMenu.</summary>
    public static class DefaultContextMenu
    {
        public static readonly DependencyProperty PlotterContextMenuProperty = DependencyProperty.RegisterAttached(
            "PlotterContextMenu", typeof(object), typeof(DefaultContextMenu), new PropertyMetadata(null, OnPlotterContextMenuChanged));

        private static void OnPlotterContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d is MouseNavigation navigation ? navigation.Plotter : d as FrameworkElement;
            if (target == null) return;
            if (target.ContextMenu == null) target.ContextMenu = new ContextMenu();
            target.ContextMenu.ItemsSource = e.NewValue as IEnumerable;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    /// <summary>Pans (drag) and zooms (wheel) the vertical range of its plotter over the value axis of the same placement.</summary>
    public class AxisNavigation : FrameworkElement, IPlotterElement
    {
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register(
            nameof(Placement), typeof(AxisPlacement), typeof(AxisNavigation), new PropertyMetadata(AxisPlacement.Left, (d, e) => ((AxisNavigation)d).Hook()));

        private GeneralAxis axis;
        private Point? dragStart;

        public AxisPlacement Placement
        {
            get { return (AxisPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            Hook();
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Plotter = null;
            Hook();
        }

        private void Hook()
        {
            if (axis != null)
            {
                axis.MouseWheel -= Axis_MouseWheel;
                axis.MouseLeftButtonDown -= Axis_MouseLeftButtonDown;
                axis.MouseMove -= Axis_MouseMove;
                axis.MouseLeftButtonUp -= Axis_MouseLeftButtonUp;
            }
            axis = Plotter?.Children.OfType<NumericAxis>().FirstOrDefault(a => a.Placement == Placement);
            if (axis == null) return;
            axis.Background = axis.Background ?? Brushes.Transparent;
            axis.MouseWheel += Axis_MouseWheel;
            axis.MouseLeftButtonDown += Axis_MouseLeftButtonDown;
            axis.MouseMove += Axis_MouseMove;
            axis.MouseLeftButtonUp += Axis_MouseLeftButtonUp;
        }

        private Plotter2D Plotter2D => (Plotter2D)Plotter;

        private void Axis_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point at = e.GetPosition(Plotter2D.CentralGrid);
            DynamicDataDisplay.Navigation.Zoom.About(Plotter2D, at, System.Math.Pow(1.2, -e.Delta / 120.0), false, true);
            e.Handled = true;
        }

        private void Axis_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!axis.CaptureMouse()) return;
            dragStart = e.GetPosition(Plotter2D.CentralGrid);
            e.Handled = true;
        }

        private void Axis_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragStart == null) return;
            Point now = e.GetPosition(Plotter2D.CentralGrid);
            Rect output = Plotter2D.Transform.ScreenRect;
            output.Offset(0, dragStart.Value.Y - now.Y);
            DynamicDataDisplay.Navigation.Zoom.ToScreenRect(Plotter2D, output, false, true);
            dragStart = now;
        }

        private void Axis_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragStart == null) return;
            dragStart = null;
            axis.ReleaseMouseCapture();
            e.Handled = true;
        }
    }

    /// <summary>Follows the mouse over the plotting area.</summary>
    public abstract class MouseTrackingGraph : Control, IPlotterElement
    {
        protected MouseTrackingGraph()
        {
            IsHitTestVisible = false;
            ShowHorizontalLine = true;
            ShowVerticalLine = true;
        }

        public bool ShowHorizontalLine { get; set; }
        public bool ShowVerticalLine { get; set; }
        public Plotter Plotter { get; private set; }

        /// <summary>The mouse position in the plotting area, or null when the mouse is away or after DeSelect.</summary>
        protected Point? Position { get; private set; }

        protected Plotter2D Plotter2D => (Plotter2D)Plotter;

        /// <summary>Hides the read-out until the mouse moves again.</summary>
        public void DeSelect()
        {
            Position = null;
            InvalidateVisual();
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            var area = Plotter2D.CentralGrid;
            if (!area.Children.Contains(this)) area.Children.Add(this);
            area.MouseMove += Area_MouseMove;
            area.MouseLeave += Area_MouseLeave;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            var area = Plotter2D.CentralGrid;
            area.MouseMove -= Area_MouseMove;
            area.MouseLeave -= Area_MouseLeave;
            area.Children.Remove(this);
            Plotter = null;
        }

        private void Area_MouseMove(object sender, MouseEventArgs e)
        {
            Position = e.GetPosition(Plotter2D.CentralGrid);
            InvalidateVisual();
        }

        private void Area_MouseLeave(object sender, MouseEventArgs e) => DeSelect();
    }

    /// <summary>Cross-hair lines at the mouse with a read-out of the x (time) and y value under it.</summary>
    public class CursorCoordinateGraph : MouseTrackingGraph
    {
        public Func<double, string> XTextMapping { get; set; }
        public Func<double, string> YTextMapping { get; set; }

        /// <summary>Format of the y read-out, {0} being the y text.</summary>
        public string CustomYFormat { get; set; }

        protected override void OnRender(DrawingContext dc)
        {
            if (Position == null) return;
            Point p = Position.Value;
            var pen = new Pen(Foreground ?? Brushes.Black, 0.5);
            Rect area = Plotter2D.Transform.ScreenRect;
            if (ShowVerticalLine) dc.DrawLine(pen, new Point(p.X, area.Top), new Point(p.X, area.Bottom));
            if (ShowHorizontalLine) dc.DrawLine(pen, new Point(area.Left, p.Y), new Point(area.Right, p.Y));

            // y is read on the plotter whose value grid is shown (the selected axis), else on the master plotter
            var yPlotter = Plotter2D.Children.OfType<DependentPlotter>().FirstOrDefault(d => d.Visibility == Visibility.Visible && d.AxisGrid.DrawVerticalTicks) ?? Plotter2D;
            Point data = yPlotter.Transform.ScreenToData(p);
            string x = XTextMapping != null ? XTextMapping(data.X) : data.X.ToString("G6", CultureInfo.CurrentCulture);
            string y = YTextMapping != null ? YTextMapping(data.Y) : data.Y.ToString("G4", CultureInfo.CurrentCulture);
            if (!string.IsNullOrEmpty(CustomYFormat)) y = string.Format(CustomYFormat, y);
            var text = new FormattedText(x + Environment.NewLine + y, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 11, Foreground ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            Point at = new Point(p.X + 8, p.Y - text.Height - 4);
            if (at.X + text.Width > area.Right) at.X = p.X - text.Width - 8;
            if (at.Y < area.Top) at.Y = p.Y + 8;
            dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(200, 255, 255, 255)), null, new Rect(at, new Size(text.Width, text.Height)));
            dc.DrawText(text, at);
        }
    }

    /// <summary>Marks on the edges of the plotting area at the mouse position, next to the axes.</summary>
    public class AxisCursorGraph : MouseTrackingGraph
    {
        private const double MarkLength = 8;

        protected override void OnRender(DrawingContext dc)
        {
            if (Position == null) return;
            Point p = Position.Value;
            var pen = new Pen(Foreground ?? Brushes.Black, 2);
            Rect area = Plotter2D.Transform.ScreenRect;
            if (ShowVerticalLine) dc.DrawLine(pen, new Point(p.X, area.Bottom - MarkLength), new Point(p.X, area.Bottom));
            if (ShowHorizontalLine)
            {
                dc.DrawLine(pen, new Point(area.Left, p.Y), new Point(area.Left + MarkLength, p.Y));
                dc.DrawLine(pen, new Point(area.Right - MarkLength, p.Y), new Point(area.Right, p.Y));
            }
        }
    }
}
