/*
 * Exception for a failed workflow action, either wrapping the cause and reusing its message, or
 * carrying a message of its own.
 */
using System;

namespace LORRIRIA.Workflows
{
    /// <summary>An action of a workflow failed.</summary>
    [Serializable]
    public class WorkflowException : Exception
    {
        public WorkflowException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public WorkflowException(string message)
            : base(message)
        {
        }
    }
}
