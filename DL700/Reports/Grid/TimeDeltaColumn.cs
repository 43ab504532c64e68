/*
 * A grid text column that carries a shared TimeDeltaSyncObject through a dependency property, so
 * the value can be bound or styled like any other column property. Refresh passes a fixed property
 * name to NotifyPropertyChanged for code that needs to signal the column after the sync object's
 * settings change.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;

#endregion

namespace LORRIRIA.Reports.Grid
{
	public partial class TimeDeltaColumn : DataGridTextColumn
	{
		public static readonly DependencyProperty TimeSyncProperty;

		static TimeDeltaColumn()
		{
			// Registered once per type with a null default, so TimeSync stays null until it is
			// assigned or bound.
			TimeSyncProperty = DependencyProperty.Register(ch.A(274415332), typeof(TimeDeltaSyncObject), 
				typeof(TimeDeltaColumn), new PropertyMetadata(null));
		}

		#region Public and Protected Methods and Operators

		public TimeDeltaSyncObject TimeSync
		{
			get
			{
				return (TimeDeltaSyncObject)GetValue(TimeSyncProperty);
			}

			set
			{
				SetValue(TimeSyncProperty, value);
			}
		}

		public void Refresh()
		{
			this.NotifyPropertyChanged(ch.A(274415349));
		}

		#endregion
	}	
}
