/*
 * Manages the chart's view state: zooming, horizontal and vertical scale changes, viewport
 * constraints, serialization of the visible area, annotation removal, localization refresh and
 * axis styling. Each entry in axes has its own plotter whose Visible rectangle is edited directly.
 * The X coordinate is UTC ticks, and Y ranges are given in user units and converted through
 * Normaliser into normalised values. The lock and autoscroll methods add or remove restriction
 * objects on each plotter's viewport and record the result in IsVerticalLocked and
 * IsHorizontalAutoscrolling.
 */
#region Using Directives

using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media;
using VelleNix;
using VelleNix.Units;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;

#endregion // Using Directives

namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph : MTReport
    {
        #region Private Methods

        private void RemoveAnnotation(GraphAnnotation annotation)
        {
            // The handler is detached before the lookup, so it is removed even when no view model
            // wraps this annotation.
            annotation.PropertyChanged -= annotation_PropertyChanged;
            GraphAnnotationViewModel model = annotationVMs.FirstOrDefault(vm => vm.Annotation == annotation);
            if (model == null)
                return;
            annotationVMs.Remove(model);
            // The chart element is found by its Content being the view model, not the annotation
            // itself.
            var an = Chart.Children.OfType<Annotation>().FirstOrDefault(a => a.Content == model);
            Chart.Children.Remove(an);
        }

        /// <summary>
        /// Any property change on an attached annotation counts as a user edit.
        /// </summary>
        private void annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateLastUser();
        }
        #endregion // Private Methods

        #region Public Methods
        /// <summary>Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to serialize the target object.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> to populate with data.</param>
        /// <param name="ctxt">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext" />) for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            // Store the global view
            Rect vp = _chart.Viewport.Visible.ToRect();
            // The left edge is turned back into a local time only to record its UTC offset below.
            DateTime minTime = new DateTime((long)vp.Left).ToLocalTime();
            DebugOut.WriteLine(DebugSeverity.Info, string.Format("MTGraph::GetObjectData minTime"));
            // BackgroundBrush must be a SolidColorBrush here; its colour is stored as a packed
            // RGBA value.
            info.AddValue("BackgroundBrush", ColorHelper.ToRgba32((BackgroundBrush as SolidColorBrush).Color));
            info.AddValue("providers", Providers.ToList());
            info.AddValue("plotterViewport", vp);
            // One rectangle per axis, in the same order as the axesLocations entries written
            // below.
            info.AddValue("plotterViews", axes.Select(a => a.Plotter.Visible.ToRect()).ToList());
            info.AddValue("minTimeOffset", new DateTimeOffset(minTime).Offset);
            // tempPlaces is a reused field, so it is cleared to keep entries from an earlier
            // serialization from piling up.
            if (tempPlaces == null)
                tempPlaces = new List<Tuple<AxisPlacement, int>>();
            else
                tempPlaces.Clear();
            foreach (var axis in axes)
            {
                // Left axes are located by their title's index and right axes by the axis's own
                // index, halved with integer division; for example, index 5 gives slot 2.
                if (axis.Axis.Placement == AxisPlacement.Left)
                    tempPlaces.Add(new Tuple<AxisPlacement, int>(axis.Axis.Placement, _chart.LeftPanel.Children.IndexOf(axis.Title) / 2));
                else
                    tempPlaces.Add(new Tuple<AxisPlacement, int>(axis.Axis.Placement, _chart.RightPanel.Children.IndexOf(axis.Axis) / 2));
            }
            info.AddValue("axesLocations", tempPlaces);
            info.AddValue("Annotations", Annotations.ToArray());
            // The valueLines entry is only written when lines exist, so reading code must allow it
            // to be absent.
            if (ValueLines.Count > 0)
                info.AddValue("valueLines", ValueLines.ToArray());
        }

        /// <summary>
        /// Zooms to fit.
        /// </summary>
        public void ZoomAll()
        {
            _chart.FitToView();
        }

        /// <summary>
        /// Zooms to the graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public void ZoomToGraph(DataGraphProvider graph)
        {
            // Only the main chart viewport moves; the per-axis plotters keep their own ranges.
            _chart.Viewport.Visible = graph.ZoomBox;
        }

        /// <summary>
        /// Changes the horizontal scale (for all axes).
        /// </summary>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public void ChangeHorizontalScale(DateTime min, DateTime max)
        {
            // Both ends are converted to UTC first, so a 10:00 to 10:30 range gives a width of 30
            // minutes, or 18,000,000,000 ticks, whatever the local offset.
            var minTicks = min.ToUniversalTime().Ticks;
            var width = (max.ToUniversalTime() - min.ToUniversalTime()).Ticks;
            // Only X is replaced; each plotter keeps its vertical range.
            foreach (var plotter in axes.Select(a => a.Plotter))
            {
                var rect = plotter.Visible;
                rect.XMin = minTicks;
                rect.Width = width;
                plotter.Visible = rect;
            }
        }

        /// <summary>
        /// Changes the vertical scale of the axis with the preferences unit and user's preference's display range.
        /// </summary>
        /// <param name="baseUnitType">Type of the base unit to change scale on.</param>
        /// <param name="newUnit">The new unit.</param>
        public void ChangeVerticalScale(UnitType baseUnitType, Unit newUnit, double min, double max)
        {
            //Change the units for all graphs associated to this Unit type
            foreach (var provider in Providers.Where(g => g.View.ViewBaseUnit.Type == baseUnitType))
                provider.View.Unit = newUnit;

            //If the normaliser contains a mult and offset for this unit type, set the visible range
            if (Normaliser.ContainsUnit(newUnit))
            {
                // The presence check uses the unit, but the lookup uses the unit's base.
                var multOffset = Normaliser[newUnit.Base];
                // The user's min and max in newUnit become normalised Y values; the height is top
                // minus bottom.
                double bottom = multOffset.Normalise(min);
                double top = multOffset.Normalise(max);
                // Axes without providers are skipped; if nothing matches, the units still change
                // but no range is set.
                var axis = axes.FirstOrDefault(a => a.Providers.Count > 0 && a.BaseUnit.Type == baseUnitType && a.DisplayUnit.Equals(newUnit));
                if (axis != null)
                {
                    //Set the visible range to the normalised Min and height = 
                    DataRect rect = axis.Plotter.Visible;
                    rect.YMin = bottom;
                    rect.Height = top - bottom;
                    axis.Plotter.Visible = rect;
                }
            }
        }

        /// <summary>
        /// Same as the unit-type overload, but targets one axis directly and changes only that
        /// axis's providers, iterating over a snapshot of them.
        /// </summary>
        public void ChangeVerticalScale(AxisInfo axis, Unit newUnit, double min, double max)
        {
            //Change the units for all graphs associated to this Unit type
            foreach (var provider in axis.Providers.ToArray())
                provider.View.Unit = newUnit;
            //If the normaliser contains a mult and offset for this unit type, set the visible range
            if (Normaliser.ContainsUnit(newUnit))
            {
                var multOffset = Normaliser[newUnit.Base];
                double bottom = multOffset.Normalise(min);
                double top = multOffset.Normalise(max);
                //Set the visible range to the normalised Min and height = 
                DataRect rect = axis.Plotter.Visible;
                rect.YMin = bottom;
                rect.Height = top - bottom;
                axis.Plotter.Visible = rect;
            }
        }

        public void AutoscaleAxisOfType(UnitType baseUnitType)
        {
            // Scaling happens only when a preference exists for the type and ApplyScale is set.
            if (Preferences.Units.FirstOrDefault(u => u.Type == baseUnitType) is UnitItem prefItem && prefItem.ApplyScale)
            {
                // PrefIndex must be a valid index into Subitems before GetUnit is asked for the
                // unit.
                if (prefItem.PrefIndex.IsValidArrayIndex(prefItem.Subitems.Count))
                {
                    var unit = prefItem.GetUnit();
                    if(unit != null)
                        ChangeVerticalScale(baseUnitType, unit, prefItem.Min, prefItem.Max);
                }
            }
        }

        public void LockVerticalAxis()
        {
            // Only the axis plotters are locked, not the main chart, and a restriction is added
            // only if none is present, so repeated calls don't stack.
            foreach (var p in axes.Select(a => a.Plotter))
            {
                if (!p.Viewport.Constraints.Where(a => (a is LockVerticalRestriction)).Any())
                    p.Viewport.Constraints.Add(new LockVerticalRestriction());
            }

            IsVerticalLocked = true;
        }

        public void UnlockVerticalAxis()
        {
            foreach (var p in axes.Select(a => a.Plotter))
            {
                // Matches are copied to an array first so the constraint collection can be changed
                // during the loop.
                foreach (var i in p.Viewport.Constraints.Where(a => (a is LockVerticalRestriction)).ToArray())
                    p.Viewport.Constraints.Remove(i);
            }

            IsVerticalLocked = false;
        }

        /// <summary>
        /// Forces the individual axes inside the chart to refresh their grids (needs to be done when the Left and Right axes are permanently changed)
        /// </summary>
        public void ForceRefreshAxisGrid()
        {
            foreach (var p in axes.Select(a => a.Plotter))
                p.AxisGrid.UpdateLayout();
        }

        /// <summary>
        ///     Enables the horizontal autoscrolling.
        /// </summary>
        public void EnableHorizontalAutoscrolling()
        {
            // Unlike the vertical lock, the main chart is included alongside every axis plotter.
            foreach (var p in axes.Select(a => a.Plotter).Concat(new ChartPlotter[] { Chart }))
            {
                if (!p.Viewport.Constraints.Where(a => (a is ScrollHorizontalRestriction)).Any())
                    p.Viewport.Constraints.Add(new ScrollHorizontalRestriction());
            }

            IsHorizontalAutoscrolling = true;
        }

        /// <summary>
        ///     Disables the horizontal autoscrolling.
        /// </summary>
        public void DisableHorizontalAutoscrolling()
        {
            foreach (var p in axes.Select(a => a.Plotter).Concat(new ChartPlotter[] { Chart }))
            {
                // Every ScrollHorizontalRestriction is removed, including duplicates added
                // elsewhere.
                foreach (var i in p.Viewport.Constraints.Where(a => (a is ScrollHorizontalRestriction)).ToArray())
                    p.Viewport.Constraints.Remove(i);
            }

            IsHorizontalAutoscrolling = false;
        }

        #region RefreshLocalization
        public override void RefreshLocalization()
        {
            // Base text is refreshed first, then time labels, then axis titles, then graph lines.
            base.RefreshLocalization();

            ForceUpdateTimeLabels();

            foreach (var axis in axes)
            {
                var tb = axis.Title.Content as System.Windows.Controls.TextBlock;
                if (tb == null)
                    continue;
                // Titles whose content is not a TextBlock, or whose Text has no binding, are left
                // as they are.
                var binding = tb.GetBindingExpression(System.Windows.Controls.TextBlock.TextProperty);
                if (binding == null)
                    continue;
                // Re-reads the bound source so the title picks up the new language.
                binding.UpdateTarget();
            }

            // Value lines and time lines are handled together as GraphLine.
            foreach (var line in _valueLines.Concat<GraphLine>(_timeLines))
            {
                line.Refresh();
            }
        }
        #endregion // RefreshLocalization
        #endregion // Public Methods

        #region Private Methods
        #region SetAxisBackground
        private void SetAxisBackground(Color color)
        {
            // A left-to-right gradient that stays transparent up to 70% of the width and reaches
            // the given colour at the right edge.
            var gradBrush = new LinearGradientBrush();
            gradBrush.StartPoint = new Point(0, 0);
            gradBrush.EndPoint = new Point(1, 0);
            gradBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
            gradBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.7));
            gradBrush.GradientStops.Add(new GradientStop(color, 1));
            // The left panel gets a clone because the same brush is then turned vertical for the
            // bottom panel; without the clone both panels would show the vertical gradient.
            _chart.LeftPanel.Background = gradBrush.Clone();
            // From bottom (y=1) to top (y=0), so the colour sits at the panel's top edge, next to
            // the plot.
            gradBrush.StartPoint = new Point(0, 1);
            gradBrush.EndPoint = new Point(0, 0);
            _chart.BottomPanel.Background = gradBrush;
            gradBrush.Freeze();
        }
        #endregion // SetAxisBackground

        #region SetVerticalAxis
        private void SetVerticalAxis()
        {
            // Nothing to style until both the chart and a selected graph exist.
            if (_chart == null || SelectedGraph == null)
                return;

            // Finds the axis whose base and display units match the selected graph's view.
            AxisInfo selectedAxis = axes.FirstOrDefault(a => MatchesUnits(a, SelectedGraph.View.ViewBaseUnit, SelectedGraph.View.Unit));
            if (selectedAxis == null)
                return;

            var axis = selectedAxis.Axis;

            // Ticks are only updated for a loaded chart and a visible graph, but the colours below
            // are applied in every case.
            if (_chart.IsLoaded)
            {
                if (SelectedGraph.Visible)
                    UpdateVerticalTicksVisible(selectedAxis);
            }

            // The axis and its title take the graph's line brush so they show which axis belongs
            // to the selected graph.
            axis.Foreground = SelectedGraph.LineBrush;
            selectedAxis.Title.Foreground = axis.Foreground;
        }
        #endregion // SetVerticalAxis
        #endregion // Private Methods
    }
}
