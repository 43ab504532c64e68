/*
 * Event handlers and setup for the graph report. When a data view's unit changes, data providers
 * are regrouped onto vertical axes and the tick scaling follows. Once the chart has loaded, the
 * deferred zoom is applied and the default tick axis is chosen. The value-line and time-marker
 * menus are kept in step with their collections, annotations are wired to the chart, and axis
 * views are restored after deserialization. The handlers share the axes list, Providers, _chart
 * and the two child-command collections that InitializeCommands fills, so InitializeCommands must
 * run before those collections raise change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Units;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using System.Windows;
using System.Collections.ObjectModel;
using ObdaLio.Helpers;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph : MTReport
    {
        #region Private Methods

        private void UnitView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Acts only on a change of "Unit" to a non-null value; any other property change, or a
            // null unit, leaves the axes alone.
            if (e.PropertyName.Equals("Unit") && Children.UnitView.Unit != null)
            {
                bool axesChanged = false;
                // Loops over a copy, so the loop keeps going even if axes changes during it.
                List<AxisInfo> axesClone = new List<AxisInfo>(axes);

                foreach (AxisInfo info in axesClone)
                {
                    Unit item = info.DisplayUnit;

                    // The query is lazy and runs again at each Count, DistinctBy, First and
                    // foreach below. It uses the local item, not info.DisplayUnit, so switching
                    // the axis unit at the assignment below does not change which providers it
                    // returns.
                    IEnumerable<DataGraphProvider> providers = info.Providers.Where(a => a.View.Unit.RelatedTo(item)); // get the new relatives of the unselected item

                    // An axis with no related providers is skipped, and it does not reach the
                    // regrouping of unrelated providers below.
                    int count = providers.Count();
                    if (count == 0)
                        continue;

                    // If all the providers on this axis are represented in the new unit
                    if (count == info.Providers.Count)
                    {
                        // If all those providers share one unit, switch the axis to it
                        if (providers.DistinctBy(a => a.View.Unit).Count() < 2)
                        {
                            // Set here, and again wherever a provider is moved, so the cleanup
                            // pass below runs only when the axes really changed.
                            axesChanged = true; // a change to the axes is occurring
                            DataGraphProvider provider = providers.First();
                            info.DisplayUnit = provider.View.Unit;
                            provider.UpdateGainOffset();

                            // Tick scaling comes from the Normaliser entry for the base unit: its
                            // resolution becomes the minimum tick step, and its gain and offset
                            // are applied to the tick labels.
                            if (Normaliser.ContainsUnit(info.DisplayUnit))
                            {
                                info.TicksProvider.MinStep = Normaliser[info.DisplayUnit.Base].Resolution;
                                info.TicksProvider.Gain = Normaliser[info.DisplayUnit.Base].Gain;
                                info.TicksProvider.Offset = Normaliser[info.DisplayUnit.Base].Offset;
                            }

                            foreach (DataGraphProvider p in providers)
                            {
                                p.UpdateGainOffset();
                                p.Refresh();
                            }
                        }
                    }
                    // Goes over every provider of the graph, not only those on this axis. Each one
                    // whose unit is unrelated to this axis's display unit is handed to
                    // AddVerticalAxis. ToArray takes a snapshot first, because moving a provider
                    // may change the collections being queried.
                    foreach (DataGraphProvider p in Providers.Where(a => !a.View.Unit.RelatedTo(info.DisplayUnit)).ToArray()) // get the providers no longer related
                    {
                        ChartPlotter oldPlotter = p.Plotter;
                        AddVerticalAxis(p); // provider will handle updating its axis
                        axesChanged = true;
                        // Comparing plotters before and after shows whether the provider really
                        // moved. If it did, the new plotter takes over the old visible rectangle,
                        // so the view range does not jump.
                        if (p.Plotter != oldPlotter) // if the axis actually changed
                            p.Plotter.Visible = oldPlotter.Visible;

                    }
                    info.Plotter.UpdateLayout();
                }
                // Cleanup pass. An axis left with no providers is removed with false. An axis
                // whose providers are all hidden is removed with true. Any other axis gets its
                // tick scaling applied again. After that, each axis is fitted to view whenever the
                // main chart is fitted.
                if (axesChanged)
                {
                    // check additional stuff only done if the axes changed
                    foreach (AxisInfo axis in axes.ToArray())
                    {
                        if (!axis.Providers.Any()) // axis is empty
                        {
                            RemoveVerticalAxis(axis, false);
                        }
                        else if (!axis.Providers.Any(a => a.Visible)) // axis is not empty nor has providers that are visible
                        {
                            RemoveVerticalAxis(axis, true);
                        }
                        else if (Normaliser.ContainsUnit(axis.DisplayUnit))
                        {
                            axis.TicksProvider.MinStep = Normaliser[axis.DisplayUnit.Base].Resolution;
                            axis.TicksProvider.Gain = Normaliser[axis.DisplayUnit.Base].Gain;
                            axis.TicksProvider.Offset = Normaliser[axis.DisplayUnit.Base].Offset;
                        }

                        if (_chart.Viewport.IsFittedToView)
                            axis.Plotter.Viewport.FitToView();
                    }
                }

                // Runs for every valid unit change, even when no axis moved.
                UpdateSelectedGraph();
            }
        }

        /// <summary>
        /// Runs once. The handler unsubscribes itself further down, so a later Loaded event does
        /// not zoom again or add a second SizeChanged handler.
        /// </summary>
        private void _chart_Loaded(object sender, RoutedEventArgs e)
        {
            // doZoom holds back a zoom request until the chart has loaded, and the flag is cleared
            // before zooming so the zoom is not repeated.
            if (doZoom)
            {
                doZoom = false;
                ZoomAll();
                AutoscaleAllAxes();
            }

            _chart.ContextMenu.ItemContainerStyleSelector = new ContextMenuItemStyleSelector();
            _cursor.DeSelect();
            // The first visible axis becomes the one that draws vertical ticks, and
            // _chart_SizeChanged later finds it by that same flag.
            AxisInfo default_axis = axes.FirstOrDefault(a => a.Plotter.Visibility == Visibility.Visible);
            if (default_axis != null) default_axis.Plotter.AxisGrid.DrawVerticalTicks = true;

            // SizeChanged is hooked only after loading, so resize redraws never run on a chart
            // that has not yet loaded.
            _chart.SizeChanged += _chart_SizeChanged;
            _chart.Loaded -= _chart_Loaded;
            _chartLoaded = true;
        }

        private void _chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // On a resize, the horizontal axis is redrawn along with the axis that draws vertical
            // ticks. If no axis has that flag, only the horizontal axis is redrawn.
            _chart.MainHorizontalAxis.ForceUpdate();
            AxisInfo default_axis = axes.FirstOrDefault(a => a.Plotter.AxisGrid.DrawVerticalTicks);
            if (default_axis != null)
            {
                default_axis.Axis.ForceUpdate();
            }
        }
        
        private void TimeMarkerCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Time marker collections need no attach or detach step, so both callbacks are null
            // and only the menu entries are rearranged.
            RearrangeContextItems(_timeMarkerCollectionCommands, TimeMarkerCollections, e.NewItems, e.OldItems, null, null, ToggleTimeMarkerCollectionCommand_Executed);
        }

        protected override void ProcessAddTimeMarker(TimeMarker marker)
        {
            TimeMarkerLine annotation = new TimeMarkerLine(marker);
            _timeLines.Add(annotation);
            // The line is added to _timeLines before it is attached, so the removal lookup below
            // can find it.
            annotation.OnReportAttached(this);
        }

        protected override void ProcessRemoveTimeMarker(TimeMarker marker)
        {
            // Matched by Equals on the marker. If the marker has no line, nothing happens.
            var timemarkerline = _timeLines.FirstOrDefault(tml => tml.Marker.Equals(marker));

            if (timemarkerline != null)
            {
                // Detached before removal, while the line is still in _timeLines.
                timemarkerline.OnReportDetached(this);
                _timeLines.Remove(timemarkerline);
            }
        }

        /// <summary>
        /// Keeps a submenu laid out as up to six recent item entries (newest first), then a null
        /// separator, then two fixed commands. hasChildCommands is true when the separator is
        /// present; extraItems counts the non-item entries (3 with the separator, 2 without), and
        /// threshold caps the menu at extraItems + 6.
        /// </summary>
        private void RearrangeContextItems<T>(ObservableCollection<CommandViewModel> commands, IEnumerable<T> collection, IList newItems, IList oldItems, Action<T> ProcessAddItem, Action<T> ProcessRemoveItem, Action<object> ExecutedHandler)
        {
            bool hasChildCommands = commands.Any(a => a == null);
            int extraItems = hasChildCommands ? 3 : 2;
            int threshold = extraItems + 6;
            if (newItems != null)
            {
                foreach (T item in newItems)
                {
                    if (ProcessAddItem != null) ProcessAddItem(item);
                    // New entries go to the top. Each is a CommandViewModel whose parameter is the
                    // item, and which calls ExecutedHandler when run.
                    commands.Insert(0, new CommandViewModel(new RelayCommand(ExecutedHandler), string.Empty, item));
                    // Once a seventh item entry pushes the count past threshold, index 6 (the
                    // oldest shown item) is dropped. Example: 6 items plus 3 extras is 9; after an
                    // insert the count is 10, which is over 9, so the entry at index 6 goes.
                    if (commands.Count > threshold) // my magic number personal to this instance
                        commands.RemoveAt(6);
                }
            }

            if (oldItems != null)
            {
                foreach (T item in oldItems)
                {
                    if (ProcessRemoveItem != null) ProcessRemoveItem(item);
                    // Found by matching the item to the entry's Parameter. The null separator is
                    // skipped. An item that has no entry is ignored.
                    CommandViewModel removeItem = commands.FirstOrDefault(a => a != null && Equals(a.Parameter, item));
                    if (removeItem != null)
                        commands.Remove(removeItem);
                }
            }

            // Refills the menu after removals. itemsToAdd is the number of items shown now. The
            // collection is reversed (newest first), those shown are skipped, and more are taken
            // up to six in all. Example: 8 lines, 6 shown, 1 removed gives count 8 with threshold
            // 9, and 5 < 7. The sixth-newest line is then inserted just above the separator.
            if (commands.Count < threshold && commands.Count - extraItems < collection.Count())
            {
                int itemsToAdd = commands.Count - extraItems;
                foreach (T item in collection.Reverse().Skip(itemsToAdd).Take(6 - itemsToAdd))
                    commands.Insert(commands.Count - extraItems, new CommandViewModel(new RelayCommand(ExecutedHandler), string.Empty, item));
            }

            /* Add separator if more than one item  */
            if (hasChildCommands && commands.Count == 3)
            {
                commands.Remove(null);
            }
            else if (!hasChildCommands && commands.Count > 2)
            {
                commands.Insert(commands.Count - 2, null);
            }
        }
        
        private void ValueLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each added value line is attached to this report and subscribed so that edits reach
            // UpdateLastUser. Removal detaches it and unsubscribes it, so a removed line no longer
            // updates this report.
            RearrangeContextItems(_valueLineCommands, ValueLines, e.NewItems, e.OldItems,
                (line) => { line.OnReportAttached(this); line.PropertyChanged += line_PropertyChanged; },
                (line) => { line.OnReportDetached(this); line.PropertyChanged -= line_PropertyChanged; },
                ToggleLineCommand_Executed);
        }

        private void line_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on an attached value line counts as a user edit.
            UpdateLastUser();
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled. Replace, Move and Reset events change no
            // annotations here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (GraphAnnotation annotation in e.NewItems)
                        AddAnnotation(annotation);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (GraphAnnotation annotation in e.OldItems)
                        RemoveAnnotation(annotation);
                    break;
            }
            // Skipped while initializing, so loading saved annotations is not recorded as a user
            // edit.
            if (!IsInitializing) UpdateLastUser();
        }

        private void InitializeCommands()
        {
            // parent commands
            CommandViewModel annotateGraphCommand = new CommandViewModel(new RelayCommand(AddAnnotationToPointCommand_Executed, AddAnnotationToPointCommand_CanExecute), string.Empty, Properties.Resources.Graph);
            // Each command's label is bound through LocalizationHelpers to a resource string, so
            // the label is not fixed at construction.
            LocalizationHelpers.BindLocalizedStringToObject(annotateGraphCommand, Properties.Resources.Graph_AddAnnotationPointCommandLabel, Properties.Resources.Reports);

            CommandViewModel addNoteCommand = new CommandViewModel(new RelayCommand(AddAnnotationToGraphCommand_Executed, AddAnnotationToGraphCommand_CanExecute), string.Empty, Properties.Resources.Graph);
            LocalizationHelpers.BindLocalizedStringToObject(addNoteCommand, Properties.Resources.Graph_AddAnnotationGraphCommmandLabel, Properties.Resources.Reports);

            CommandViewModel selectCommand = new CommandViewModel(new RelayCommand(SelectCommand_Executed, SelectCommand_CanExecute), string.Empty, Properties.Resources.Select16);
            LocalizationHelpers.BindLocalizedStringToObject(selectCommand, Properties.Resources.Graph_ClickSelectCommandLabel, Properties.Resources.Reports);

            CommandViewModel boxZoomCommand = new CommandViewModel(new RelayCommand(BoxZoomCommand_Executed, BoxZoomCommand_CanExecute), string.Empty, Properties.Resources.Zoom16);
            LocalizationHelpers.BindLocalizedStringToObject(boxZoomCommand, Properties.Resources.Graph_ClickBoxZoomCommandLabel, Properties.Resources.Reports);

            CommandViewModel horZoomCommand = new CommandViewModel(new RelayCommand(HorZoomCommand_Executed, HorZoomCommand_CanExecute), string.Empty, Properties.Resources.ZoomHor16);
            LocalizationHelpers.BindLocalizedStringToObject(horZoomCommand, Properties.Resources.Graph_ClickHorZoomCommandLabel, Properties.Resources.Reports);

            CommandViewModel vertZoomCommand = new CommandViewModel(new RelayCommand(VertZoomCommand_Executed, VertZoomCommand_CanExecute), string.Empty, Properties.Resources.ZoomVert16);
            LocalizationHelpers.BindLocalizedStringToObject(vertZoomCommand, Properties.Resources.Graph_ClickVertZoomCommandLabel, Properties.Resources.Reports);

            CommandViewModel zoomAllCommand = new CommandViewModel(new RelayCommand(ZoomAllCommand_Executed, ZoomAllCommand_CanExecute), string.Empty, Properties.Resources.ZoomAll16);
            LocalizationHelpers.BindLocalizedStringToObject(zoomAllCommand, Properties.Resources.Graph_ZoomAllCommandLabel, Properties.Resources.Reports);

            CommandViewModel setScaleCommand = new CommandViewModel(new RelayCommand(SetScaleCommand_Executed, SetScaleCommand_CanExecute), string.Empty, Properties.Resources.SetScale16);
            LocalizationHelpers.BindLocalizedStringToObject(setScaleCommand, Properties.Resources.Report_Common_SetScaleCommandLabel, Properties.Resources.Reports);

            CommandViewModel lockVerticalCommand = new CommandViewModel(new RelayCommand(ToggleLockVerticalCommand_Executed, ToggleLockVerticalCommand_CanExecute), string.Empty, Properties.Resources.Lock16);
            LocalizationHelpers.BindLocalizedStringToObject(lockVerticalCommand, Properties.Resources.Graph_LockVerticalCommandLabel, Properties.Resources.Reports);

            CommandViewModel tickerCommand = new CommandViewModel(new RelayCommand(ToggleHorizontalAutoscrollCommand_Executed, ToggleHorizontalAutoscrollCommand_CanExecute), string.Empty, Properties.Resources.Ticker);
            LocalizationHelpers.BindLocalizedStringToObject(tickerCommand, Properties.Resources.Graph_HorizontalScrollCommandLabel, Properties.Resources.Reports);

            // The ten tool commands fill GraphCommands in this order, ahead of the two submenu
            // parents added below.
            MTCommon.Extensions.CollectionExtensions.AddMany(GraphCommands, annotateGraphCommand, addNoteCommand, selectCommand, boxZoomCommand, horZoomCommand, vertZoomCommand, zoomAllCommand, setScaleCommand, lockVerticalCommand, tickerCommand);

            // The parent does nothing when run and only holds the submenu. CanAccessLineOptions
            // controls whether it can be used, and the time-marker parent shares the same check.
            CommandViewModel linesCommand = new CommandViewModel(new RelayCommand(a => { }, CanAccessLineOptions), string.Empty);
            CommandViewModel newLineCommand = new CommandViewModel(new RelayCommand(AddValueLineCommand_Executed), string.Empty);
            CommandViewModel manageLineCommand = new CommandViewModel(new RelayCommand(ManageLinesCommand_Executed), string.Empty);

            LocalizationHelpers.BindLocalizedStringToObject(linesCommand, Properties.Resources.Graph_ValueLines, Properties.Resources.Reports);
            LocalizationHelpers.BindLocalizedStringToObject(newLineCommand, Properties.Resources.Graph_NewLine, Properties.Resources.Reports);
            LocalizationHelpers.BindLocalizedStringToObject(manageLineCommand, Properties.Resources.Graph_ManageLines, Properties.Resources.Reports);

            // The child collection is kept in a field so RearrangeContextItems can later insert
            // recent lines above "new line" and "manage lines".
            _valueLineCommands = linesCommand.ChildCommands;
            _valueLineCommands.Add(newLineCommand);
            _valueLineCommands.Add(manageLineCommand);

            GraphCommands.Add(linesCommand);

            CommandViewModel timeMarkersCommand = new CommandViewModel(new RelayCommand(a => { }, CanAccessLineOptions), string.Empty);
            CommandViewModel newTimeMarkerCollectionCommand = new CommandViewModel(new RelayCommand(AddTimeMarkerCollectionCommand_Executed), string.Empty);
            CommandViewModel manageTimeMarkersCommand = new CommandViewModel(new RelayCommand(ManageTimeMarkerCollectionsCommand_Executed), string.Empty);

            LocalizationHelpers.BindLocalizedStringToObject(timeMarkersCommand, Properties.Resources.Graph_Parent_TimeMarkerCollections, Properties.Resources.Reports);
            LocalizationHelpers.BindLocalizedStringToObject(newTimeMarkerCollectionCommand, Properties.Resources.Graph_Parent_NewTimeMarkerCollection, Properties.Resources.Reports);
            LocalizationHelpers.BindLocalizedStringToObject(manageTimeMarkersCommand, Properties.Resources.Graph_Parent_ManageTimeMarkerCollections, Properties.Resources.Reports);

            // Same layout as the value-line submenu, backing the time-marker menu entries.
            _timeMarkerCollectionCommands = timeMarkersCommand.ChildCommands;
            _timeMarkerCollectionCommands.Add(newTimeMarkerCollectionCommand);
            _timeMarkerCollectionCommands.Add(manageTimeMarkersCommand);

            GraphCommands.Add(timeMarkersCommand);
        }

        private void MouseNavigation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a "MouseFunction" change is mirrored. The report's MouseFunction and the cursor
            // of every line graph then follow the chart's mouse navigation.
            if (e.PropertyName == "MouseFunction")
            {
                MouseFunction = Chart.MouseNavigation.MouseFunction;
                foreach (LineGraph child in _chart.Children.OfType<LineGraph>())
                    child.Cursor = Chart.MouseNavigation.Cursor;
            }
        }

        private void _normaliser_Changed(object sender, GraphRangeChangedEventArgs e)
        {
            // UpdateSelectedGraph runs only when the changed range belongs to the selected graph's
            // unit and some axis displays that unit; changes to other units are ignored.
            if (SelectedGraph != null && SelectedGraph.View.Unit == e.Unit && axes.Any(a => a.DisplayUnit == SelectedGraph.View.Unit))
            {
                UpdateSelectedGraph();
            }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Ticks are updated for every provider before any view is restored.
            foreach (DataGraphProvider item in Providers)
                UpdateTicks(item);

            foreach (ValueLine line in _tempLines)
                ValueLines.Add(line);

            // The saved main viewport is applied first. Per-axis rectangles, if saved, then
            // override each axis view.
            _chart.Viewport.Visible = _tempViewportWindow;
            if (_tempPlotterViews != null)
            {
                List<AxisInfo> plotters = new List<AxisInfo>();
                MTCommon.Extensions.CollectionExtensions.AddMany(plotters, axes);
                // Rectangles are matched to axes by position: the copy loses its front entry each
                // time one is applied. Extra rectangles are ignored once the copy is empty, and
                // axes without a rectangle keep their current view.
                foreach (Rect rect in _tempPlotterViews)
                {
                    AxisInfo plotter = plotters.ListFirstOrDefault();
                    if (plotter != null)
                    {
                        Rect r = rect;

                        // Before version 9, the left edge was saved as local-time ticks. When an
                        // offset was saved, it is converted with that offset to UTC ticks; Y,
                        // width and height stay the same.
                        if (DeserializationVersion < 9 && _graphTimeZoneOffset.HasValue)
                        {
                            var offset = _graphTimeZoneOffset.Value;
                            DateTime start = new DateTime((long)r.Left);
                            DateTime firstStart = start.ToActualLocalTime(offset);
                            firstStart = firstStart.ToUniversalTime();
                            r = new Rect(firstStart.Ticks, r.Y, r.Width, r.Height);
                        }
                        plotter.Plotter.Visible = r;
                        plotters.RemoveAt(0);
                    }
                }
            }
            else
            {
                // this should be an old graph. Viewpoerts would've been updated already, so let's just make be consistent in their changes anyways.
                foreach (DependentPlotter plotter in axes.Select(a => a.Plotter))
                    plotter.Viewport.Visible = _tempViewportWindow;
            }

            // Called only after all saved state has been applied.
            FinalizeInit();

            // Cleared after restoring, so loading does not mark the report as changed. Locking
            // follows, and _isInitializing is cleared last.
            Modified = false;
            if (_tempWasLocked) Lock();
            _isInitializing = false;
        }

        private void AddAnnotation(GraphAnnotation annotation)
        {
            // The report subscribes to the annotation's changes before wrapping it.
            annotation.PropertyChanged += annotation_PropertyChanged;
            GraphAnnotationViewModel annotationVM = new GraphAnnotationViewModel(this, annotation);
            Annotation uiAnnotation = new Annotation(annotationVM);
            
            // The UI element's title is bound through localization before the element is added to
            // the chart, and its view model is then kept in annotationVMs.
            LocalizationHelpers.BindLocalizedStringToObject(uiAnnotation, "uiTitle", "Title");
            _chart.Children.Add(uiAnnotation);
            annotationVMs.Add(annotationVM);
        }
        #endregion
    }
}
