/*
 * Keeps chart viewports in bounds and builds calculated value lines from several channels. Each
 * nested ViewportConstraint gets the old and the proposed data rectangle on every pan or zoom and
 * returns a corrected one. MultiChannelCalculatedValueLine keeps its channels in an observable
 * collection and hooks their change events as they are added. On deserialization it holds the
 * fetched views until ProcessReportAttached matches them to the report's providers, so that call
 * must come before the channels exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

using System.Windows.Controls.Primitives;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;
using LORRIRIA.Reports.DSViewStates;
using System.Windows.Controls;
using System.Windows;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph : MTReport
    {
        public class LockVerticalRestriction : ViewportConstraint
        {
            /// <summary>
            /// Copies the old vertical position and height, so only horizontal panning and zooming
            /// get through.
            /// </summary>
            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                newDataRect.YMin = oldDataRect.YMin;
                newDataRect.Height = oldDataRect.Height;

                return newDataRect;
            }
        }

        public class ScrollHorizontalRestriction : ViewportConstraint
        {
            /// <summary>
            /// Captured from the first nonzero old width, so every later zoom keeps that width and
            /// the view only follows new data.
            /// </summary>
            double width;

            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                ChartPlotter plotter = null;

                // A dependent plotter, such as a second axis, hands over its main plotter so the
                // MTGraph data context can be reached.
                if (viewport?.Plotter is DependentPlotter)
                    plotter = (viewport.Plotter as DependentPlotter).Plotter as ChartPlotter;
                else plotter = viewport?.Plotter as ChartPlotter;

                if (plotter == null || (plotter.DataContext as MTGraph)?.Children == null ||
                    !(plotter.DataContext as MTGraph).Children.Any() ||
                    plotter.MainHorizontalAxis == null)
                    return newDataRect;

                // Children whose Time is empty give default(DateTime) and only win when no child
                // has data.
                var time = (plotter.DataContext as MTGraph).Children.Max(a => a.Time.LastOrDefault());
                time = time.ToUniversalTime();
                var newXMax = time.AddSeconds(1);
                //here is snapping on right side
                var newX = (plotter.MainHorizontalAxis as HorizontalAxis).ConvertToDouble(newXMax.Ticks);
                if (this.width == 0)
                    this.width = oldDataRect.Width;
                // Pins the right edge one second after the newest reading, e.g. newX 1000 and
                // width 60 give XMin 940.
                newDataRect.XMin = newX - this.width;
                newDataRect.Width = this.width;

                return newDataRect;
            }
        }

        public class MaxSizeRestrictionMT : ViewportConstraint
        {
            private long LeftBound;
            private long minWidthTicks;

            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                if (newDataRect.XMin < LeftBound)
                {
                    // A rectangle that crosses the left bound is moved onto it, with its width
                    // raised to at least minWidthTicks.
                    newDataRect = new System.Windows.Rect(LeftBound, newDataRect.YMin, Math.Max(minWidthTicks, newDataRect.Width), newDataRect.Height);
                }

                if (newDataRect.YMin > 1.5)
                {
                    newDataRect.YMin = 1.5;
                }

                // Moves the rectangle up until its top sits at -0.5, e.g. height 1 gives YMin
                // -1.5.
                if (newDataRect.YMax < -0.5)
                {
                    newDataRect.YMin = -0.5 - newDataRect.Height;
                }

                return newDataRect;
            }
        }

        public class MinimalSizeXRestriction : ViewportConstraint
        {
            private long MinTicks;
            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                // Example: MinTicks 10 and width 20 with XMin 100 give XMin 75 and width 50.
                if (newDataRect.Width < MinTicks * 5)
                {
                    newDataRect.Location = new System.Windows.Point(newDataRect.XMin - MinTicks * 2.5, newDataRect.YMin); //because we need 5 ticks
                    newDataRect.Width = MinTicks * 5; //restrict always width to 5 ticks
                }

                return newDataRect;
            }
        }

        public class MinimalSizeRestrictionMT : ViewportConstraint
        {
            private GraphDatasetNormaliser _normaliser;

            internal MinimalSizeRestrictionMT(GraphDatasetNormaliser normaliser)
            {
                _normaliser = normaliser;
            }

            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                // Keeps the height at least fifty of the normaliser's smallest steps, e.g. a
                // resolution of 0.1 allows no less than 5.
                if (newDataRect.Height < _normaliser.GetMinResolution() * 50)
                    newDataRect.Height = _normaliser.GetMinResolution() * 50;

                return newDataRect;
            }
        }
    }

    public abstract class MultiChannelCalculatedValueLine : CalculatedValueLine
    {
        /// <summary>
        /// Views read by the serialization constructor, kept until the report is attached and then
        /// matched to its providers.
        /// </summary>
        private IEnumerable<ViewStateBase> _tempChannels;

        private readonly ObservableCollection<DataGraphProvider> _channels = new ObservableCollection<DataGraphProvider>();
        public ObservableCollection<DataGraphProvider> Channels { get { return _channels; } }
        /// <summary>
        /// A lazy query, so each enumeration sees the channels' current Visible flags.
        /// </summary>
        protected IEnumerable<DataGraphProvider> VisibleChannels { get { return Channels.Where(a => a.Visible); } }

        protected MultiChannelCalculatedValueLine() { }

        protected MultiChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            var serializer = context.Context as ISerializerDestination;
            // Rebuilds the views from the ids that GetObjectData stored, in the same order.
            _tempChannels = ((long[])info.GetValue("Channels", typeof(long[]))).Select(a => serializer.FetchDSVS(a)).ToArray();
        }

        private void Channels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (DataGraphProvider channel in e.NewItems)
                {
                    channel.PropertyChanged += provider_PropertyChanged;

                    channel.View.ViewPointsChanged += channel_ViewPointsChanged;
                    channel.View.PropertyChanged += channel_PropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (DataGraphProvider channel in e.OldItems)
                {
                    channel.PropertyChanged -= provider_PropertyChanged;

                    channel.View.ViewPointsChanged -= channel_ViewPointsChanged;
                    channel.View.PropertyChanged -= channel_PropertyChanged;
                }
            }
            // Runs after every add, remove or reset, so precision and visibility follow the
            // current set of channels.
            UpdatePrecisionResolution();
            UpdateCanBeVisible();

            if (CanBeVisible)
            {
                // First cannot throw here because UpdateCanBeVisible just set CanBeVisible from
                // the existence of a visible channel.
                var firstChannel = _channels.First(a => a.Visible);
                Unit = firstChannel.View.Unit;
                Plotter = Report.GetPlotterFromBaseUnit(firstChannel.View.ViewBaseUnit, firstChannel.View.Unit);
                DefaultBrush = firstChannel.LineBrush;
                OnCalculationChanged();
            }
        }

        protected override int GetPrecision()
        {
            var visibleChannels = VisibleChannels;

            // With no visible channel the precision falls back to 2 decimals.
            if (visibleChannels.Count() == 0)
                return 2;

            return visibleChannels.Max(a => a.View.Precision);
        }

        protected override double GetCalculatedValue()
        {
            // Channels without values are left out; when none remain the value is NaN and
            // GetCalculatedValueInternal is not called.
            var visibleChannelsWithData = VisibleChannels.Where(a => a.View.Values.Any());

            if (visibleChannelsWithData.Count() == 0)
                return double.NaN;

            return GetCalculatedValueInternal(visibleChannelsWithData);
        }

        protected abstract double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData);

        protected override void UpdateCanBeVisible()
        {
            var firstVisibleChannel = _channels.FirstOrDefault(a => a.Visible);

            CanBeVisible = firstVisibleChannel != null;

            if (CanBeVisible)
                DefaultBrush = firstVisibleChannel.LineBrush;
        }

        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();

            Channels.CollectionChanged += Channels_CollectionChanged;

            if (_tempChannels != null)
            {
                foreach (var channel in _tempChannels)
                {
                    // Views that match no provider of the report are dropped silently.
                    var channelfound = Report.Providers.FirstOrDefault(a => a.View == channel);
                    if (channelfound == null)
                        continue;

                    Channels.Add(channelfound);
                }
                // Clearing the list keeps a second attach from adding the same channels again.
                _tempChannels = null;
            }
        }

        protected override void ProcessReportDetached()
        {
            base.ProcessReportDetached();

            // Clear raises a reset with no OldItems, so the handlers are removed here first; the
            // collection handler stays until after Clear, so the reset still updates visibility.
            foreach (var channel in Channels)
            {
                channel.PropertyChanged -= provider_PropertyChanged;

                channel.View.ViewPointsChanged -= channel_ViewPointsChanged;
                channel.View.PropertyChanged -= channel_PropertyChanged;
            }
            Channels.Clear();
            Channels.CollectionChanged -= Channels_CollectionChanged;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            var serializer = context.Context as ISerializerDestination;
            // Stores each channel's view through the serializer and keeps only its id, which the
            // serialization constructor resolves again.
            var ids = Channels.Select(a => serializer.StoreObject(a.View)).ToArray();
            info.AddValue("Channels", ids);
        }
    }
}
