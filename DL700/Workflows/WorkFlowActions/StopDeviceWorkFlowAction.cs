/*
 * Stops each device chosen by a workflow once it is no longer busy, and writes the stop to the
 * audit trail.
 */
using System;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	[Serializable]
	public class StopDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
	{
		public StopDeviceWorkFlowAction()
		{
		}

		private StopDeviceWorkFlowAction( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
		}

		public override string Name => WorkflowsRes.StopActionName;

		protected override void Execute( Device d, WorkFlow workflow )
		{
			d.WaitUntilNotBusy();
			d.Stop();
			// The stopped-device text is placed into the workflow message first, and the combined
			// string is then formatted again with the serial number and ID.
			LORRIRIA.Security.Secure.WriteToAuditTrail( string.Format( string.Format( AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, AuditTrailRes.StoppedDeviceFormat ), d.SerialNumber, d.ID ) );
		}

		public override WorkFlowAction Clone() => new StopDeviceWorkFlowAction();
	}
}
