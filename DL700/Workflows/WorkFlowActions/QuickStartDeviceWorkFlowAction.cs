/*
 * Starts each device chosen by a workflow once it is no longer busy, then records a quick start in
 * usage statistics and in the audit trail.
 */
using System;
using VelleNix;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	[Serializable]
	public class QuickStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
	{
		public QuickStartDeviceWorkFlowAction()
		{
		}

		private QuickStartDeviceWorkFlowAction( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
		}

		public override string Name => WorkflowsRes.QuickStartActionName;

		protected override void Execute( Device d, WorkFlow workflow )
		{
			d.WaitUntilNotBusy();
			d.Start();
			StatisticsManager.UsageStats.AppendStartStatistics( d, UsageStatistics.UsageStatistics.StartType.QuickStart );
			// This uses two format passes: the inner call places the started-device text into the
			// workflow message, and the outer call fills that text's slots with the serial number
			// and ID.
			LORRIRIA.Security.Secure.WriteToAuditTrail( string.Format( string.Format( AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, AuditTrailRes.StartedDeviceFormat ), d.SerialNumber, d.ID ) );
		}

		public override WorkFlowAction Clone() => new QuickStartDeviceWorkFlowAction();
	}
}
