using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    /// <summary>An action done on each device the triggers found; the workflow waits for busy wireless loggers before it.</summary>
    public abstract class DeviceWorkFlowAction : WorkFlowAction
    {
        /// <summary>
        /// Called for one device at a time; the workflow is passed so its name can go into audit
        /// trail entries.
        /// </summary>
        protected abstract void Execute(Device d, WorkFlow workflow);
    }
}
