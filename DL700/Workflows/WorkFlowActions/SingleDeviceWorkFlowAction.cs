/*
 * Runs the per-device Execute for each distinct device in turn. The first failure stops the loop
 * and is rethrown as a DeviceWorkflowException naming that device.
 */
using System;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public abstract class SingleDeviceWorkFlowAction : DeviceWorkFlowAction
	{
		public override void Execute( WorkFlowExecutionResult result )
		{
			Device d = null;

			foreach( var device in result.DistinctDevices )
			{
				d = device;

				try
				{
					Execute( d, result.WorkFlow );
				}
				catch( Exception ex )
				{
					throw new DeviceWorkflowException( ex, d );
				}
			}
		}
	}
}
