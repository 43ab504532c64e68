/*
 * Reports a failed workflow on screen. The last exception is split into one error entry per
 * failure, each headed with the workflow and failed-action names. The entries are then appended to
 * the main window's error log.
 */
using System.Windows;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public class NotificationWorkflowFailureAction : WorkflowFailureAction
	{
		public override string Name => Resources.ShowOnScreenNotification;

		public override void Execute( WorkFlowExecutionResult result )
		{
			var workflow = result.WorkFlow;

			var action = workflow.LastFailedAction;

			var errorHeader = string.Format( WorkflowsRes.ActionFailedErrorFormat, workflow.Name, action.Name );
			var notifications = new System.Collections.Generic.List<MTError>();

			ProcessException( workflow.LastException, ( ex, message ) =>
			{
				var error = new MTError( errorHeader, ex, string.Empty, message );
				notifications.Add( error );
			} );

			// The window is touched only inside the UI task factory, after every entry has been
			// built.
			UITaskFactoryHelper.UIFactory.StartNew( () =>
			{
				var window = Application.Current.MainWindow as MainWindow;
				foreach( var error in notifications )
				{
					window.AppendLogError( error );
				}
			} );
		}

		public override WorkFlowAction Clone() => new NotificationWorkflowFailureAction();
	}
}
