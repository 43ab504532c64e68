/*
 * Base for grid rows: holds a time and a stored visibility, raising PropertyChanged only when a
 * value actually changes.
 */
using System;
using System.Windows;
using MTCommon;

namespace LORRIRIA.Reports.Grid
{
	public abstract class MTGridRow : NotifyPropertyChangedBase
	{
		#region Private Fields

		private DateTime time;
        private Visibility visibility;

		#endregion

		#region Public Properties

		public DateTime Time
		{
			get { return time; }
			// Only subclasses can set the time, e.g. from the item the row mirrors.
			protected set
			{
				if (time == value)
					return;

				time = value;
				OnPropertyChanged("Time");
			}
		}

		public virtual bool CanBeVisible
		{
			get { return true; }
		}

		public Visibility Visibility
		{
			get
			{
				// Visible only when the stored value is Visible and CanBeVisible is true; Hidden
				// and Collapsed both come back as Collapsed.
				return visibility == Visibility.Visible && CanBeVisible
                    ? Visibility.Visible : Visibility.Collapsed;
			}
			set
			{
				if (visibility == value)
					return;

				visibility = value;
				OnPropertyChanged("Visibility");
			}
		}
		#endregion
	}
}
