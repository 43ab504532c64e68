/*
 * A serializable calculated line whose value is the smallest sample across the visible channels
 * that have data. Its names and labels come from resources, and serialization is left to the base.
 */
using System;
using LORRIRIA.Properties;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LORRIRIA.Reports.Graph
{
	[Serializable]
	public sealed class MinimumValueLine : MultiChannelCalculatedValueLine
	{
		public MinimumValueLine() { }

		private MinimumValueLine(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }

		public override string Name
		{
			get
			{
				return StatisticsRes.MinimumName;
			}
		}

		public override string Description
		{
			get
			{
				return StatisticsRes.MinimumDesc;
			}
		}

		protected override string DefaultDisplayLabel
		{
			get
			{
				return LineManagementRes.MinimumDefaultLabel;
			}
		}

		protected override double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData)
		{
			// Values from every channel are flattened into one sequence, so channels {1, 5} and
			// {3} give 1. Min throws on an empty sequence.
			return visibleChannelsWithData.SelectMany(a => a.View.Values.Select(e => e.Value)).Min();
		}
	}
}
