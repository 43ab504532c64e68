/*
 * Draws a vertical, draggable chart line at a TimeMarker's time and mirrors the marker's settings
 * onto it. Times are rounded to steps of 10^-p seconds, p coming from the fastest dataset reading
 * rate; setting Time rounds down, while a dragged position is first rounded to the nearest step.
 * Each Time change is written back to the marker and refreshes the label.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using LORRIRIA.Properties;


namespace LORRIRIA.Reports.Graph
{
	public class TimeMarkerLine
		: GraphLine
	{
		#region Private Fields

		private readonly TimeMarker _marker;
		private bool _displayTime;
		private double _secondsPrecision;
		private DateTime _time = DateTime.Now;
		private bool _allowDragging = true;
		private string _format = Helpers.GetDateTimeFormat();

		#endregion Private Fields


		#region Public Constructors

		public TimeMarkerLine(TimeMarker marker)
		{
			_marker = marker;
		}

		#endregion Public Constructors


		#region Protected Properties

		protected override bool CanDrag
		{
			get { return true; }
		}
		protected override string DefaultDisplayLabel
		{
			get { return string.Empty; }
		}
		protected override Orientation Orientation
		{
			get { return Orientation.Vertical; }
		}

		#endregion Protected Properties


		#region Public Properties

		public TimeMarker Marker
		{
			get { return _marker; }
		}
		public override string Name
		{
			get { return LineManagementRes.TimeMarkerName; }
		}
		public override string Description
		{
			get { return LineManagementRes.TimeMarkerDesc; }
		}
		public DateTime Time
		{
			get { return _time; }
			set
			{
				var time = RoundToSecondsPrecision(value,
					RoundingMethod.Down);
				// Compared in UTC so equal instants with different DateTime kinds count as
				// unchanged.
				if (_time.ToUniversalTime().Equals(time.ToUniversalTime()))
				{ return; }

				_time = time;
				_marker.Time = _time;
				OnPropertyChanged("Time");

				UpdateLabelText();
				UpdateLinePlacement();
				UpdateLabelPlacement();
			}
		}
		public bool DisplayTime
		{
			get { return _displayTime; }
			set
			{
				if (_displayTime == value)
				{ return; }

				_displayTime = value;
				OnPropertyChanged("DisplayTime");

				UpdateLabelText();
				UpdateLabelPlacement();
			}
		}

		/// <summary>
		/// Gets or sets whether this <see cref="TimeMarkerLine"/> can be dragged/moved
		/// from its current position.
		/// </summary>
		public bool AllowDragging
		{
			get { return _allowDragging; }
			set
			{
				if (_allowDragging == value)
				{ return; }

				_allowDragging = value;
				if (Line != null)
				{ Line.CanDrag = _allowDragging; }
				OnPropertyChanged("AllowDragging");
			}
		}
		public string Format
		{
			get { return _format; }
			set
			{
				if (_format.Equals(value))
				{ return; }

				_format = value;
				OnPropertyChanged("Format");

				UpdateLabelText();
				UpdateLabelPlacement();
			}
		}

		#endregion Public Properties


		#region Protected Methods

		protected override string GetFullLabel()
		{
			if (!DisplayTime) return DisplayLabel;
			// Two spaces separate label and time; Trim drops them when the label is empty.
			return string.Format(
				"{0}  {1}", DisplayLabel, Time.ToString(Format)).Trim();
		}
		protected override double GetNormalizedValue()
		{
			// UTC ticks give the chart one continuous axis value; ProcessLineValue turns such a
			// value back into a local time.
			return _time.ToUniversalTime().Ticks;
		}
		protected override void ProcessLineValue(double value)
		{
			// A DateTime built from ticks has unspecified kind, which ToLocalTime treats as UTC,
			// matching GetNormalizedValue.
			var time = new DateTime(Convert.ToInt64(value)).ToLocalTime();

			time = RoundToSecondsPrecision(time,
				RoundingMethod.Midpoint);

			Time = time;
		}

		#endregion Protected Methods


		#region Private Methods

		private void RecalculatePrecision()
		{
			// Without a report or datasets the previous precision stays, zero at first, meaning
			// whole seconds.
			if (Report != null && Report.Children.Datasets.Any())
			{
				var minRate = Report.Children.Datasets.Min(a => a.ReadingRate.Seconds);
				_secondsPrecision = MTReport.GetNumberofSigDigits(minRate);
			}
		}
		private DateTime RoundToSecondsPrecision(DateTime time, RoundingMethod roundingMethod)
		{
			// Step size in ticks, at 10,000,000 per second. Example: p = 1 gives 1,000,000 ticks
			// (0.1 s), so a time ending in 12.37 s becomes 12.3 s rounding down and 12.4 s
			// rounding up or to midpoint.
			decimal rateTicks = (decimal)Math.Pow(10, -_secondsPrecision) * (decimal)10000000;
			var dataTicks = (decimal)time.ToUniversalTime().Ticks / rateTicks;
			decimal roundedDataTicks;
			switch (roundingMethod)
			{
				default:
				case RoundingMethod.Midpoint:
					roundedDataTicks = Math.Round(dataTicks);
					break;
				case RoundingMethod.Up:
					roundedDataTicks = Math.Ceiling(dataTicks);
					break;
				case RoundingMethod.Down:
					roundedDataTicks = Math.Floor(dataTicks);
					break;
			}

			// Rebuilt as UTC before converting back, so rounding works on UTC ticks and the caller
			// still gets local time.
			return new DateTime(Convert.ToInt64(roundedDataTicks * rateTicks), DateTimeKind.Utc).ToLocalTime();
		}

		#endregion Private Methods


		#region Public Methods

		public override void Refresh()
		{
			// Set first so the base refresh works with the report's current date format.
			Format = Report.Children.DateFormat;

			base.Refresh();
		}
		#endregion


		#region Private Event Handlers

		private void Chart_GotFocus(object sender, RoutedEventArgs e)
		{
			UpdateLabelPlacement();
		}
		private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RecalculatePrecision();
			Format = Report.Children.DateFormat;
		}
		private void marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Copies the marker property named in the event onto the matching line property; other
			// names are ignored. Time goes through the rounding setter, which writes back to the
			// marker; if that raises Time again, the equal-time check ends the cycle.
			switch (e.PropertyName)
			{
				case "Label":
					DisplayLabel = _marker.Label;
					break;
				case "LabelPosition":
					LabelPosition = _marker.LabelPosition;
					break;
				case "AllowDragging":
					AllowDragging = _marker.AllowDragging;
					break;
				case "DisplayLabel":
					IsLabelUserVisible = _marker.DisplayLabel;
					break;
				case "DisplayTime":
					DisplayTime = _marker.DisplayTime;
					break;
				case "Thickness":
					Thickness = _marker.Thickness;
					break;
				case "Brush":
					LineBrush = _marker.Brush;
					break;
				case "IsVisible":
					IsUserVisible = _marker.IsVisible;
					break;
				case "Time":
					Time = _marker.Time;
					break;
				default:
					break;
			}
		}

		#endregion Private Event Handlers


		private enum RoundingMethod { Up, Down, Midpoint }
	}
}
