/*
 * Event data carrying one DateTime, fixed in the constructor and exposed read-only through Time.
 */
using System;

namespace LORRIRIA.Reports
{
	public class MarkerTimeChangedEventArgs : EventArgs
	{
		#region Private Fields

		private DateTime _time;

		#endregion

		public MarkerTimeChangedEventArgs(DateTime time)
		{
			_time = time;
		}

		#region Public Properties

		public DateTime Time { get { return _time; } }

		#endregion
	}
}
