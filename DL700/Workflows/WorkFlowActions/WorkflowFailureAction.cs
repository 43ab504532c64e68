/*
 * Base for actions run when a workflow fails. ProcessException turns a failure into one callback
 * per exception, each with a readable message.
 */
using System;
using System.Linq;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public abstract class WorkflowFailureAction : WorkFlowAction
	{
		protected void ProcessException( Exception actionException, Action<Exception, string> exceptionProcessor )
		{
			if( actionException == null )
			{
				return;
			}
			if( exceptionProcessor == null )
			{
				throw new ArgumentNullException( nameof( exceptionProcessor ) );
			}

			var agg = actionException as AggregateException;
			// An AggregateException is flattened, so nested aggregates yield their innermost
			// exceptions.
			var exceptions = agg == null
				? new[] { actionException }
				: agg.Flatten().InnerExceptions.ToArray();

			foreach( var ex in exceptions )
			{
				var workflowException = ex as DeviceWorkflowException;
				// A device failure gives one line per device, as device text, a colon, then the
				// inner message; any other exception gives only its inner message.
				var devices = workflowException == null
					? new[] { ex.GetInnerMessage() }
					: workflowException.Devices.Select( d => string.Format( "{0}: {1}", d.ToDisplayString(), workflowException.GetInnerMessage() ) );
				string message = string.Join( Environment.NewLine, devices );
				exceptionProcessor( ex, message );
			}
		}
	}
}
