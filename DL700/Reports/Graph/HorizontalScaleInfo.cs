/*
 * Holds the start and end times of a graph's horizontal axis. Each bound raises a change
 * notification only when its value actually changes.
 */
using System;
using MTCommon;
using System;
using System;

namespace LORRIRIA.Reports.Graph
{
	public sealed class HorizontalScaleInfo : NotifyPropertyChangedBase
	{
		private DateTime _start;
		private DateTime _end;

		public HorizontalScaleInfo(DateTime start, DateTime end)
		{
			_start = start;
			_end = end;
		}

		public DateTime Start
		{
			get
			{
                return _start;
			}
			set
			{
				// Returning early on an equal value keeps listeners from getting notifications
				// that carry no change.
				if (_start.Equals(value))
				{
					return;
				}
				_start = value;
				OnPropertyChanged("Start");
			}
		}

		public DateTime End
		{
			get
			{
                return _end;
			}
			set
			{
				if (_end.Equals(value))
				{
					return;
				}
				_end = value;
				OnPropertyChanged("End");
			}
		}
	}
}
