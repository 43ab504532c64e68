/*
 * Holds one epoch, a start and end time and a minimum step in seconds, shared by the time-delta
 * grid columns. Every setter rebuilds a cached format string, but only when the value really
 * changes. The string's units depend on the larger distance from the epoch to either end of the
 * range, and its fraction digits depend on the minimum step. GetTimeSpanString formats the signed
 * offset of a time from the epoch with that string. TimeFormatString stays null until one of the
 * four setters receives a changed value.
 */
using System;
using System.Text;
using MTCommon;
using System.Windows;

namespace LORRIRIA.Reports.Grid
{
	public class TimeDeltaSyncObject
	{
		private DateTime _epoch;
		private DateTime _startTime;
		private DateTime _endTime;
		private double _timeDelta;

		public DateTime Epoch
		{
			get { return _epoch; }
			set
			{
				if (_epoch != value)
				{
					_epoch = value;
					UpdateTSS();
				}
			}
		}

		public DateTime StartTime
		{
			get
			{
				return _startTime;
			}
			set
			{
				if (_startTime != value)
				{
					_startTime = value;
					UpdateTSS();
				}
			}
		}

		public DateTime EndTime
		{
			get
			{
				return _endTime;
			}
			set
			{
				if (_endTime != value)
				{
					_endTime = value;
					UpdateTSS();
				}
			}
		}

		public TimeSpan TimeRange { get { return EndTime - StartTime; } }

		public double MinTimeDeltaSeconds
		{
			get
			{
				return _timeDelta;
			}
			set
			{
				if (_timeDelta != value)
				{
					_timeDelta = value;
					UpdateTSS();
				}	
			}
		}

		public TimeSpan MaxFromEpoch
		{
			get
			{
				var fromStart = Epoch - StartTime;
				var fromEnd = EndTime - Epoch;

				// Example: epoch 10:00, start 9:30, end 12:00 gives fromStart 30 min and fromEnd 2
				// h, so 2 h is returned.
				return (fromStart > fromEnd) ? fromStart : fromEnd;
			}
		}

		private string tss;

		public string TimeFormatString
		{
			get { return tss; }
			private set { tss = value; }
		}

		private void UpdateTSS()
		{
			var delta = MaxFromEpoch;
			var result = new StringBuilder(ch.A(274414260));

			// The thresholds build on each other: a largest distance of 2 h adds the hour, minute
			// and second parts but not the day part.
			if (Math.Abs(delta.TotalDays) >= 1.0) { result.Append(ch.A(274415299)); }
			if (Math.Abs(delta.TotalHours) >= 1.0) { result.Append(ch.A(274415325)); }
			if (Math.Abs(delta.TotalMinutes) >= 1.0) { result.Append(ch.A(274415318)); }
			if (Math.Abs(delta.TotalSeconds) >= 1.0) { result.Append(ch.A(274372861)); }

			var f = MTReport.GetNumberofSigDigits(MinTimeDeltaSeconds);
			
			// The number of 'f' custom specifiers comes from the minimum step, for example f = 3
			// appends fff after a fixed separator; when f is 0 no fraction is shown.
			if (f > 0) { result.Append(ch.A(274415267) + new string('f', f)); }
			
			result.Append('}');

			TimeFormatString = result.ToString();
		}

		public string GetTimeSpanString(DateTime current)
		{
			// Both sides are converted to UTC so that local and UTC DateTime kinds give a
			// consistent difference.
			var td = current.ToUniversalTime() - Epoch.ToUniversalTime();
			// Strictly positive offsets get one prefix, and zero or negative offsets get the
			// other; the same format string is applied to the raw TimeSpan in both cases.
			if (td.TotalMilliseconds > 0) { return ch.A(274373262) + string.Format(TimeFormatString, td); }
			return ch.A(274396746) + string.Format(TimeFormatString, td);
		}
	}
}
