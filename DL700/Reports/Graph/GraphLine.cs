/*
 * Draws one straight marker line on a DynamicDataDisplay plotter, horizontal or vertical as the
 * subclass's Orientation decides, together with a text label held in a viewport panel, and
 * serializes the line's display settings. Subclasses supply the line's data position through
 * GetNormalizedValue and the label text through GetFullLabel, and they turn user drags into their
 * own values through ProcessLineValue. The constructor builds the line and label and binds their
 * stroke, thickness, text and visibility to this object's properties. OnReportAttached then sets
 * Plotter, which adds both elements and subscribes to viewport changes, and it also starts
 * watching the line's Value. OnReportDetached undoes all of that. The label's position is worked
 * out in screen pixels and recomputed whenever the viewport, thickness, text, label position or
 * visibility changes.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using MTCommon;
using ObdaLio;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LORRIRIA.Reports.Graph
{
    public abstract class GraphLine : NotifyPropertyChangedBase, IReportElement<MTGraph>, IComparable<GraphLine>, IComparable, ISerializable
    {
        /// <summary>
        /// Passed as the converter parameter for the label background brush.
        /// </summary>
        private const double LABELBG_OPACITY = 0.85;

        /// <summary>
        /// Stays null until OnReportAttached runs, and UpdateLabelPlacement does nothing while it
        /// is null.
        /// </summary>
        private MTGraph _report;
        private Plotter2D _plotter;
        /// <summary>
        /// Created once in SetDefaults as a HorizontalLine or VerticalLine, and kept across plotter
        /// changes.
        /// </summary>
        private SimpleLine _line;
        private ViewportHostPanel _panel;
        private TextBlock _labelBlock;
        /// <summary>
        /// An empty or whitespace value means DisplayLabel falls back to DefaultDisplayLabel.
        /// </summary>
        private string _displayLabel = String.Empty;
        private string _fullLabel = String.Empty;
        private double _thickness = 2.0d;
        private SolidColorBrush _lineBrush = Brushes.Black;
        private GraphLineLabelPosition _labelPosition;
        private bool _isUserVisible = true;
        private bool _isLabelUserVisible = true;

        protected GraphLine()
        {
            this.SetDefaults();
        }

        /// <summary>
        /// Runs the default constructor first, so any entry that is missing keeps the field
        /// initializer's value. Entries with unknown names are ignored. The colour is read back as
        /// a packed 32-bit RGBA integer.
        /// </summary>
        protected GraphLine(SerializationInfo info, StreamingContext context)
            : this()
        {
            foreach (SerializationEntry item in info)
            {
                switch (item.Name)
                {
                    case GraphLineSurrogateSelector.DISPLAY_LABEL:
                        this.DisplayLabel = info.GetString(item.Name);
                        break;
                    case GraphLineSurrogateSelector.LABEL_POSITION:
                        this.LabelPosition = (GraphLineLabelPosition)info.GetValue(item.Name, typeof(GraphLineLabelPosition));
                        break;
                    case GraphLineSurrogateSelector.THICKNESS:
                        this.Thickness = info.GetDouble(item.Name);
                        break;
                    case GraphLineSurrogateSelector.VISIBLE:
                        this.IsUserVisible = info.GetBoolean(item.Name);
                        break;
                    case GraphLineSurrogateSelector.COLOR:
                        this.LineBrush = new SolidColorBrush(ColorHelper.FromRgba32(info.GetInt32(item.Name)));
                        break;
                    default:
                        break;
                }
            }
        }

        #region Properties

        protected SimpleLine Line
        {
            get { return _line; }
        }

        /// <summary>
        /// Moves the line and the label panel from the old plotter to the new one and moves the
        /// viewport subscriptions with them, so the old plotter stops calling back into this
        /// object. Setting the same plotter does nothing, and setting null only detaches.
        /// </summary>
        protected Plotter2D Plotter
        {
            get
            {
                return _plotter;
            }
            set
            {
                if (_plotter == value)
                    return;
                if (_plotter != null)
                {
                    _plotter.Children.Remove(_line);
                    _plotter.Children.Remove(_panel);
                    _plotter.Viewport.PropertyChanged -= this.Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged -= this.Viewport_SizeChanged;
                }
                _plotter = value;
                if (value != null)
                {
                    _plotter.Children.Add(_line);
                    _plotter.Children.Add(_panel);
                    _plotter.Viewport.PropertyChanged += this.Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged += this.Viewport_SizeChanged;
                    // Both placements depend on the new plotter's transform, so they are
                    // recomputed as soon as the elements are added.
                    this.UpdateLinePlacement();
                    this.UpdateLabelPlacement();
                }
            }
        }

        public string DisplayLabel
        {
            // Falls back to DefaultDisplayLabel, which is Name unless it is overridden. The setter
            // compares against the raw stored value, not this fallback.
            get { return String.IsNullOrWhiteSpace(_displayLabel) ? this.DefaultDisplayLabel : _displayLabel; }
            set
            {
                if (String.Equals(_displayLabel, value))
                    return;

                _displayLabel = value;
                // The label text comes from GetFullLabel, which may include the display label. Its
                // size can change, so placement is redone after the text.
                this.UpdateLabelText();
                this.UpdateLabelPlacement();
                this.OnPropertyChanged("DisplayLabel");
            }
        }

        public string FullLabel
        {
            // Falls back to DisplayLabel, so the label's bound text is empty only when both are
            // blank. It is set only by UpdateLabelText.
            get { return String.IsNullOrWhiteSpace(_fullLabel) ? this.DisplayLabel : _fullLabel; }
            private set
            {
                if (_fullLabel.Equals(value))
                    return;

                _fullLabel = value;

                this.OnPropertyChanged("FullLabel");
            }
        }

        /// <summary>
        /// Read once in SetDefaults while the base constructor runs.
        /// </summary>
        protected virtual bool CanDrag
        {
            get { return false; }
        }

        protected virtual string DefaultDisplayLabel
        {
            get { return this.Name; }
        }

        public double Thickness
        {
            get { return _thickness; }
            set
            {
                if (_thickness == value)
                    return;
                _thickness = value;
                this.OnPropertyChanged("Thickness");
                // Placement offsets the label by the stroke thickness, so it has to move when the
                // thickness changes.
                this.UpdateLabelPlacement();
            }
        }

        public SolidColorBrush LineBrush
        {
            // Goes through the virtual GetBrush, so a subclass can change the colour that the line
            // and label show through their bindings.
            get { return this.GetBrush(); }
            set
            {
                // Skips the update when the colour is equal, even if the brush is a different
                // instance.
                if (_lineBrush != null && _lineBrush.Color == value.Color)
                    return;
                _lineBrush = value;

                this.OnPropertyChanged("LineBrush");
            }
        }

        public GraphLineLabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                if (_labelPosition.Equals(value))
                    return;

                _labelPosition = value;

                this.OnPropertyChanged("LineBrush");
                this.UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Also raises IsVisible, because IsVisible derives from this flag and the line and panel
        /// visibility bind to IsVisible.
        /// </summary>
        public bool IsUserVisible
        {
            get { return _isUserVisible; }
            set
            {
                if (_isUserVisible == value)
                    return;
                _isUserVisible = value;
                this.OnPropertyChanged("IsUserVisible");
                this.OnPropertyChanged("IsVisible");
                this.UpdateLabelPlacement();
            }
        }

        public bool IsLabelUserVisible
        {
            get { return _isLabelUserVisible; }
            set
            {
                if (_isLabelUserVisible.Equals(value))
                    return;

                _isLabelUserVisible = value;
                OnPropertyChanged("IsLabelUserVisible");
                this.UpdateLabelText();
                this.UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Bound through BooleanToVisibilityConverter, so false collapses both the line and the
        /// label panel. Subclasses may add their own conditions.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                return _isUserVisible;
            }
        }

        protected abstract Orientation Orientation { get; }

        public abstract string Name { get; }

        public abstract string Description { get; }

        #endregion Properties

        #region Methods

        protected virtual SolidColorBrush GetBrush()
        {
            return _lineBrush;
        }

        protected void UpdateLinePlacement()
        {
            // Value is in data coordinates: the Y value for a horizontal line and the X value for
            // a vertical one.
            _line.Value = this.GetNormalizedValue();
        }

        protected abstract double GetNormalizedValue();

        protected abstract string GetFullLabel();

        /// <summary>
        /// Uses Hidden rather than Collapsed when the text is blank or the user has turned the
        /// label off. UpdateLabelPlacement only runs while the label is Visible. Calling
        /// UpdateLayout makes ActualWidth and ActualHeight current before placement reads them.
        /// </summary>
        protected void UpdateLabelText()
        {
            this.FullLabel = this.GetFullLabel();

            if (String.IsNullOrWhiteSpace(this.FullLabel) || !this.IsLabelUserVisible)
            {
                _labelBlock.Visibility = Visibility.Hidden;
            }
            else
            {
                _labelBlock.Visibility = Visibility.Visible;
                _labelBlock.UpdateLayout();
            }
        }

        /// <summary>
        /// Runs only once a report and plotter are attached and both the line and label are
        /// visible. Otherwise the label keeps its last position. The label's offset from where the
        /// line enters the visible area is computed in screen pixels, then converted back to data
        /// coordinates because ViewportPanel positions children by data X and Y.
        /// </summary>
        protected void UpdateLabelPlacement()
        {
            if (_report != null && this.Plotter != null && this.IsVisible && _labelBlock.Visibility == Visibility.Visible)
            {
                _labelBlock.UpdateLayout();

                DataRect visible = this.Plotter.Transform.ViewportRect;
                Point lineStart, labelPosition;
                // Screen Y grows downward, so dir = -1 for TopLeft moves the label up from a
                // horizontal line or left of a vertical one.
                int dir = this.LabelPosition == GraphLineLabelPosition.TopLeft ? -1 : 1;

                if (this.Orientation == Orientation.Horizontal)
                {
                    lineStart = this.Plotter.Transform.DataToScreen(new Point(visible.XMin, _line.Value));
                    // Example: the line is at screen Y 200, the label is 80×20, the stroke is 2
                    // and the position is TopLeft. That gives X = left edge + 40 and Y = 200 - 10
                    // - 2 = 188.
                    labelPosition = new Point(lineStart.X + _labelBlock.ActualWidth / 2, lineStart.Y + dir * (_labelBlock.ActualHeight / 2) + dir * _line.StrokeThickness);
                }
                else
                {
                    lineStart = this.Plotter.Transform.DataToScreen(new Point(this._line.Value, visible.YMin));
                    // A vertical line's label is rotated -90°, so its unrotated height becomes its
                    // horizontal extent. BottomRight adds that height to X.
                    double labelOffsetX = this.LabelPosition == GraphLineLabelPosition.BottomRight ? _labelBlock.ActualHeight : 0;
                    labelPosition = new Point(lineStart.X + _labelBlock.ActualWidth / 2 + labelOffsetX + dir * _line.StrokeThickness, lineStart.Y - _labelBlock.ActualHeight / 2);
                }

                // Converts the pixel point back to data space, because the label is placed with
                // ViewportPanel.SetX and SetY.
                Point dataCoords = this.Plotter.Transform.ScreenToData(labelPosition);
                ViewportPanel.SetX(_labelBlock, dataCoords.X);
                ViewportPanel.SetY(_labelBlock, dataCoords.Y);
            }
        }

        /// <summary>
        /// Called from the base constructor, so the overridden Orientation and CanDrag are read
        /// before any subclass constructor body runs. They must not depend on subclass fields set
        /// there.
        /// </summary>
        private void SetDefaults()
        {
            if (this.Orientation == System.Windows.Controls.Orientation.Horizontal)
                _line = new HorizontalLine();
            else
                _line = new VerticalLine();

            _line.CanDrag = this.CanDrag;
            // These bindings use this object as the source, so the property change notifications
            // raised here restyle the line directly.
            _line.SetBinding(Shape.StrokeProperty, new CultureAwareBinding("LineBrush") { Source = this });
            _line.SetBinding(FrameworkElement.VisibilityProperty, new CultureAwareBinding("IsVisible") { Source = this, Converter = new BooleanToVisibilityConverter() });
            _line.SetBinding(Shape.StrokeThicknessProperty, new CultureAwareBinding("Thickness") { Source = this });

            _labelBlock = new TextBlock()
            {
                Padding = new Thickness(5.0, 2.0, 5.0, 2.0),
                FontWeight = FontWeights.DemiBold,
            };

            if (this.Orientation == Orientation.Vertical)
            {
                // Rotates the label about its bottom-left corner so that the text runs along a
                // vertical line.
                _labelBlock.RenderTransform = new RotateTransform(-90.0d);
                _labelBlock.RenderTransformOrigin = new Point(0.0d, 1.0d);
            }
            _labelBlock.SetBinding(TextBlock.ForegroundProperty, new CultureAwareBinding("LineBrush") { Source = this });
            _labelBlock.SetBinding(TextBlock.TextProperty, new CultureAwareBinding("FullLabel") { Source = this });
            _labelBlock.SetBinding(TextBlock.BackgroundProperty, new CultureAwareBinding("Stroke") { Source = this, Converter = BrushToOpaqueBrushConverter.Instance, ConverterParameter = LABELBG_OPACITY });

            _panel = new ViewportHostPanel();
            // The label panel hides and shows with the line through the same IsVisible binding.
            _panel.SetBinding(FrameworkElement.VisibilityProperty, new CultureAwareBinding ("IsVisible") { Source = this, Converter = new BooleanToVisibilityConverter() });
            _panel.BeginBatchAdd();
            _panel.Children.Add(_labelBlock);
        }

        /// <summary>
        /// Reacts only while the user drags the line. The handler is removed while it works because
        /// UpdateLinePlacement writes _line.Value, which would otherwise raise this handler again.
        /// The subclass takes the dragged value first, and then the line is snapped to
        /// GetNormalizedValue.
        /// </summary>
        protected void OnLineValueChanged(object sender, EventArgs e)
        {
            if (!_line.IsDragging) return;

            var descr = DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine));
            descr.RemoveValueChanged(_line, this.OnLineValueChanged);
            this.ProcessLineValue(_line.Value);
            this.UpdateLabelText();
            this.UpdateLinePlacement();
            this.UpdateLabelPlacement();
            descr.AddValueChanged(_line, this.OnLineValueChanged);
        }

        protected abstract void ProcessLineValue(double value);

        private void Viewport_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateLabelPlacement();
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            // Only changes to the Bounds and Visible properties can move where the line enters the
            // visible area, so other property changes are ignored.
            if (e.PropertyName.Equals("Bounds") || e.PropertyName.Equals("Visible"))
                this.UpdateLabelPlacement();
        }

        #endregion Methods

        /// <summary>
        /// Recomputes the label text and position, for example after the subclass's data changes.
        /// </summary>
        public virtual void Refresh()
        {
            this.UpdateLabelText();
            this.UpdateLabelPlacement();
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// _report is set before Plotter because the placement call in the Plotter setter needs a
        /// non-null report. Line and panel are put on z-index 50. ProcessReportAttached runs before
        /// the text and placement updates so that subclass state is ready for GetFullLabel and
        /// GetNormalizedValue. IsVisible is raised last because a subclass override may depend on
        /// the report.
        /// </summary>
        public void OnReportAttached(MTGraph report)
        {
            _report = report;
            this.OnPropertyChanged("Report");
            this.Plotter = _report.Chart;
            Panel.SetZIndex(_line, 50);
            Panel.SetZIndex(_panel, 50);
            DependencyPropertyDescriptor descr = DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine));
            descr.AddValueChanged(_line, this.OnLineValueChanged);
            this.ProcessReportAttached();

            this.UpdateLabelText();
            this.UpdateLinePlacement();
            this.UpdateLabelPlacement();

            this.OnPropertyChanged("IsVisible");
        }

        protected virtual void ProcessReportAttached() { }

        /// <summary>
        /// Reverses the attach steps: the subclass hook runs first, then the drag watcher is
        /// removed, and clearing Plotter removes the elements and viewport handlers.
        /// </summary>
        public void OnReportDetached(MTGraph report)
        {
            this.ProcessReportDetached();
            DependencyPropertyDescriptor descr = DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine));
            descr.RemoveValueChanged(_line, this.OnLineValueChanged);
            Plotter = null;
            _report = null;
        }

        protected virtual void ProcessReportDetached() { }

        public MTGraph Report
        {
            get { return _report; }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stores the raw label, not the fallback, so a default label still follows Name after
            // it is loaded again.
            info.AddValue(GraphLineSurrogateSelector.DISPLAY_LABEL, _displayLabel);

            // Written only when it is not TopLeft. On load, a missing entry leaves the field at
            // its initial value.
            if (_labelPosition != GraphLineLabelPosition.TopLeft)
                info.AddValue(GraphLineSurrogateSelector.LABEL_POSITION, _labelPosition);
            info.AddValue(GraphLineSurrogateSelector.THICKNESS, _thickness);
            info.AddValue(GraphLineSurrogateSelector.VISIBLE, this.IsUserVisible);
            // Reads _lineBrush directly rather than GetBrush, so a colour supplied by a subclass
            // override is not saved.
            info.AddValue(GraphLineSurrogateSelector.COLOR, ColorHelper.ToRgba32(_lineBrush.Color));
        }

        public int CompareTo(GraphLine other)
        {
            // Returns -1 for null, so non-null lines sort ahead of null. Otherwise lines are
            // ordered by Name.
            if (other == null) return -1;
            return this.Name.CompareTo(other.Name);
        }

        public virtual int CompareTo(object obj)
        {
            // A non-GraphLine argument becomes null through as and so is handled by the null case
            // above.
            return this.CompareTo(obj as GraphLine);
        }

    }
}
