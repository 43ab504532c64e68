/*
 * Limits the channels offered for a mean kinetic temperature line to dataset channels whose base
 * unit can be converted to a temperature unit.
 */
using System;
using System.Linq;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;
using System;

namespace LORRIRIA.Reports.Graph
{
	public sealed class MKTChannelSelectValueLineVM : SingleChannelSelectValueLineVM
	{
		public MKTChannelSelectValueLineVM(MeanKineticTemperatureValueLine item, System.Collections.ObjectModel.ObservableCollection<DataGraphProvider> channels)
			: base(item, channels)
		{
		}

		protected override bool FilterItem(ViewStateBase channel)
		{
			if (channel is DatasetViewState)
			{
				// Any other view-state type is rejected. A dataset qualifies if at least one of
				// its conversions is a temperature type.
				return (channel as DatasetViewState).ViewBaseUnit.AllConversions.Any(a => a.Type == UnitType.Temperature);
			}
			return false;
		}
	}
}
