/*
 * Manages the vertical value axes of a multi-trace chart, where each AxisInfo in axes ties one
 * base unit type to its own DependentPlotter, NumericAxis, VerticalAxisTitle and AxisNavigation
 * and to the graph providers drawn against it. AddVerticalAxis either attaches a provider to an
 * existing axis of the same unit type or builds a new plotter, alternating sides through
 * lastPlacement or taking saved positions from tempPlaces. RemoveVerticalAxis hides or tears down
 * an axis and passes the grid ticks to the first visible plotter. Tick steps come from the
 * Normaliser entry for the axis unit, and labels come from a provider's Denormalise. Right-clicks
 * on an axis, title or navigation open a unit context menu, and the time axis and cursor text are
 * formatted from OLE Automation dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Properties;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;
using ObdaLio;
using System.Windows.Input;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph: MTReport
    {
        private void UpdateVerticalTicksVisible(AxisInfo axis)
        {
            // Turns grid ticks off on every axis plotter, then back on for the given axis only, so
            // that one plotter alone draws them.
            foreach (var plot in axes.Select(a => a.Plotter))
            {
                plot.AxisGrid.DrawVerticalTicks = false;
            }
            axis.Plotter.AxisGrid.DrawVerticalTicks = true;
        }

        private void AutoscaleAllAxes()
        {
            UnitType lastType = default(UnitType);
            var pref = Preferences.Units;
            // Calls AutoscaleAxisOfType once per axis in list order, passing that axis's base unit
            // type.
            foreach(var ax in axes)
            {
                UnitType currType = ax.BaseUnit.Type;
                lastType = currType;  
                AutoscaleAxisOfType(lastType);
            }
        }

        internal void UpdateTicks(DataGraphProvider provider)
        {
            // The axis is matched by the provider's preferred placement, not by its unit, and
            // nothing happens if no axis sits there.
            AxisInfo currentAxis = axes.FirstOrDefault(a => a.Axis.Placement == provider.PreferredAxisPlacement);
            if (currentAxis == null) return;

            if (Normaliser.ContainsUnit(currentAxis.DisplayUnit))
            {
                // Copies the normaliser's resolution, gain and offset for the unit's base into the
                // ticks provider, so ticks are spaced and scaled the way the data is normalised.
                currentAxis.TicksProvider.MinStep = Normaliser[currentAxis.DisplayUnit.Base].Resolution;
                currentAxis.TicksProvider.Gain = Normaliser[currentAxis.DisplayUnit.Base].Gain;
                currentAxis.TicksProvider.Offset = Normaliser[currentAxis.DisplayUnit.Base].Offset;
            }
        }

        private void AddVerticalAxis(DataGraphProvider graph)
        {            
            // Alternates sides: after a Right axis the next one goes Left, and after Left or the
            // initial value it goes Right.
            AxisPlacement newPlacement = lastPlacement == AxisPlacement.Right ? AxisPlacement.Left : AxisPlacement.Right;
            var axisProv = axes.FirstOrDefault(a => a.BaseUnit.Type == graph.View.ViewBaseUnit.Type);
            // Detaches the graph from whichever axis currently lists it, so a provider whose unit
            // type changed does not stay on its old axis.
            var ax1 = axes.FirstOrDefault(x => x.Providers.Contains(graph));
            if (ax1 != null)
                    ax1.Providers.Remove(graph);

            // Reuse path: an axis for this base unit type already exists, so no new plotter is
            // made.
            if (axisProv != null)
            {
                // Re-shows an axis that RemoveVerticalAxis only hid, moving it to the alternating
                // side and advancing lastPlacement.
                if (graph.Visible && axisProv.Plotter.Visibility != Visibility.Visible)
                {
                    axisProv.Axis.Placement = newPlacement;
                    axisProv.Title.Placement = newPlacement;
                    axisProv.Navigation.Placement = newPlacement;
                    axisProv.Plotter.Visibility = axisProv.Axis.Visibility = axisProv.Title.Visibility = axisProv.Plotter.MainVerticalAxisVisibility = Visibility.Visible;
                    lastPlacement = newPlacement;
                }
                if (!axisProv.Providers.Contains(graph))
                {
                    graph.Plotter = axisProv.Plotter;
                    
                    var datasetUnit = axisProv.DisplayUnit;
                    var viewstate = graph.View as DatasetViewState;
                    // For dataset view states with a rate unit, the view gets a clone rather than
                    // the axis's own unit object; in every other case it shares the axis's display
                    // unit.
                    if (datasetUnit is RateUnit && viewstate != null)
                    {
                        graph.View.Unit = (datasetUnit as RateUnit).Clone();
                    }
                    else
                    {
                        graph.View.Unit = axisProv.DisplayUnit;
                    }
                    // Gain and offset are refreshed after the unit is assigned, so normalisation
                    // matches the axis unit before the ticks are updated.
                    graph.UpdateGainOffset();
                    UpdateTicks(graph);
                    axisProv.Providers.Add(graph);
                }
                // Forces layout and axis refresh, then returns so the new-axis path below is
                // skipped.
                axisProv.Plotter.UpdateLayout();
                axisProv.Axis.ForceUpdate();
                return;
            }

            // Before a new axis is created, refreshes ticks for every provider of the same unit
            // type; UpdateTicks finds their axes by placement.
            foreach (DataGraphProvider item in Providers.Where(a => a.View.ViewBaseUnit.Type == graph.View.ViewBaseUnit.Type))
            {
                UpdateTicks(item);
            }

            var newAxis = new NumericAxis {Background = Brushes.Transparent};
            var nat = new MTNumericTicksProvider();
            var newTitle = new VerticalAxisTitle { Background = Brushes.Transparent };
            var newNav = new AxisNavigation();

            // Labels go through GetAxisValueMappingString, which denormalises each tick with the
            // first provider attached to this axis.
            newAxis.LabelProvider.SetCustomFormatter(tick => GetAxisValueMappingString(newAxis, tick.Tick));
            newAxis.Foreground = graph.LineBrush;
            newAxis.AxisControl.TicksProvider = nat;
            graph.UpdateGainOffset();
            if (graph.View != null && Normaliser.ContainsUnit(graph.View.Unit))
            {
                nat.MinStep = Normaliser[graph.View.Unit.Base].Resolution;
                nat.Gain = Normaliser[graph.View.Unit.Base].Gain;
                nat.Offset = Normaliser[graph.View.Unit.Base].Offset;
            }

            newTitle.Foreground = newAxis.Foreground;

            DependentPlotter newPlotter;
            // tempPlaces holds saved (side, index) pairs; a visible graph takes the first pair and
            // is positioned by that index among the axes already placed on that side (leftNums or
            // rightNums).
            if (tempPlaces != null && tempPlaces.Count > 0 && graph.Visible)
            {
                lastPlacement = tempPlaces[0].Item1;
                newPlotter = AddAxisToPlotter(newAxis, newTitle, newNav, lastPlacement);
                int desiredIndex = tempPlaces[0].Item2;
                tempPlaces.RemoveAt(0);
                if (lastPlacement == AxisPlacement.Left)
                {
                    PositionAxis(newAxis, newTitle, newPlotter.LeftPanel, desiredIndex, leftNums);
                }
                else
                {
                    // The element order is swapped from the left case; since PositionAxis puts its
                    // second element before its first, the title comes before the axis in the left
                    // panel and after it in the right panel.
                    PositionAxis(newTitle, newAxis, newPlotter.RightPanel, desiredIndex, rightNums);
                }
            }
            else {
                newPlotter = AddAxisToPlotter(newAxis, newTitle, newNav, newPlacement);
                // lastPlacement only advances for visible graphs, so a hidden provider does not
                // use up a side.
                if (graph.Visible)
                    lastPlacement = newPlacement;
            }
            newPlotter.Viewport.Constraints.Add(new MaxSizeRestrictionMT());
            newPlotter.Viewport.Constraints.Add(new MinimalSizeXRestriction());

            var ds = graph.View as ViewStateMathChannel;
            // Shown only when the graph is visible and, for a math channel, when it has at least
            // one dataset; otherwise collapsed.
            newPlotter.Visibility = newAxis.Visibility = newTitle.Visibility = newPlotter.MainVerticalAxisVisibility = graph.Visible && ((ds == null) || (ds.Datasets.Count > 0)) ? Visibility.Visible : Visibility.Collapsed;
            
            graph.Plotter = newPlotter;
            // New plotters never draw grid ticks themselves; RemoveVerticalAxis and
            // UpdateVerticalTicksVisible choose which plotter does.
            newPlotter.AxisGrid.DrawVerticalTicks = false;
            var newInfo = new AxisInfo(graph.View.ViewBaseUnit,graph.View.Unit,newPlotter,newAxis,newTitle,newNav);
            newInfo.Providers.Add(graph);
            graph.View.IsSelected = true;
            graph.View.IsSelected = false;
            // The title text is bound to the AxisInfo's Title property through a culture-aware
            // binding.
            var blockText = new TextBlock {DataContext = newInfo, TextAlignment = TextAlignment.Center};
            blockText.SetBinding(TextBlock.TextProperty, new CultureAwareBinding("Title"));
            newTitle.Content = blockText;
            newTitle.Refresh();
            // Keeps axes in step with the order of Providers: a position past the end appends, a
            // position inside inserts, and a graph missing from Providers (index -1) gets no entry
            // in axes.
            var index = Providers.IndexOf(graph);
            if (index >= axes.Count)
                axes.Add(newInfo);
            else if(index >= 0)
                axes.Insert(index,newInfo);

            newAxis.IsDefaultAxis = true;
            var cab = new CultureAwareBinding("PlotterContextMenu") { Source = this };
            newAxis.SetBinding(DefaultContextMenu.PlotterContextMenuProperty, cab);
            newTitle.SetBinding(DefaultContextMenu.PlotterContextMenuProperty, cab);
            newAxis.PreviewMouseRightButtonUp += axis_PreviewMouseRightButtonUp;
            newTitle.PreviewMouseRightButtonUp += newTitle_PreviewMouseRightButtonUp;
            // A fitted chart fits the new plotter too; otherwise it copies the visible area of the
            // first dependent plotter other than itself, so the new axis starts with the same
            // view.
            if (_chart.Viewport.IsFittedToView)
            {
                newPlotter.FitToView();
            }
            else
            {
                var pltVis = newPlotter.Visible;
                var firstPlotter = _chart.Children.OfType<DependentPlotter>().FirstOrDefault();

                if (firstPlotter != null && firstPlotter != newPlotter)
                {
                    newPlotter.Visible = firstPlotter.Visible;
                }
            }
        }

        private DependentPlotter AddAxisToPlotter(NumericAxis axis, VerticalAxisTitle title, AxisNavigation nav, AxisPlacement placement)
        {
            // XRange conjunction keeps the new plotter's horizontal range tied to the main chart
            // while its vertical range stays independent.
            var newPlotter = new DependentPlotter { ConjunctionMode = ViewportConjunctionMode.XRange };
            _chart.Children.Add(newPlotter);
            axis.Placement = placement;
            title.Placement = placement;
            nav.Placement = placement;
            newPlotter.Children.AddMany(axis, title, nav, newPlotter.AxisGrid);
            // For the left side, placement is switched to Right and back after the elements are
            // inside the plotter, which makes it a real change that moves them into the left
            // panel; setting Left again alone would not change anything.
            if (placement == AxisPlacement.Left)
            {
                axis.Placement = AxisPlacement.Right;
                axis.Placement = AxisPlacement.Left;
                title.Placement = AxisPlacement.Right;
                title.Placement = AxisPlacement.Left;
                nav.Placement = AxisPlacement.Right;
                nav.Placement = AxisPlacement.Left;
            }
            return newPlotter;
        }

        /// <summary>
        /// Inserts the element pair into the panel at a spot chosen by comparing the desired index
        /// with previousIndices, the sorted desired indices of pairs already placed on this side.
        /// </summary>
        private void PositionAxis(UIElement firstElement, UIElement secondElement, Panel panel, int index, List<int> previousIndices)
        {
            var count = panel.Children.Count;
            int tempIndex = -1;
            bool placed = false;
            panel.Children.Remove(firstElement);
            panel.Children.Remove(secondElement);
            foreach (int num in previousIndices)
            {
                // Stops at the first recorded index larger than the new one. Example:
                // previousIndices [1,3] and index 2 sets tempIndex to 1, then inserts at 1+2=3,
                // leaving second at 3 and first at 4.
                if (index < num)
                {
                    if (tempIndex < 0)
                    {
                        panel.Children.Insert(0, firstElement);
                        panel.Children.Insert(0, secondElement);
                    }
                    else
                    {
                        panel.Children.Insert(tempIndex + 2, firstElement);
                        panel.Children.Insert(tempIndex + 2, secondElement);
                    }
                    placed = true;
                    break;
                }
                else
                    tempIndex = num;
            }
            // With an empty list the pair goes to the front; when every recorded index is smaller,
            // first is appended and second is inserted just before it, giving the same pair order
            // as the other branches.
            if (!placed)
            {
                if (tempIndex < 0)
                {
                    panel.Children.Insert(0, firstElement);
                    panel.Children.Insert(0, secondElement);
                }
                else { 
                    panel.Children.Insert(panel.Children.Count, firstElement);
                    panel.Children.Insert(panel.Children.Count - 1, secondElement);
                }
            }
            // Records the new index and re-sorts, so later calls compare against every pair placed
            // on this side.
            previousIndices.Add(index);
            previousIndices.Sort();
        }

        void newTitle_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Looks up the axis entry by its title element; marking the event handled stops the
            // default right-click handling.
            AxisInfo info = axes.FirstOrDefault(a => a.Title == sender);
            if (info == null) return;
            SetContextMenu(info);
            e.Handled = true;
        }

        #region Axis Handling

        void axis_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            AxisInfo info = axes.FirstOrDefault(a => a.Axis == sender);
            if (info == null) return;
            SetContextMenu(info);
            e.Handled = true;
        }

        void nav_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests the left panel first and the right panel only if that finds nothing, then
            // walks up the parents until it reaches a title or a numeric axis.
            HitTestResult hit = VisualTreeHelper.HitTest(_chart.LeftPanel, e.GetPosition(_chart.LeftPanel))
                ?? VisualTreeHelper.HitTest(_chart.RightPanel, e.GetPosition(_chart.RightPanel));
            DependencyObject found = hit == null ? null : hit.VisualHit;
            AxisInfo info = null;
            while (found != null)
            {
                if (found is VerticalAxisTitle)
                {
                    info = axes.FirstOrDefault(a => a.Title == found);
                    break;
                }
                if (found is NumericAxis)
                {
                    info = axes.FirstOrDefault(a => a.Axis == found);
                    break;
                }
                found = Helpers.GetParentObject(found);
            }
            if (info == null) return;
            SetContextMenu(info);
            e.Handled = true;
        }

        private void SetContextMenu(AxisInfo info)
        {
            // No menu while the report is locked, read-only, or the trial has expired.
            if (IsLocked || IsReadOnly || LORRIRIA.Security.Secure.IsTrialExpired) return;
            // Deselects every child, then selects only this axis's providers, so the unit commands
            // in the menu act on the graphs of this axis.
            foreach (var child in Children.ToArray())
            {
                child.IsSelected = false;
            }
            foreach (var provider in info.Providers.ToArray())
            {
                provider.View.IsSelected = true;
            }
            info.Axis.ContextMenu = new ContextMenu {ItemsSource = Children.UnitView.PotentialUnitCommands};
            info.Axis.ContextMenu.ItemContainerStyle = (Style)(Application.Current.Resources["MetroMenuItemStyle"]);
            // The menu is built fresh and opened at once on each right-click.
            info.Axis.ContextMenu.IsOpen = true;
        }

        private void RemoveVerticalAxis(DataGraphProvider graph, bool isHiding)
        {
            var mathChannel = graph.View as ViewStateMathChannel;
            // The axis at the graph's placement is removed only when no provider still prefers
            // that placement.
            if(!Providers.Any(a => a.PreferredAxisPlacement == graph.PreferredAxisPlacement))
            {
                AxisInfo currentAxis = axes.FirstOrDefault(a => a.Axis.Placement == graph.PreferredAxisPlacement);
                RemoveVerticalAxis(currentAxis,isHiding);
            } 

            
        }

        private void RemoveVerticalAxis(AxisInfo info, bool isHiding)
        {
            if (info != null)
            {
                // Points lastPlacement at the opposite side, so the next AddVerticalAxis reuses
                // the freed side. Example: removing a Right axis sets Left, and the next axis then
                // computes Right.
                lastPlacement = info.Axis.Placement == AxisPlacement.Right ? AxisPlacement.Left : AxisPlacement.Right;
                if (isHiding)
                {
                    // Hiding keeps the plotter and its AxisInfo in axes, so AddVerticalAxis can
                    // show it again; the else branch removes it from the chart and from axes.
                    info.Plotter.AxisGrid.DrawVerticalTicks = false;
                    info.Plotter.Visibility = Visibility.Hidden;
                    info.Plotter.MainVerticalAxisVisibility = info.Axis.Visibility = info.Title.Visibility = Visibility.Collapsed;
                }
                else
                {
                    info.Plotter.Children.Clear();
                    _chart.Children.Remove(info.Plotter);
                    axes.Remove(info);
                }
            }

            // Hands grid ticks to the first visible axis; toggling IsDefaultAxis off and on
            // applies the default flag again.
            var first = axes.FirstOrDefault(a => a.Plotter.Visibility == Visibility.Visible);
            if (first != null)
            {
                first.Plotter.AxisGrid.UpdateLayout();
                first.Plotter.AxisGrid.DrawVerticalTicks = true;
                first.Axis.IsDefaultAxis = false;
                first.Axis.IsDefaultAxis = true;
            }
        }

        /// <summary>
        /// This is the formatting of the vertical axis which maps a value to 
        /// a string
        /// </summary>
        private string GetAxisValueMappingString(NumericAxis axis, double value)
        {
            // Formats with the axis's first provider, falling back to the selected graph when the
            // axis has none; one decimal place, so a denormalised 12.345 shows as "12.3".
            var info = axes.FirstOrDefault(a => a.Axis == axis);
            var graph = info == null ? null : info.Providers.FirstOrDefault();
            if (graph == null) return GetAxisValueMappingString(value);
            return string.Format("{0:0.0}", graph.Denormalise(value));
        }

        private string GetAxisValueMappingString(double value)
        {
            // Returns an empty label while no graph is selected.
            if (null == SelectedGraph) return string.Empty;
            return string.Format("{0:0.0}", SelectedGraph.Denormalise(value));
        }

        private string GetCursorValueMappingString(double value)
        {
            if (null == SelectedGraph) return string.Empty;
            // The cursor uses the view's own ValueStringFormat rather than the fixed one-decimal
            // axis format.
            return string.Format(SelectedGraph.View.ValueStringFormat, SelectedGraph.Denormalise(value));
        }

        #endregion // Axis Handling

        private void UpdateTimeBase()
        {
            // Tick values are read as OLE Automation dates and shown with the format from
            // GetLabelFormat, chosen by whether the chart has a small height.
            string timeDateFormat = GetLabelFormat(!_smallHeight);


            ((HorizontalAxis)_chart.MainHorizontalAxis).LabelProvider.CustomFormatter = (a) => { return VelleNix.DateTimeExtensions.MicrosoftOADateToDateTime(a.Tick).ToString(timeDateFormat); };
            _chart.MouseCursor.XTextMapping = (a) => { return VelleNix.DateTimeExtensions.MicrosoftOADateToDateTime(a).ToString(timeDateFormat); };
        }

        internal void ForceUpdateTimeLabels()
        {
            UpdateTimeBase();
            var ax = (HorizontalAxis)_chart.MainHorizontalAxis;
            // Switching the horizontal axis to Top and back to Bottom makes it redraw its labels
            // with the new formatter.
            ax.Placement = AxisPlacement.Top;
            ax.Placement = AxisPlacement.Bottom;
        }

        private void SetCursor()
        {
            // With no selected graph the cursor's Y text and mapping are cleared.
            if (null == SelectedGraph)
            {
                _cursor.CustomYFormat = "";
                _cursor.YTextMapping = null;
                return;
            }

            // The selected view's unit label is appended to the cursor's Y text, and the value
            // itself comes from GetCursorValueMappingString.
            _cursor.CustomYFormat = "Y = {0} " + SelectedGraph.View.Unit.Label;
            _cursor.YTextMapping = new Func<double, string>(GetCursorValueMappingString);
        }
    }
}
