/*
 * Mirrors one TimeMarker as a grid row so the marker's data can be output with the rest of a grid.
 * The constructor copies the marker's label, time, brush colour and visibility into the row and
 * subscribes to the marker's PropertyChanged event. From then on, marker_PropertyChanged copies
 * each changed value across and raises change notifications for the row. Dispose removes the
 * subscription, so a row that is dropped without Dispose stays attached to its marker.
 */
using MTCommon;
using System;
using System.Windows;
using System.Windows.Media;
using LORRIRIA.Reports.Grid;
using System.ComponentModel;

namespace LORRIRIA.Reports.Grid
{
	/// <summary>
	/// Any Markers placed on a graph can be exported to Excel. This class
	/// is used to allow markers to output their data to excel. 
	/// </summary>
	public class MTGridMarkerRow : MTGridRow, IDisposable
	{
		#region Private Members

		private TimeMarker _marker;

		private string _label = string.Empty;

		private Color _color = Colors.Black;

		#endregion Private Members

		#region Constructor

		public MTGridMarkerRow(TimeMarker marker)
		{
			if (marker == null)
			{
				throw new ArgumentNullException("marker");
			}
			_marker = marker;
			_marker.PropertyChanged += marker_PropertyChanged;

			Label = marker.Label;
			Time = marker.Time;
			// Only the brush's Color is kept, so the row holds a plain colour value instead of the
			// brush.
			Color = marker.Brush.Color;
			Visibility = marker.IsVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The base Visibility getter consults this, so the row reports Collapsed whenever the
		/// marker is hidden, whatever visibility was last set.
		/// </summary>
		public override bool CanBeVisible
		{
			get { return _marker.IsVisible; }
		}

		/// <summary>
		/// Appends the time in parentheses when the marker's DisplayTime is set, e.g. label "Peak"
		/// gives "Peak (" + Time + ")"; otherwise it is the plain label, trimmed.
		/// </summary>
		public string FullLabel
		{
			get
			{
				string label = _label;
				if (_marker != null)
				{
					if (_marker.DisplayTime)
					{
						label += " (" + Time + ")";
					}
				}
				return label.Trim();
			}
		}

		public string Label
		{
			get { return _label; }
			set
			{
				if (_label.Equals(value))
					return;

				_label = value;
				OnPropertyChanged("Label");
			}
		}

		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color.Equals(value))
					return;

				_color = value;
				OnPropertyChanged("Color");
			}
		}

		internal TimeMarker Marker
		{
			get { return _marker; }
		}

		#endregion Public Properties

		#region Private Methods

		private void marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			TimeMarker marker;
			if ((marker = sender as TimeMarker) != null)
			{
				switch (e.PropertyName)
				{
					// Label and Time changes also alter the composed text, so FullLabel is
					// announced as well.
					case "Label":
						Label = marker.Label;
						OnPropertyChanged("FullLabel");
						break;

					case "Time":
						Time = marker.Time;
						OnPropertyChanged("FullLabel");
						break;

					case "IsVisible":
						Visibility = marker.IsVisible
							? Visibility.Visible
							: Visibility.Collapsed;
						break;

					case "Brush":
						Color = marker.Brush.Color;
						break;

					// DisplayTime has no field of its own on the row; only the composed FullLabel
					// changes.
					case "DisplayTime":
						OnPropertyChanged("FullLabel");
						break;
				}
			}
		}

		#endregion Private Methods

		#region IDisposable implementation

		public void Dispose()
		{
            if (_marker != null)
            {
                _marker.PropertyChanged -= marker_PropertyChanged;
            }
		}

		#endregion

	}
}
