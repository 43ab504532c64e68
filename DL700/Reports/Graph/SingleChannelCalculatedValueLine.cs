/*
 * Base for a calculated line tied to one data channel: setting Channel moves the change
 * subscriptions from the old channel to the new one and copies its unit, plotter, brush and
 * precision onto the line. On deserialization the saved view state is held until the line joins a
 * report, where it is matched to a provider; leaving the report clears the channel.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using VelleNix.Units;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;


namespace LORRIRIA.Reports.Graph
{
	public abstract class SingleChannelCalculatedValueLine
		: CalculatedValueLine
	{
		private ViewStateBase _tempChannel;
		private DataGraphProvider _channel;


		protected SingleChannelCalculatedValueLine() { }

		protected SingleChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the id that GetObjectData wrote under the same key; the report's providers
			// aren't reachable yet, so only the view state is kept.
			var id = info.GetInt64("Channel");
			_tempChannel = (context.Context as ISerializerDestination).FetchDSVS(id);
		}


		public DataGraphProvider Channel
		{
			get { return _channel; }
			set
			{
				if (ReferenceEquals(_channel, value))
				{ return; }
				else if (_channel != null)
				{
					_channel.PropertyChanged -=
						new PropertyChangedEventHandler(provider_PropertyChanged);
					_channel.View.ViewPointsChanged -=
						new EventHandler<ViewPointsChangedEventArgs>(channel_ViewPointsChanged);
					_channel.View.PropertyChanged -=
						new PropertyChangedEventHandler(channel_PropertyChanged);
				}

				_channel = value;

				// Setting null only unhooks; unit, plotter and brush keep their last values.
				if (_channel != null)
				{
					_channel.PropertyChanged +=
						new PropertyChangedEventHandler(provider_PropertyChanged);
					_channel.View.ViewPointsChanged +=
						new EventHandler<ViewPointsChangedEventArgs>(channel_ViewPointsChanged);
					_channel.View.PropertyChanged +=
						new PropertyChangedEventHandler(channel_PropertyChanged);

					UpdateCanBeVisible();
					Unit = _channel.View.Unit;
					Plotter = Report.GetPlotterFromBaseUnit(_channel.View.ViewBaseUnit, _channel.View.Unit);
					DefaultBrush = _channel.LineBrush;
					UpdatePrecisionResolution();
					OnCalculationChanged();
				}
			}
		}

		protected override void ProcessReportAttached()
		{
			base.ProcessReportAttached();
			if (_tempChannel != null)
			{
				// If no provider owns that view, the channel becomes null; clearing the field
				// stops a later attach from applying it again.
				Channel = Report.Providers.FirstOrDefault(p => p.View == _tempChannel);
				_tempChannel = null;
			}
		}
		protected override void ProcessReportDetached()
		{
			base.ProcessReportDetached();
			Channel = null;
		}

		protected override int GetPrecision()
		{
			// Two decimals are used while no channel is set.
			return _channel != null ? _channel.View.Precision : 2;
		}
		protected override void UpdateCanBeVisible()
		{
			CanBeVisible = _channel != null ? _channel.Visible : false;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			var id = (context.Context as ISerializerDestination).StoreObject(Channel.View);
			info.AddValue("Channel", id);
		}
	}
}
