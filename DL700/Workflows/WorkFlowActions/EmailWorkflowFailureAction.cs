/*
 * When a workflow fails, this builds a plain-text email and sends it to the chosen contact. The
 * email names the failed action, lists each error message, adds the run's device list when needed,
 * and lists the actions that were not run. With no contact set, the text is built but nothing is
 * sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelleNix;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class EmailWorkflowFailureAction : WorkflowFailureAction
    {
        #region Private Members

        private Contact _contact;

        #endregion

        #region Overridden Members

        public override string Name
        {
            get
            {
                return Properties.WorkflowsRes.EmailActionName;
            }
        }

        #endregion

        #region Public Members

        public Contact Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        #endregion

        public override void Execute(WorkFlowExecutionResult result)
        {
            var workflow = result.WorkFlow;
            var failedAction = workflow.LastFailedAction;
            string failedActionName = failedAction.Name;

            var emailErrorMessages = new List<string>();
            bool includeDeviceList = false;
            // The callback collects one message per reported exception; the device list is added
            // if at least one exception is not a DeviceWorkflowException, since those are built
            // with their devices elsewhere in these actions.
            ProcessException(workflow.LastException, (ex, message) => 
            {
                emailErrorMessages.Add(message);
                includeDeviceList |= !(ex is DeviceWorkflowException);
            });

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format(Properties.WorkflowsRes.ErrorActionFormat, workflow.Name, failedActionName));

            foreach (string message in emailErrorMessages)
            {
                sb.AppendLine(message);
            }
            sb.AppendLine();

            if (includeDeviceList)
            {
                string deviceString = string.Join(WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ", result.DistinctDevices.Select(a => a.ToDisplayString()));
                sb.AppendLine(Properties.WorkflowsRes.LoggerListColon);
                sb.AppendLine(deviceString);
                sb.AppendLine();
            }

            // The actions after the failed one keep workflow order and are matched by reference;
            // if the failed action is not found in the list, SkipWhile consumes everything and no
            // remaining section is written.
            var remainingActions = workflow.Actions.SkipWhile(a => a != failedAction).Skip(1);

            if (remainingActions.Any())
            {
                sb.AppendLine(Properties.WorkflowsRes.RemainingActionsListColon);
                foreach (WorkFlowAction action in remainingActions)
                {
                    sb.AppendLine(action.Name);
                }
            }

            var subject = string.Format(Properties.WorkflowsRes.ActionFailedErrorFormat, workflow.Name, failedActionName);
            var body = sb.ToString();
            // Without a contact, the subject and body are still built but no email is sent.
            if (Contact != null)
            {
                EmailHelper.SendAsync(Contact.Email, subject, body);
            }
        }

        /// <summary>
        /// The copy refers to the same Contact object rather than a duplicate.
        /// </summary>
        public override WorkFlowAction Clone()
        {
            var action = new EmailWorkflowFailureAction();
            action.Contact = Contact;
            return action;
        }
    }
}
