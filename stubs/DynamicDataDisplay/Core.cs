// Stand-in for DynamicDataDisplay (the maker's fork of Microsoft Research's D3 charting library; outside library,
// not served): data rectangles, the data <-> screen transform, plotter children and small helpers the graph report calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>A rectangle in data coordinates (y grows upwards).</summary>
    [Serializable]
    public struct DataRect : IEquatable<DataRect>
    {
        public DataRect(double xMin, double yMin, double width, double height)
        {
            XMin = xMin; YMin = yMin; Width = width; Height = height;
        }

        public double XMin { get; set; }
        public double YMin { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double XMax => XMin + Width;
        public double YMax => YMin + Height;

        public Point Location
        {
            get { return new Point(XMin, YMin); }
            set { XMin = value.X; YMin = value.Y; }
        }

        public Rect ToRect() => new Rect(XMin, YMin, System.Math.Max(Width, 0), System.Math.Max(Height, 0));

        public static implicit operator DataRect(Rect rect) => rect.IsEmpty ? new DataRect() : new DataRect(rect.X, rect.Y, rect.Width, rect.Height);
        public static implicit operator Rect(DataRect rect) => rect.ToRect();
        public static bool operator ==(DataRect a, DataRect b) => a.Equals(b);
        public static bool operator !=(DataRect a, DataRect b) => !a.Equals(b);
        public bool Equals(DataRect other) => XMin == other.XMin && YMin == other.YMin && Width == other.Width && Height == other.Height;
        public override bool Equals(object obj) => obj is DataRect other && Equals(other);
        public override int GetHashCode() => XMin.GetHashCode() ^ YMin.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        public override string ToString() => $"{XMin};{YMin};{Width};{Height}";
    }

    /// <summary>Maps data coordinates of a viewport's visible rectangle onto its output rectangle on screen.</summary>
    public sealed class CoordinateTransform
    {
        public CoordinateTransform(DataRect visible, Rect output)
        {
            ViewportRect = visible;
            ScreenRect = output;
        }

        public DataRect ViewportRect { get; }
        public Rect ScreenRect { get; }

        public Point DataToScreen(Point data)
        {
            double w = ViewportRect.Width == 0 ? 1 : ViewportRect.Width, h = ViewportRect.Height == 0 ? 1 : ViewportRect.Height;
            return new Point(ScreenRect.Left + (data.X - ViewportRect.XMin) / w * ScreenRect.Width,
                             ScreenRect.Bottom - (data.Y - ViewportRect.YMin) / h * ScreenRect.Height);
        }

        public Point ScreenToData(Point screen)
        {
            double w = ScreenRect.Width == 0 ? 1 : ScreenRect.Width, h = ScreenRect.Height == 0 ? 1 : ScreenRect.Height;
            return new Point(ViewportRect.XMin + (screen.X - ScreenRect.Left) / w * ViewportRect.Width,
                             ViewportRect.YMin + (ScreenRect.Bottom - screen.Y) / h * ViewportRect.Height);
        }

        /// <summary>The viewport's coordinates are the data coordinates (no data transform).</summary>
        public Point ScreenToViewport(Point screen) => ScreenToData(screen);
    }

    public static class CoordinateTransformExtensions
    {
        public static Point DataToScreen(this Point point, CoordinateTransform transform) => transform.DataToScreen(point);
        public static Point ScreenToData(this Point point, CoordinateTransform transform) => transform.ScreenToData(point);
    }

    public class ExtendedPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ExtendedPropertyChangedEventArgs(string propertyName) : base(propertyName) { }
    }

    /// <summary>An element shown by a plotter: it places its visuals in the plotter's panels when attached.</summary>
    public interface IPlotterElement
    {
        void OnPlotterAttached(Plotter plotter);
        void OnPlotterDetaching(Plotter plotter);
        Plotter Plotter { get; }
    }

    public sealed class PlotterChildrenCollection : ObservableCollection<IPlotterElement>
    {
        private readonly Plotter owner;

        internal PlotterChildrenCollection(Plotter owner) { this.owner = owner; }

        protected override void InsertItem(int index, IPlotterElement item)
        {
            base.InsertItem(index, item);
            item.OnPlotterAttached(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].OnPlotterDetaching(owner);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (IPlotterElement item in this)
                item.OnPlotterDetaching(owner);
            base.ClearItems();
        }
    }

    public static class CollectionExtensions
    {
        public static void AddMany<T>(this ICollection<T> collection, params T[] items) => AddMany(collection, (IEnumerable<T>)items);

        public static void AddMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }
    }

    /// <summary>How a dependent plotter's visible rectangle follows its master's.</summary>
    public enum ViewportConjunctionMode { None, XRange }

    /// <summary>Renders plotter content; the program only names it to find the library's assembly version.</summary>
    public static class RenderTo
    {
    }
}

