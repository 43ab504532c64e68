// Stand-in for DynamicDataDisplay (the maker's fork; outside library, not served): plotters and their viewport.
// A ChartPlotter lays out a central plotting area with axis panels around it; DependentPlotters added to it share
// that area and its horizontal range but keep their own vertical range (one per unit axis).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;

namespace Microsoft.Research.DynamicDataDisplay
{
    public abstract class Plotter : ContentControl
    {
        protected Plotter() { Children = new PlotterChildrenCollection(this); }

        public PlotterChildrenCollection Children { get; }
    }

    public abstract class Plotter2D : Plotter
    {
        protected Plotter2D(bool ownLayout)
        {
            Viewport = new Viewport2D(this);
            if (!ownLayout) return;
            var layout = new Grid();
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layout.ColumnDefinitions.Add(new ColumnDefinition());
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition());
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CentralGrid = new Grid { ClipToBounds = true, Background = Brushes.White };
            LeftPanel = new StackPanel { Orientation = Orientation.Horizontal };
            RightPanel = new StackPanel { Orientation = Orientation.Horizontal };
            TopPanel = new StackPanel();
            BottomPanel = new StackPanel();
            Place(layout, LeftPanel, 1, 0);
            Place(layout, CentralGrid, 1, 1);
            Place(layout, RightPanel, 1, 2);
            Place(layout, TopPanel, 0, 1);
            Place(layout, BottomPanel, 2, 1);
            Content = layout;
            CentralGrid.SizeChanged += (s, e) => OnOutputChanged();
        }

        private static void Place(Grid grid, UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }

        public Viewport2D Viewport { get; }
        public CoordinateTransform Transform => Viewport.Transform;

        public DataRect Visible
        {
            get { return Viewport.Visible; }
            set { Viewport.Visible = value; }
        }

        /// <summary>The plotting area; line graphs, lines and markers are drawn in it.</summary>
        public Grid CentralGrid { get; protected set; }
        public Panel LeftPanel { get; protected set; }
        public Panel RightPanel { get; protected set; }
        public Panel TopPanel { get; protected set; }
        public Panel BottomPanel { get; protected set; }

        public void FitToView() => Viewport.FitToView();

        protected virtual void OnOutputChanged()
        {
            Viewport.RaisePropertyChanged("Output");
            foreach (var dependent in Children.OfType<DependentPlotter>())
                dependent.OnOutputChanged();
        }
    }

    public class ChartPlotter : Plotter2D
    {
        public static readonly DependencyProperty MainVerticalAxisVisibilityProperty = DependencyProperty.Register(
            nameof(MainVerticalAxisVisibility), typeof(Visibility), typeof(ChartPlotter), new PropertyMetadata(Visibility.Visible));

        public ChartPlotter() : this(true)
        {
            ContextMenu = new ContextMenu();
            MainHorizontalAxis = new HorizontalAxis();
            MouseNavigation = new MouseNavigation();
            MouseCursor = new CursorCoordinateGraph();
            // This stub adds only the axis grid, the horizontal axis, the mouse navigation and the
            // cursor read-out. The DynamicDataDisplay ChartPlotter also creates a main vertical
            // axis and a legend.
            Children.AddMany(AxisGrid, MainHorizontalAxis, MouseNavigation, MouseCursor);
        }

        protected ChartPlotter(bool ownLayout) : base(ownLayout)
        {
            AxisGrid = new AxisGrid();
        }

        public GeneralAxis MainHorizontalAxis { get; }
        public MouseNavigation MouseNavigation { get; }
        public CursorCoordinateGraph MouseCursor { get; }
        public AxisGrid AxisGrid { get; }

        public Visibility MainVerticalAxisVisibility
        {
            get { return (Visibility)GetValue(MainVerticalAxisVisibilityProperty); }
            set { SetValue(MainVerticalAxisVisibilityProperty, value); }
        }
    }

    /// <summary>A plotter drawn inside its master plotter, with the master's horizontal range and its own vertical range.</summary>
    public class DependentPlotter : ChartPlotter, IPlotterElement
    {
        public DependentPlotter() : base(false) { }

        public ViewportConjunctionMode ConjunctionMode { get; set; }

        /// <summary>The master plotter.</summary>
        public Plotter Plotter { get; private set; }

        void IPlotterElement.OnPlotterAttached(Plotter plotter)
        {
            var master = (Plotter2D)plotter;
            Plotter = master;
            CentralGrid = master.CentralGrid;
            LeftPanel = master.LeftPanel;
            RightPanel = master.RightPanel;
            TopPanel = master.TopPanel;
            BottomPanel = master.BottomPanel;
            master.Viewport.PropertyChanged += Master_PropertyChanged;
            Viewport.PropertyChanged += Own_PropertyChanged;
            CopyX(master.Viewport, Viewport);
            foreach (var child in Children.ToArray())
                child.OnPlotterAttached(this);
        }

        void IPlotterElement.OnPlotterDetaching(Plotter plotter)
        {
            ((Plotter2D)plotter).Viewport.PropertyChanged -= Master_PropertyChanged;
            Viewport.PropertyChanged -= Own_PropertyChanged;
            Plotter = null;
        }

        private void Master_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible") CopyX(((Plotter2D)Plotter).Viewport, Viewport);
        }

        private void Own_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible" && Plotter != null) CopyX(Viewport, ((Plotter2D)Plotter).Viewport);
        }

        private void CopyX(Viewport2D from, Viewport2D to)
        {
            if (ConjunctionMode != ViewportConjunctionMode.XRange) return;
            DataRect source = from.Visible, target = to.Visible;
            if (source.XMin == target.XMin && source.Width == target.Width) return;
            target.XMin = source.XMin;
            target.Width = source.Width;
            to.Visible = target;
        }

        internal new void OnOutputChanged() => base.OnOutputChanged();
    }

    /// <summary>The visible data rectangle of a plotter, kept within its constraints, and the transform to the screen.</summary>
    public sealed class Viewport2D : FrameworkElement
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(DataRect), typeof(Viewport2D),
            new FrameworkPropertyMetadata(new DataRect(0, 0, 1, 1), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnVisibleChanged, CoerceVisible));

        private bool fitting;

        internal Viewport2D(Plotter2D plotter)
        {
            Plotter = plotter;
            Constraints.CollectionChanged += (s, e) => CoerceValue(VisibleProperty);
        }

        public Plotter2D Plotter { get; }
        public ObservableCollection<ViewportConstraint> Constraints { get; } = new ObservableCollection<ViewportConstraint>();
        public bool IsFittedToView { get; private set; }

        public DataRect Visible
        {
            get { return (DataRect)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>The plotting area on screen, in the central grid's coordinates.</summary>
        public Rect Output => Plotter.CentralGrid == null ? new Rect(0, 0, 1, 1) : new Rect(0, 0, Plotter.CentralGrid.ActualWidth, Plotter.CentralGrid.ActualHeight);

        public CoordinateTransform Transform => new CoordinateTransform(Visible, Output);

        public event EventHandler<ExtendedPropertyChangedEventArgs> PropertyChanged;

        /// <summary>Raised when the data bounds of the plotter's graphs change; the constraints are then applied again (autoscroll follows new readings).</summary>
        public event EventHandler ContentBoundsChanged;

        private static object CoerceVisible(DependencyObject d, object value)
        {
            var viewport = (Viewport2D)d;
            var old = viewport.Visible;
            return viewport.Constraints.Aggregate((DataRect)value, (rect, constraint) => constraint.Apply(old, rect, viewport));
        }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewport = (Viewport2D)d;
            if (!viewport.fitting) viewport.IsFittedToView = false;
            viewport.RaisePropertyChanged("Visible");
        }

        internal void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new ExtendedPropertyChangedEventArgs(name));

        internal void OnContentBoundsChanged()
        {
            ContentBoundsChanged?.Invoke(this, EventArgs.Empty);
            if (IsFittedToView) FitToView();
            else Visible = (DataRect)CoerceVisible(this, Visible);
        }

        /// <summary>Shows all data: the horizontal range of every graph of the master plotter, the vertical range of this plotter's graphs.</summary>
        public void FitToView()
        {
            var master = Plotter is DependentPlotter dependent && dependent.Plotter is Plotter2D p ? p : Plotter;
            Rect all = Bounds(master), own = Bounds(Plotter);
            if (all.IsEmpty) return;
            var rect = Visible;
            rect.XMin = all.Width > 0 ? all.X : all.X - 0.5;
            rect.Width = all.Width > 0 ? all.Width : 1;
            if (!own.IsEmpty)
            {
                double margin = own.Height > 0 ? own.Height * 0.05 : 0.5;
                rect.YMin = own.Y - margin;
                rect.Height = own.Height + 2 * margin;
            }
            fitting = true;
            try
            {
                Visible = rect;
                IsFittedToView = true;
                if (master == Plotter)
                    foreach (var d in Plotter.Children.OfType<DependentPlotter>().Where(d => d.Visibility == Visibility.Visible))
                        d.Viewport.FitToView();
            }
            finally { fitting = false; }
        }

        private static Rect Bounds(Plotter2D plotter)
        {
            Rect bounds = Rect.Empty;
            foreach (var child in plotter.Children)
            {
                if (child is LineGraph graph && graph.Visibility == Visibility.Visible) bounds.Union(graph.ContentBounds);
                else if (child is DependentPlotter dependent) bounds.Union(Bounds(dependent));
            }
            return bounds;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.ViewportConstraints
{
    /// <summary>A rule applied to every new visible rectangle of a viewport.</summary>
    public abstract class ViewportConstraint
    {
        public abstract DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport);
    }
}
