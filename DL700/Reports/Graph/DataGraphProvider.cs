/*
 * Draws one view's values as a LineGraph inside a DependentPlotter and keeps the line's stroke,
 * thickness and visibility in step with the view. The parent graph's normaliser, wrapped in a
 * DatasetNormalisedView, maps view values to plotted values. Plotter decides where the line is
 * drawn, and Detach removes it from the plotter and drops the view's event handlers. A click on
 * the line raises GraphSelectionChanged with the index of the nearest reading. Saving stores the
 * view through the ISerializerDestination in the streaming context, together with the colour and
 * thickness.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// One view's (channel's) line on the graph: x is the reading time (UTC ticks), y the view's value.
    /// The line lives in the plotter of the view's axis.
    /// </summary>
    [Serializable]
    public class DataGraphProvider : ModificationAndNotifyPropertyBase, ISerializable
    {
        [NonSerialized]
        private readonly LineGraph _line = new LineGraph();
        [NonSerialized]
        private DependentPlotter _plotter;
        [NonSerialized]
        private DatasetNormalisedView _normalisedView;
        [NonSerialized]
        private MTGraph _parentGraph;
        private ViewStateBase _view;
        private Color _lineColor = Colors.Black;
        private double _lineThickness = Properties.Settings.Default.LineThickness;

        public event EventHandler<GraphSelectionChangedEventArgs> GraphSelectionChanged;

        public DataGraphProvider(MTGraph parentGraph, ViewStateBase view)
        {
            // View must be set first, because the ParentGraph setter builds the normalised view
            // from View.
            View = view;
            ParentGraph = parentGraph;
            _line.MouseLeftButtonDown += Line_MouseLeftButtonDown;
            UpdateLine();
        }

        protected DataGraphProvider(SerializationInfo info, StreamingContext context)
        {
            // The streaming context must carry an ISerializerDestination, which returns the view
            // for the key written by GetObjectData. No parent graph is set here, so Refresh plots
            // raw view values until ParentGraph is assigned.
            View = (context.Context as ISerializerDestination).FetchDSVS(info.GetInt64("View"));
            _lineColor = (Color)ColorConverter.ConvertFromString(info.GetString("LineColor"));
            _lineThickness = info.GetDouble("LineThickness");
            _line.MouseLeftButtonDown += Line_MouseLeftButtonDown;
            UpdateLine();
            // A line that has just been loaded counts as unmodified.
            Modified = false;
        }

        /// <summary>The graph; its normaliser scales this line's values into the plotter's range.</summary>
        public MTGraph ParentGraph
        {
            get { return _parentGraph; }
            set
            {
                if (_parentGraph == value)
                    return;
                // The old normalised view is disposed before a new one is made from the new
                // graph's normaliser; a null graph leaves none.
                _normalisedView?.Dispose();
                _parentGraph = value;
                _normalisedView = _parentGraph == null ? null : new DatasetNormalisedView(View, _parentGraph.Normaliser);
            }
        }

        /// <summary>The side of the graph the axis of this line is on.</summary>
        public Microsoft.Research.DynamicDataDisplay.Charts.AxisPlacement PreferredAxisPlacement
        {
            get
            {
                // The axis is the one whose provider list contains this line; with no graph or no
                // such axis, Left is returned.
                var axis = ParentGraph?.Axes.FirstOrDefault(a => a.Providers.Contains(this));
                return axis?.Axis.Placement ?? Microsoft.Research.DynamicDataDisplay.Charts.AxisPlacement.Left;
            }
        }

        /// <summary>The data rectangle holding this line.</summary>
        public DataRect ZoomBox
        {
            get
            {
                var times = View.Time;
                if (times.Count == 0 || _normalisedView == null)
                    return new DataRect();
                // The x range runs from the first to the last reading time in UTC ticks, and the y
                // range from the smallest to the largest normalised value. An empty view or a
                // missing normalised view gives an empty DataRect.
                double x0 = times[0].ToUniversalTime().Ticks, x1 = times[times.Count - 1].ToUniversalTime().Ticks;
                double y0 = _normalisedView.Min(), y1 = _normalisedView.Max();
                return new DataRect(x0, y0, x1 - x0, y1 - y0);
            }
        }

        /// <summary>Recalculates the normalisation after the view's unit changed.</summary>
        public void UpdateGainOffset()
        {
            _normalisedView?.UpdateGainOffset();
            if (_plotter != null)
                Refresh();
        }

        /// <summary>The view value of a plotted (normalised) value.</summary>
        public double Denormalise(double value)
        {
            // Without a normalised view the plotted values are the view's raw values, so the value
            // comes back unchanged.
            return _normalisedView == null ? value : _normalisedView.GainOffset.Denormalise(value);
        }

        public ViewStateBase View
        {
            get { return _view; }
            private set
            {
                // Only the constructors call this setter, so each provider subscribes to one view;
                // Detach removes these handlers.
                _view = value;
                _view.ViewPointsChanged += View_ViewPointsChanged;
                _view.PropertyChanged += View_PropertyChanged;
                OnPropertyChanged("View");
            }
        }

        public bool Visible
        {
            get { return View.Visible; }
            set { View.Visible = value; }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor == value)
                    return;
                _lineColor = value;
                UpdateLine();
                OnPropertyChanged("LineColor");
                OnPropertyChanged("LineBrush");
                Modified = true;
            }
        }

        public SolidColorBrush LineBrush
        {
            get
            {
                // Each get makes a new brush, and freezing it makes it read-only.
                var brush = new SolidColorBrush(LineColor);
                brush.Freeze();
                return brush;
            }
        }

        public double LineThickness
        {
            get { return _lineThickness; }
            set
            {
                if (_lineThickness == value)
                    return;
                _lineThickness = value;
                UpdateLine();
                OnPropertyChanged("LineThickness");
                Modified = true;
            }
        }

        /// <summary>The plotter of the axis this line is drawn against.</summary>
        public DependentPlotter Plotter
        {
            get { return _plotter; }
            set
            {
                if (_plotter == value)
                    return;
                // The line moves from the old plotter to the new one. It is redrawn only once it
                // is attached, and a null plotter just takes it off.
                _plotter?.Children.Remove(_line);
                _plotter = value;
                if (_plotter != null)
                {
                    _plotter.Children.Add(_line);
                    Refresh();
                }
                OnPropertyChanged("Plotter");
            }
        }

        /// <summary>Redraws the line from the view's values.</summary>
        public void Refresh()
        {
            var times = View.Time;
            // Using the smaller of the two counts keeps a time list and value list of different
            // lengths from going out of range. Each point is (UTC ticks of time i, normalised
            // value i), or the raw value when there is no normalised view.
            int count = Math.Min(times.Count, View.Values.Count);
            var points = new Point[count];
            for (int i = 0; i < count; i++)
                points[i] = new Point(times[i].ToUniversalTime().Ticks, _normalisedView == null ? View.Values[i].Value : _normalisedView[i]);
            _line.DataSource = new EnumerableDataSource(points);
            // The line's visibility follows the view's Visible flag, so a hidden view keeps its
            // data source but is collapsed.
            _line.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Takes the line off the graph and stops following the view.</summary>
        public void Detach()
        {
            Plotter = null;
            ParentGraph = null;
            _view.ViewPointsChanged -= View_ViewPointsChanged;
            _view.PropertyChanged -= View_PropertyChanged;
        }

        private void UpdateLine()
        {
            _line.Stroke = LineBrush;
            _line.StrokeThickness = LineThickness;
        }

        private void View_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            // While off any plotter the line is not redrawn; the Plotter setter refreshes it when
            // it is attached.
            if (_plotter != null)
                Refresh();
        }

        private void View_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Visible":
                    _line.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
                    OnPropertyChanged("Visible");
                    break;
                // A unit change is passed on as a "View" change, so listeners read the view again.
                case "Unit":
                    OnPropertyChanged("View");
                    break;
            }
        }

        /// <summary>A click on the line selects the reading nearest to the click.</summary>
        private void Line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_plotter == null || View.Time.Count == 0)
                return;
            // The click's screen position is turned into a data x in UTC ticks, and the reading
            // with the smallest absolute distance is chosen; OrderBy is stable, so a tie picks the
            // lower index. Example: times at 0, 10 and 20 ticks with a click at 14 give distances
            // 14, 4 and 6, so index 1 is chosen.
            var ticks = _plotter.Transform.ScreenToData(e.GetPosition(_plotter.CentralGrid)).X;
            var times = View.Time;
            int index = Enumerable.Range(0, times.Count).OrderBy(i => Math.Abs(times[i].ToUniversalTime().Ticks - ticks)).First();
            GraphSelectionChanged?.Invoke(this, new GraphSelectionChangedEventArgs(index));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key that StoreObject returns is the one the deserialising constructor passes to
            // FetchDSVS.
            info.AddValue("View", (context.Context as ISerializerDestination).StoreObject(View));
            info.AddValue("LineColor", LineColor.ToString());
            info.AddValue("LineThickness", LineThickness);
            Modified = false;
        }

        public override string ToString()
        {
            return View.ToString();
        }
    }
}
