namespace LORRIRIA.Workflows
{
    /// <summary>State of a workflow: off, waiting for its triggers, or running its actions.</summary>
    public enum WorkflowStatus
    {
        /// <summary>
        /// Zero value: an unset status reads as Disabled.
        /// </summary>
        Disabled,
        Ready,
        Running
    }

    /// <summary>How a workflow's triggers combine: any one of them, or all of them.</summary>
    public enum WorkFlowTriggerMode
    {
        /// <summary>
        /// Zero value: an unset mode reads as Or.
        /// </summary>
        Or,
        And
    }
}
