/*
 * Keeps a multi-axis chart in step with the report's view states. Adding a view creates or reuses
 * a DataGraphProvider, and removing one detaches it. Each provider with a unit is placed on a
 * vertical axis found by base and display unit, and the remaining providers get their ticks
 * updated and are redrawn whenever axes change. Provider property changes (View, Visible,
 * Modified) and view selection changes keep SelectedGraph, the cursor graph and the shown axis
 * consistent. Chart resizes switch the time-axis label format, and command handlers gate mouse
 * modes, zoom, annotations and scaling on lock, read-only and trial state.
 */
namespace LORRIRIA.Reports.Graph
{
    #region Using Directives
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using VelleNix;
    using VelleNix.Units;
    using Microsoft.Research.DynamicDataDisplay;
    using Microsoft.Research.DynamicDataDisplay.Charts;
    using Microsoft.Research.DynamicDataDisplay.Navigation;
    using LORRIRIA.Properties;
    using LORRIRIA.Reports.DSViewStates;
    using LORRIRIA.Reports.Grid.Models;
    using LORRIRIA.Security;
    using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
    using System.Windows.Controls;
    #endregion Using Directives

    public partial class MTGraph : MTReport
    {
        #region Axes Functions

        /// <summary>
        /// An axis matches only if its base unit is the same reference as baseUnit. The display
        /// unit must then equal displayUnit, or the axis's display and base units must both share
        /// displayUnit's Type, so an axis can take a different display unit of the same kind.
        /// </summary>
        private bool MatchesUnits(AxisInfo info, Unit baseUnit, Unit displayUnit)
        {
            if (info.BaseUnit == baseUnit)
            {
                if (info.DisplayUnit.Equals(displayUnit))
                {
                    return true;
                }

                if (info.DisplayUnit.Type == displayUnit.Type && info.BaseUnit.Type == displayUnit.Type)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Switches time-axis labels between a single-line and a multi-line format with hysteresis.
        /// The chart goes "small" when its height drops below four times the axis height, and it
        /// leaves that mode only once it grows past the threshold recorded on entry. Example: axis
        /// 30 high gives a threshold of 120. At a chart height of 100 it goes small, at 110 it
        /// stays small, and at 130 it switches back to newline labels.
        /// </summary>
        private void RecalculateLabels()
        {
            HorizontalAxis horizontalAxis = (HorizontalAxis)this._chart.MainHorizontalAxis;
            string lastBaseAxis = string.Empty;
            // Each formatter lambda captures its own lastBaseAxis local, so the format string is
            // fixed when the formatter is assigned.
            if (this._chart.ActualHeight < horizontalAxis.ActualHeight * 4)
            {
                if (!this._smallHeight)
                {
                    this._smallHeight = true;
                    // The threshold is recorded only on entry, so later axis height changes do not
                    // move it until the next switch into small mode.
                    this._hysteresisHeight = horizontalAxis.ActualHeight * 4;
                    lastBaseAxis = this.GetLabelFormat(false);
                    // Tick values are OLE Automation dates, converted back to DateTime before
                    // formatting.
                    horizontalAxis.LabelProvider.CustomFormatter = (LabelTickInfo<double> t) => VelleNix.DateTimeExtensions.MicrosoftOADateToDateTime(t.Tick).ToString(lastBaseAxis);
                    // Returning here skips the exit check below, which could not pass on the same
                    // call anyway.
                    return;
                }
            }
            if (this._chart.ActualHeight > this._hysteresisHeight && this._smallHeight)
            {
                this._smallHeight = false;
                lastBaseAxis = this.GetLabelFormat(true);
                horizontalAxis.LabelProvider.CustomFormatter = (LabelTickInfo<double> t) => VelleNix.DateTimeExtensions.MicrosoftOADateToDateTime(t.Tick).ToString(lastBaseAxis);
            }
        }

        /// <summary>
        /// Builds the label format from a base pattern, optionally extended when the time zone
        /// setting is on. Slot 0 holds the time base derived from every dataset's reading-rate
        /// seconds, slot 1 the short date format, and slot 2 the separator. The separator is a
        /// newline when useNewlines is true and a fixed string otherwise.
        /// </summary>
        private string GetLabelFormat(bool useNewlines)
        {
            string timeDateString = string.Empty;

            string timeFormat = global::ch.A(274412776);
            if (Settings.Default.ShowTimeZone)
            {
                timeFormat += global::ch.A(274412792);
            }

            var basexAxis = this.Children.Datasets.Select<Dataset, double>(d => d.ReadingRate.Seconds);
            string timeBase = GetTimeBaseString(basexAxis);
            return string.Format(timeFormat, timeBase, Helpers.GetShortDateFormat(), (useNewlines ? Environment.NewLine : global::ch.A(274388148)));
        }

        /// <summary>
        /// Returns the plotter of the first axis accepted by MatchesUnits, or null when no axis
        /// fits.
        /// </summary>
        internal Plotter2D GetPlotterFromBaseUnit(Unit baseUnit, Unit displayUnit)
        {
            AxisInfo info = this.axes.FirstOrDefault<AxisInfo>(i => MatchesUnits(i, baseUnit, displayUnit));
            if (info != null)
                return info.Plotter;

            return null;
        }

        #endregion Axes Functions

        #region Triggered Events

        /// <summary>
        /// Resizing is the only trigger shown for the label switch, so the format follows the chart
        /// height.
        /// </summary>
        private void chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RecalculateLabels();
        }

        #endregion Triggered Events

        #region Overriden MTReport events

        /// <summary>
        /// Before handling the added views, the time-range overlay is rebuilt if it is bound to an
        /// outdated DateRangeVM. This happens even when addedViews is null. Each added view then
        /// gets a provider, and the time base is recomputed once at the end.
        /// </summary>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            base.ViewStateAdded(addedViews);

            #region Time Range

            var range = ((Plotter)_chart).Children.OfType<Microsoft.Research.DynamicDataDisplay.Charts.VerticalRange>().FirstOrDefault();
            // Replacing the range, rather than rebinding it, gives a fresh overlay bound to the
            // current date range view model.
            if (range != null && Children.DateRangeVM != range.DataContext)
            {
                ((Plotter)_chart).Children.Remove(range);
                ((Plotter)_chart).Children.Add(new Microsoft.Research.DynamicDataDisplay.Charts.VerticalRange(Children.DateRangeVM) { });
            }

            if (addedViews == null)
            {
                return;
            }

            #endregion Time Range

            foreach (var view in addedViews)
            {
                // Providers built during deserialization wait in _tempDeserializationProviders
                // until their view arrives. They are then bound to this graph, added, and dropped
                // from the pending list so they are not reused.
                if (this._tempDeserializationProviders.Select<DataGraphProvider, ViewStateBase>((DataGraphProvider a) => a.View).Contains(view))
                {
                    DataGraphProvider p = this._tempDeserializationProviders.First<DataGraphProvider>((DataGraphProvider e) => e.View == view);
                    p.ParentGraph = this;
                    this.AddProvider(p);
                    this._tempDeserializationProviders.Remove(p);
                }
                else
                {
                    DataGraphProvider dataGraphProvider;
                    if (view is DatasetViewState)
                    {
                        // Dataset views take the colour configured for their base unit's type in
                        // Preferences.Units, falling back to black when none is set. Other view
                        // types are always black.
                        UnitItem unitItem = Preferences.Units.FirstOrDefault((UnitItem e) => e.Type == view.ViewBaseUnit.Type);
                        Color color;
                        if (unitItem == null)
                        {
                            color = System.Windows.Media.Colors.Black;
                        }
                        else
                        {
                            color = unitItem.Color.Color;
                        }
                        dataGraphProvider = new DataGraphProvider(this, view)
                        {
                            LineColor = color
                        };
                    }
                    else
                    {
                        dataGraphProvider = new DataGraphProvider(this, view);
                        dataGraphProvider.LineColor = Colors.Black;
                    }
                    this.AddProvider(dataGraphProvider);
                }
            }
            this.UpdateTimeBase();
        }

        /// <summary>
        /// Subscribes to the provider's events, then registers it once. A vertical axis is created
        /// only for providers whose unit is not None. Adding an axis can change the layout for
        /// everyone, so every other provider then gets its ticks updated and is refreshed.
        /// </summary>
        private void AddProvider(DataGraphProvider p)
        {
            p.GraphSelectionChanged += source_GraphSelectionChanged;
            p.PropertyChanged += provider_PropertyChanged;

            if (!this.Providers.Contains(p))
            {
                this.Providers.Add(p);
                if (p.View.Unit != None.Instance)
                {
                    AddVerticalAxis(p);
                    foreach (DataGraphProvider existingProvider in this.Providers.Where(a => a != p))
                    {
                        UpdateTicks(existingProvider);
                        existingProvider.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Tears a provider down in reverse. Selection is cleared first so nothing refers to a
        /// detached provider. Events are unsubscribed, the provider is detached and removed from
        /// Providers and from its axis's provider list, and then its vertical axis is removed.
        /// </summary>
        private void RemoveProvider(DataGraphProvider p)
        {
            if (p == this.SelectedGraph)
            {
                this.SelectedGraph = null;
            }

            p.GraphSelectionChanged -= source_GraphSelectionChanged;
            p.PropertyChanged -= provider_PropertyChanged;

            p.Detach();

            this.Providers.Remove(p);

            AxisInfo info = this.Axes.FirstOrDefault<AxisInfo>(i => i.Providers.Contains(p));

            if (info != null)
            {
                info.Providers.Remove(p);
            }

            RemoveVerticalAxis(p, false);

            // Cooling flags belong to the dataset view and are cleared when its graph goes away.
            if (p.View is DatasetViewState ds)
            {
                ds.CoolingFlags.Clear();
            }

            // During disposal the other providers are not redrawn, because the chart is being torn
            // down.
            if (!IsDisposed)
            {
                foreach (DataGraphProvider existingProvider in this.Providers.Where(a => a != p))
                {
                    UpdateTicks(existingProvider);
                    existingProvider.Refresh();
                }
            }
        }

        /// <summary>
        /// First throws if a removed view has no provider, so every removed view must have been
        /// added through ViewStateAdded. After removal, selection falls back to the first remaining
        /// provider, or null when none are left.
        /// </summary>
        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            foreach (ViewStateBase viewBase in removedViews)
            {
                DataGraphProvider p = this.Providers.First<DataGraphProvider>((DataGraphProvider a) => a.View == viewBase);
                this.RemoveProvider(p);
            }
            if (this.Providers.Count > 0)
            {
                this.SelectedGraph = this.Providers[0];
            }
            else
            {
                this.SelectedGraph = null;
            }
            this.UpdateTimeBase();
            base.ViewStateRemoved(removedViews);
        }

        /// <summary>
        /// Reacts to three provider properties: View (axis reassignment and redraw), Modified
        /// (records the last user) and Visible (shows or hides the axis).
        /// </summary>
        private void provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (propertyName == "View")
            {
                if (this.SelectedGraph == sender)
                {
                    this.UpdateSelectedGraph();
                }
                DataGraphProvider senderProvider = sender as DataGraphProvider;
                // A math channel reuses any axis with the same base unit. If there is none, a
                // channel with datasets gets a new axis. A channel with no datasets looks for an
                // axis keyed on its DataSourceUnits as both base and display unit, and removes
                // that axis only when none of its providers is visible with real data, meaning a
                // visible non-math provider or a math channel that has datasets.
                if (senderProvider.View is LORRIRIA.Reports.DSViewStates.ViewStateMathChannel viewStateMathChannel)
                {
                    AxisInfo axisInfo = this.Axes.FirstOrDefault((AxisInfo a) => a.BaseUnit == viewStateMathChannel.ViewBaseUnit);
                    if (axisInfo != null)
                    {
                        senderProvider.Plotter = axisInfo.Plotter;
                    }
                    else
                    {
                        if (viewStateMathChannel.Datasets.Count > 0)
                        {
                            this.AddVerticalAxis(senderProvider);
                        }
                        else
                        {
                            if (axisInfo == null)
                            {
                                axisInfo = this.Axes.FirstOrDefault((AxisInfo a) => a.BaseUnit == viewStateMathChannel.DataSourceUnits && a.DisplayUnit == viewStateMathChannel.DataSourceUnits);
                            }
                            if (axisInfo != null && !axisInfo.Providers.Any((DataGraphProvider a) => a.Visible && (!(a.View is LORRIRIA.Reports.DSViewStates.ViewStateMathChannel) || (a.View as LORRIRIA.Reports.DSViewStates.ViewStateMathChannel).Datasets.Count > 0)))
                            {
                                this.RemoveVerticalAxis(axisInfo, true);
                            }
                        }
                    }
                }
                // A view change can add, move or remove an axis, so every provider, including the
                // sender, is re-ticked and redrawn.
                foreach (DataGraphProvider current in this.Providers)
                {
                    this.UpdateTicks(current);
                    current.Refresh();
                }
            }
            else if (propertyName == "Modified")
            {
                if ((sender as IReportModifications).Modified)
                {
                    UpdateLastUser();
                }
            }
            else if (propertyName == "Visible")
            {
                DataGraphProvider dataGraphProvider = sender as DataGraphProvider;
                if (dataGraphProvider != null)
                {
                    // When a provider becomes visible it gets its axis back, and if it is the
                    // selected graph its axis ticks are made visible again.
                    if (dataGraphProvider.Visible)
                    {
                        this.AddVerticalAxis(dataGraphProvider);
                        if (this.SelectedGraph == dataGraphProvider)
                        {
                            AxisInfo axisInfo = this.Axes.FirstOrDefault((AxisInfo a) => a.Providers.Contains(dataGraphProvider));
                            if (axisInfo != null)
                            {
                                this.UpdateVerticalTicksVisible(axisInfo);
                            }
                        }
                    }
                    else if (!dataGraphProvider.Visible && !this.Providers.Any((DataGraphProvider a) => a.View is LORRIRIA.Reports.DSViewStates.ViewStateMathChannel && (a.View as LORRIRIA.Reports.DSViewStates.ViewStateMathChannel).Datasets.Count > 0))
                    {
                        // Hiding a provider removes its axis only when no provider is a math
                        // channel with datasets, since such channels may still need the axis.
                        this.RemoveVerticalAxis(dataGraphProvider, true);
                    }
                }
            }
        }

        /// <summary>
        /// On selection, the view's provider becomes the cursor graph and the cursor and axis are
        /// refreshed. On deselection of the current SelectedGraph's view, selection moves to the
        /// first provider whose view is still selected, or to null if none is.
        /// </summary>
        protected override void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "IsSelected")
            {
                if (view.IsSelected)
                {
                    this._cursorGraph = this.Providers.FirstOrDefault((DataGraphProvider a) => a.View == view);
                    this.UpdateSelectedGraph();
                }
                else
                {
                    if (this.SelectedGraph == null)
                    {
                        return;
                    }
                    if (view == this.SelectedGraph.View && !view.IsSelected)
                    {
                        this.SelectedGraph = this.Providers.FirstOrDefault((DataGraphProvider a) => a.View.IsSelected);
                    }
                }
            }
            base.OnViewPropertyChanged(view, args);
        }

        /// <summary>
        /// Mirrors a selection made on the graph into the report. The selected point index and
        /// SelectedGraph are synced first. Then every child view except the cursor graph's view is
        /// deselected, and finally the source's view is selected.
        /// </summary>
        private void source_GraphSelectionChanged(object sender, GraphSelectionChangedEventArgs e)
        {
            DataGraphProvider source = sender as DataGraphProvider;
            if (e.Index != this.SelectedIndex)
            {
                this.SelectedIndex = e.Index;
            }
            if (source != this.SelectedGraph)
            {
                Console.WriteLine(global::ch.A(274412791));
                this.SelectedGraph = source;
            }
            foreach (LORRIRIA.Reports.DSViewStates.ViewStateBase current in from val in this.Children
                                                                       where val != this._cursorGraph.View
                                                                       select val)
            {
                current.IsSelected = false;
            }
            source.View.IsSelected = true;
        }

        /// <summary>
        /// Repositions the cursor and shows the matching vertical axis. The aggregator line
        /// thickness is copied from SelectedGraph only when exactly one view is selected, so
        /// several selected views leave it unchanged.
        /// </summary>
        private void UpdateSelectedGraph()
        {
            SetCursor();
            SetVerticalAxis();

            if (this.Providers.Count((DataGraphProvider a) => a.View.IsSelected) == 1 && this.SelectedGraph != null)
                this.DGVAggregator.LineThickness = this.SelectedGraph.LineThickness;
        }

        #endregion Overriden MTReport events

        #region Overriden VelleNix.Reports

        /// <summary>
        /// Locking the report also stops the time-range overlays from being dragged, and Unlock
        /// below allows dragging again.
        /// </summary>
        protected override void Lock()
        {
            base.Lock();
            this.ToggleTimeslices(false);
        }

        protected override void Unlock()
        {
            base.Unlock();
            this.ToggleTimeslices(true);
        }

        /// <summary>
        /// Does nothing before the chart exists and affects every VerticalRange on the plotter.
        /// </summary>
        private void ToggleTimeslices(bool enabled)
        {
            if (this._chart != null)
            {
                foreach (Microsoft.Research.DynamicDataDisplay.Charts.VerticalRange current in ((Plotter)_chart).Children.OfType<Microsoft.Research.DynamicDataDisplay.Charts.VerticalRange>())
                {
                    current.CanDrag = enabled;
                }
            }
        }

        #endregion Overriden VelleNix.Reports

        /// <summary>
        /// Unhooks the unit view and time-marker handlers before the base disposal, so late events
        /// do not reach a disposed graph.
        /// </summary>
        public override void Dispose()
        {
            if (this.Children?.UnitView != null)
            {
                this.Children.UnitView.PropertyChanged -= UnitView_PropertyChanged;
            }

            // Iterates over an array copy because removing from ValueLines while enumerating it
            // directly would fail.
            foreach (ValueLine line in this.ValueLines.ToArray())
            {
                this.ValueLines.Remove(line);
            }

            this.TimeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;

            if (_aggregator != null)
            {
                _aggregator.Dispose();
            }

            base.Dispose();
        }

        #region ICommand Methods

        /// <summary>
        /// Every mouse-mode and zoom command is disabled while the report is locked or the trial
        /// has expired. The other CanExecute handlers below repeat this gate.
        /// </summary>
        private bool SelectCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        /// <summary>
        /// Switches the chart to plain selection; the zoom commands below set the other modes in
        /// the same way.
        /// </summary>
        private void SelectCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.Default;
        }

        private bool BoxZoomCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        private void BoxZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.BoxZoom;
        }

        private bool HorZoomCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        private void HorZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.HorizontalZoom;
        }

        private bool VertZoomCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        private void VertZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.VerticalZoom;
        }

        private bool ZoomAllCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        private void ZoomAllCommand_Executed(object sender)
        {
            this.ZoomAll();
        }

        /// <summary>
        /// Enabled only for a writable report with exactly one selected item whose selected point
        /// index is valid (at least 0) and has no annotation yet.
        /// </summary>
        private bool AddAnnotationToPointCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            if (this.IsReadOnly)
                return false;

            if (this.Children == null)
                return false;

            if (this.Children.SelectedItems != null && this.Children.SelectedItems.Length == 1 && this.Children.SelectedItem.SelectedIndex > -1 && !this.Children.SelectedItem.Annotations.ContainsKey(this.Children.SelectedItem.SelectedIndex))
                return !LORRIRIA.Security.Secure.IsTrialExpired;

            return false;
        }

        private void AddAnnotationToPointCommand_Executed(object sender)
        {
            var selection = this.Children;
            if (selection.Count < 1)
            {
                return;
            }

            // The check is repeated so that executing twice on the same point does not add a
            // second annotation under the same key.
            if (!selection.SelectedItem.Annotations.ContainsKey(selection.SelectedItem.SelectedIndex))
            {
                selection.SelectedItem.Annotations.Add(selection.SelectedItem.SelectedIndex, new VSAnnotation(selection.SelectedItem.SelectedIndex));
            }
        }

        private bool AddAnnotationToGraphCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            if (this.IsReadOnly)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        /// <summary>
        /// The annotation is placed where the mouse is, converted from central-grid screen
        /// coordinates into viewport data coordinates.
        /// </summary>
        private void AddAnnotationToGraphCommand_Executed(object sender)
        {
            GraphAnnotation annotation = new GraphAnnotation();
            annotation.Position = this.Chart.Transform.ScreenToViewport(Mouse.GetPosition(this.Chart.CentralGrid));
            this.Annotations.Add(annotation);
        }

        private bool SetScaleCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            if (this.IsReadOnly)
                return false;

            if (this.Children == null)
                return false;

            // Needs at least one child view. Scaling is refused only when the vertical axis is
            // locked and horizontal autoscrolling is on at the same time.
            return this.Children.Count > 0 && (!this.IsVerticalLocked || !this.IsHorizontalAutoscrolling) && !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        private void SetScaleCommand_Executed(object sender)
        {
            // Opens the dialog modally, owned by the main window.
            Window window = new GraphScaleDialog(this) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
        }

        private bool ToggleLockVerticalCommand_CanExecute(object sender)
        {
            if (IsLocked)
                return false;

            if (this.IsReadOnly)
                return false;

            return !LORRIRIA.Security.Secure.IsTrialExpired;
        }

        /// <summary>
        /// Flips the vertical lock: a locked axis is unlocked, an unlocked one is locked.
        /// </summary>
        private void ToggleLockVerticalCommand_Executed(object sender)
        {
            if (this.IsVerticalLocked)
                this.UnlockVerticalAxis();
            else
                this.LockVerticalAxis();
        }

        /// <summary>
        /// Autoscroll is offered only when some provider shows a dataset in the current realtime
        /// dataset snapshot. Views that are not dataset views give null through the as-casts.
        /// </summary>
        private bool ToggleHorizontalAutoscrollCommand_CanExecute(object sender)
        {
            IList<RealtimeDataset> realTimeDatasets = RealtimeAlarming.RealtimeDatasets.ToList();
            if (IsLocked)
                return false;

            if (this.IsReadOnly)
                return false;

            if (this.Providers.Any((DataGraphProvider a) => realTimeDatasets.Contains((a.View as DatasetViewState)?.Dataset as RealtimeDataset)))
                return !LORRIRIA.Security.Secure.IsTrialExpired;

            return false;
        }

        /// <summary>
        /// Flips horizontal autoscrolling on or off to match the opposite of its current state.
        /// </summary>
        private void ToggleHorizontalAutoscrollCommand_Executed(object sender)
        {
            if (this.IsHorizontalAutoscrolling)
                this.DisableHorizontalAutoscrolling();
            else
                this.EnableHorizontalAutoscrolling();
        }

        #endregion ICommand Methods
    }
}
