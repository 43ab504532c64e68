/*
 * Holds one workflow run: the workflow, the trigger results that fired it, and the time the result
 * was created. Its values are set only in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows
{
	public class WorkFlowExecutionResult
	{
		private WorkFlow _workFlow;
		private IList<TriggerExecutionResult> _triggers;
		private DateTime _triggerTime;

		public WorkFlowExecutionResult( WorkFlow workFlow, IList<TriggerExecutionResult> triggers )
		{
			WorkFlow = workFlow;
			Triggers = triggers;
			TriggerTime = DateTime.Now;
		}

		public WorkFlow WorkFlow
		{
			get
			{
				return this._workFlow;
			}
			private set { _workFlow = value; }
		}

		public IList<TriggerExecutionResult> Triggers
		{
			get
			{
				return this._triggers;
			}
			private set { _triggers = value; }
		}

		public DateTime TriggerTime
		{
			get
			{
				return this._triggerTime;
			}
			private set { _triggerTime = value; }
		}

		/// <summary>
		/// Recomputed on each read from the devices of all triggers, with repeats removed by
		/// equality, so a device named by two triggers appears once.
		/// </summary>
		public IEnumerable<Device> DistinctDevices => Triggers.SelectMany( x => x.Devices ).Distinct();
	}
}
