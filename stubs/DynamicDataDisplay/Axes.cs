// Stand-in for DynamicDataDisplay (the maker's fork; outside library, not served): axes with ticks and labels,
// axis titles and the grid lines of the plotting area.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public enum AxisPlacement { Left, Right, Top, Bottom }

    public class LabelTickInfo<T>
    {
        public T Tick { get; set; }
    }

    /// <summary>Makes the label text of a tick; CustomFormatter replaces the default text, CustomView adjusts each label element.</summary>
    public class LabelProvider
    {
        private readonly Func<LabelTickInfo<double>, string> defaultFormatter;

        internal LabelProvider(Func<LabelTickInfo<double>, string> defaultFormatter) { this.defaultFormatter = defaultFormatter; }

        public Func<LabelTickInfo<double>, string> CustomFormatter { get; set; }
        public Action<LabelTickInfo<double>, UIElement> CustomView { get; set; }

        public void SetCustomFormatter(Func<LabelTickInfo<double>, string> formatter) => CustomFormatter = formatter;

        internal string GetText(LabelTickInfo<double> info) => (CustomFormatter ?? defaultFormatter)(info);
    }

    public interface ITicksProvider
    {
        /// <summary>Tick positions within [min, max], about <paramref name="count"/> of them.</summary>
        double[] GetTicks(double min, double max, int count);
    }

    /// <summary>Ticks at round steps of 1, 2 or 5 times a power of ten.</summary>
    public class NumericTicksProvider : ITicksProvider
    {
        public virtual double[] GetTicks(double min, double max, int count) => Ticks(min, max, RoundStep((max - min) / System.Math.Max(count, 1)));

        internal static double RoundStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw)) return 0;
            double magnitude = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(raw)));
            double norm = raw / magnitude;
            return (norm <= 1 ? 1 : norm <= 2 ? 2 : norm <= 5 ? 5 : 10) * magnitude;
        }

        internal static double[] Ticks(double min, double max, double step, double origin = 0)
        {
            if (!(step > 0) || !(max > min) || double.IsInfinity(max - min) || (max - min) / step > 1000) return new double[0];
            var ticks = new List<double>();
            for (double t = System.Math.Ceiling((min - origin) / step) * step + origin; t <= max; t += step)
                ticks.Add(t);
            return ticks.ToArray();
        }
    }

    /// <summary>
    /// Ticks for a normalised axis: data y = (value + Offset) * Gain; the ticks fall on round values of the unit,
    /// never closer than MinStep (the unit's resolution).
    /// </summary>
    public class MTNumericTicksProvider : NumericTicksProvider
    {
        public double MinStep { get; set; }
        public double Gain { get; set; }
        public double Offset { get; set; }

        public override double[] GetTicks(double min, double max, int count)
        {
            if (Gain == 0) return base.GetTicks(min, max, count);
            double valueMin = System.Math.Min(min / Gain, max / Gain) - Offset, valueMax = System.Math.Max(min / Gain, max / Gain) - Offset;
            double step = System.Math.Max(RoundStep((valueMax - valueMin) / System.Math.Max(count, 1)), MinStep);
            return Ticks(valueMin, valueMax, step).Select(v => (v + Offset) * Gain).ToArray();
        }
    }

    /// <summary>Ticks of a time axis whose values are DateTime ticks: round seconds, minutes, hours or days of local time.</summary>
    internal sealed class TimeTicksProvider : ITicksProvider
    {
        private static readonly long[] Steps = new[] { 1L, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400, 172800, 604800, 1209600, 2592000, 7776000, 15552000, 31536000 }
            .Select(s => s * TimeSpan.TicksPerSecond).ToArray();

        public double[] GetTicks(double min, double max, int count)
        {
            double raw = (max - min) / System.Math.Max(count, 1);
            if (raw < TimeSpan.TicksPerSecond || min < DateTime.MinValue.Ticks || max > DateTime.MaxValue.Ticks)
                return NumericTicksProvider.Ticks(min, max, NumericTicksProvider.RoundStep(raw));
            long step = Steps.FirstOrDefault(s => s >= raw);
            if (step == 0) step = (long)NumericTicksProvider.RoundStep(raw / TimeSpan.TicksPerDay) * TimeSpan.TicksPerDay;
            double offset = TimeZoneInfo.Local.GetUtcOffset(new DateTime((long)min, DateTimeKind.Utc)).Ticks;
            return NumericTicksProvider.Ticks(min, max, step, -offset);
        }
    }

    /// <summary>Draws the tick marks and labels of an axis.</summary>
    public class AxisControl : Canvas
    {
        private const double TickLength = 5;
        private readonly GeneralAxis axis;

        internal AxisControl(GeneralAxis axis, ITicksProvider ticksProvider)
        {
            this.axis = axis;
            TicksProvider = ticksProvider;
            ClipToBounds = true;
            SizeChanged += (s, e) => { if (e.HeightChanged && !axis.IsHorizontal || e.WidthChanged && axis.IsHorizontal) Update(); };
        }

        public ITicksProvider TicksProvider { get; set; }

        internal double[] LastTicks { get; private set; } = new double[0];

        internal void Update()
        {
            Children.Clear();
            LastTicks = new double[0];
            if (!(axis.Plotter is Plotter2D plotter) || plotter.CentralGrid == null) return;
            var transform = plotter.Transform;
            DataRect visible = transform.ViewportRect;
            bool horizontal = axis.IsHorizontal;
            double pixels = horizontal ? transform.ScreenRect.Width : transform.ScreenRect.Height;
            LastTicks = horizontal
                ? TicksProvider.GetTicks(visible.XMin, visible.XMax, (int)(pixels / 120) + 1)
                : TicksProvider.GetTicks(visible.YMin, visible.YMax, (int)(pixels / 40) + 1);
            var marks = new GeometryGroup();
            var labels = new List<Tuple<double, TextBlock>>();
            double thickness = 0;
            foreach (double tick in LastTicks)
            {
                var info = new LabelTickInfo<double> { Tick = tick };
                var label = new TextBlock { Text = axis.LabelProvider.GetText(info) };
                axis.LabelProvider.CustomView?.Invoke(info, label);
                label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                double position = horizontal ? transform.DataToScreen(new Point(tick, 0)).X : transform.DataToScreen(new Point(0, tick)).Y;
                labels.Add(Tuple.Create(position, label));
                thickness = System.Math.Max(thickness, horizontal ? label.DesiredSize.Height : label.DesiredSize.Width);
            }
            thickness += TickLength + 4;
            bool nearSide = axis.Placement == AxisPlacement.Right || axis.Placement == AxisPlacement.Bottom;
            foreach (var pair in labels)
            {
                double p = pair.Item1;
                TextBlock label = pair.Item2;
                Size size = label.DesiredSize;
                if (horizontal)
                {
                    double y = nearSide ? 0 : thickness;
                    marks.Children.Add(new LineGeometry(new Point(p, y), new Point(p, nearSide ? TickLength : thickness - TickLength)));
                    SetLeft(label, p - size.Width / 2);
                    SetTop(label, nearSide ? TickLength + 2 : 2);
                }
                else
                {
                    double x = nearSide ? 0 : thickness;
                    marks.Children.Add(new LineGeometry(new Point(x, p), new Point(nearSide ? TickLength : thickness - TickLength, p)));
                    SetLeft(label, nearSide ? TickLength + 2 : thickness - TickLength - 2 - size.Width);
                    SetTop(label, p - size.Height / 2);
                }
                Children.Add(label);
            }
            Children.Add(new Path { Data = marks, Stroke = axis.Foreground, StrokeThickness = 1 });
            if (horizontal) Height = thickness; else Width = thickness;
            foreach (var grid in plotter.Children.OfType<AxisGrid>())
                grid.InvalidateVisual();
            if (plotter is DependentPlotter dependent && dependent.Plotter is Plotter2D master)
                foreach (var grid in master.Children.OfType<AxisGrid>())
                    grid.InvalidateVisual();
        }
    }

    /// <summary>An axis beside the plotting area, following the plotter's visible range.</summary>
    public abstract class GeneralAxis : ContentControl, IPlotterElement
    {
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register(
            nameof(Placement), typeof(AxisPlacement), typeof(GeneralAxis), new PropertyMetadata(AxisPlacement.Left, (d, e) => ((GeneralAxis)d).OnPlacementChanged()));

        public static readonly DependencyProperty IsDefaultAxisProperty = DependencyProperty.Register(
            nameof(IsDefaultAxis), typeof(bool), typeof(GeneralAxis), new PropertyMetadata(false, (d, e) => ((GeneralAxis)d).ForceUpdate()));

        protected GeneralAxis(AxisPlacement placement, ITicksProvider ticksProvider, Func<LabelTickInfo<double>, string> defaultFormatter)
        {
            Placement = placement;
            AxisControl = new AxisControl(this, ticksProvider);
            LabelProvider = new LabelProvider(defaultFormatter);
            Content = AxisControl;
            Foreground = Brushes.Black;
            Loaded += (s, e) => ForceUpdate();
        }

        public AxisControl AxisControl { get; }
        public LabelProvider LabelProvider { get; }
        public Plotter Plotter { get; private set; }

        public AxisPlacement Placement
        {
            get { return (AxisPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public bool IsDefaultAxis
        {
            get { return (bool)GetValue(IsDefaultAxisProperty); }
            set { SetValue(IsDefaultAxisProperty, value); }
        }

        internal bool IsHorizontal => Placement == AxisPlacement.Top || Placement == AxisPlacement.Bottom;

        public void ForceUpdate() => AxisControl.Update();

        public virtual void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            SidePanels.Dock(this, (Plotter2D)plotter, Placement);
            ((Plotter2D)plotter).Viewport.PropertyChanged += Viewport_PropertyChanged;
            ForceUpdate();
        }

        public virtual void OnPlotterDetaching(Plotter plotter)
        {
            ((Plotter2D)plotter).Viewport.PropertyChanged -= Viewport_PropertyChanged;
            SidePanels.Undock(this);
            Plotter = null;
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e) => ForceUpdate();

        private void OnPlacementChanged()
        {
            if (Plotter == null) return;
            SidePanels.Undock(this);
            SidePanels.Dock(this, (Plotter2D)Plotter, Placement);
            ForceUpdate();
        }
    }

    internal static class SidePanels
    {
        /// <summary>Puts an element in the panel of its side: outermost-first on the left and top, appended on the right and bottom.</summary>
        internal static void Dock(FrameworkElement element, Plotter2D plotter, AxisPlacement placement)
        {
            Panel panel = placement == AxisPlacement.Left ? plotter.LeftPanel : placement == AxisPlacement.Right ? plotter.RightPanel
                : placement == AxisPlacement.Top ? plotter.TopPanel : plotter.BottomPanel;
            if (panel == null) return;
            if (placement == AxisPlacement.Left || placement == AxisPlacement.Top) panel.Children.Insert(0, element);
            else panel.Children.Add(element);
        }

        internal static void Undock(FrameworkElement element) => (element.Parent as Panel)?.Children.Remove(element);
    }

    /// <summary>A vertical axis of plain numbers.</summary>
    public class NumericAxis : GeneralAxis
    {
        public NumericAxis() : base(AxisPlacement.Left, new NumericTicksProvider(), t => t.Tick.ToString("G6")) { }
    }

    /// <summary>The horizontal time axis; its values are DateTime ticks.</summary>
    public class HorizontalAxis : GeneralAxis
    {
        public HorizontalAxis() : base(AxisPlacement.Bottom, new TimeTicksProvider(), FormatTime) { }

        private static string FormatTime(LabelTickInfo<double> info)
        {
            long ticks = (long)info.Tick;
            return ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks
                ? new DateTime(ticks, DateTimeKind.Utc).ToLocalTime().ToString("g") : info.Tick.ToString("G6");
        }

        /// <summary>The axis value of a data x coordinate (they are the same numbers).</summary>
        public double ConvertFromDouble(double value) => value;

        /// <summary>The data x coordinate of an axis value (they are the same numbers).</summary>
        public double ConvertToDouble(double value) => value;
    }

    /// <summary>The title beside a vertical axis, turned to run along it.</summary>
    public class VerticalAxisTitle : ContentControl, IPlotterElement
    {
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register(
            nameof(Placement), typeof(AxisPlacement), typeof(VerticalAxisTitle), new PropertyMetadata(AxisPlacement.Left, (d, e) => ((VerticalAxisTitle)d).Refresh()));

        public VerticalAxisTitle()
        {
            VerticalAlignment = VerticalAlignment.Center;
            Margin = new Thickness(2);
            Refresh();
        }

        public AxisPlacement Placement
        {
            get { return (AxisPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public Plotter Plotter { get; private set; }

        public void Refresh()
        {
            LayoutTransform = new RotateTransform(Placement == AxisPlacement.Right ? 90 : -90);
            if (Plotter == null) return;
            SidePanels.Undock(this);
            SidePanels.Dock(this, (Plotter2D)Plotter, Placement);
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            SidePanels.Dock(this, (Plotter2D)plotter, Placement);
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            SidePanels.Undock(this);
            Plotter = null;
        }
    }

    /// <summary>Grid lines of the plotting area: vertical lines at the time ticks, horizontal lines at the plotter's value ticks when DrawVerticalTicks.</summary>
    public class AxisGrid : FrameworkElement, IPlotterElement
    {
        private static readonly Pen GridPen = CreatePen();
        private bool drawVerticalTicks;

        private static Pen CreatePen()
        {
            var pen = new Pen(new SolidColorBrush(Color.FromArgb(60, 0, 0, 0)), 1) { DashStyle = DashStyles.Dot };
            pen.Freeze();
            return pen;
        }

        public AxisGrid() { IsHitTestVisible = false; }

        public Plotter Plotter { get; private set; }

        public bool DrawVerticalTicks
        {
            get { return drawVerticalTicks; }
            set { drawVerticalTicks = value; InvalidateVisual(); }
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            var grid = ((Plotter2D)plotter).CentralGrid;
            if (grid != null && !grid.Children.Contains(this)) grid.Children.Insert(0, this);
            ((Plotter2D)plotter).Viewport.PropertyChanged += Viewport_PropertyChanged;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            ((Plotter2D)plotter).Viewport.PropertyChanged -= Viewport_PropertyChanged;
            (Parent as Panel)?.Children.Remove(this);
            Plotter = null;
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e) => InvalidateVisual();

        protected override void OnRender(DrawingContext dc)
        {
            if (!(Plotter is Plotter2D plotter)) return;
            var transform = plotter.Transform;
            Rect screen = transform.ScreenRect;
            if (!(plotter is DependentPlotter) && plotter is ChartPlotter chart)
                foreach (double x in chart.MainHorizontalAxis.AxisControl.LastTicks)
                {
                    double sx = transform.DataToScreen(new Point(x, 0)).X;
                    dc.DrawLine(GridPen, new Point(sx, screen.Top), new Point(sx, screen.Bottom));
                }
            if (!DrawVerticalTicks || plotter.Visibility != Visibility.Visible) return;
            var axis = plotter.Children.OfType<NumericAxis>().FirstOrDefault();
            if (axis == null) return;
            foreach (double y in axis.AxisControl.LastTicks)
            {
                double sy = transform.DataToScreen(new Point(0, y)).Y;
                dc.DrawLine(GridPen, new Point(screen.Left, sy), new Point(screen.Right, sy));
            }
        }
    }
}
