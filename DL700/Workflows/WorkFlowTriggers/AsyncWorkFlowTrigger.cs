/*
 * Forms the base for triggers that fire on events rather than on polling. Subclasses call
 * OnTriggered with a device, and subscribers to Triggered are notified on a background task, but
 * only when the trigger is enabled and the device passes TestTarget.
 */
using VelleNix;
using WPFLocalizeExtension.Engine;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract class AsyncWorkFlowTrigger : WorkFlowTrigger
    {
        protected AsyncWorkFlowTrigger()
        {
        }

        protected AsyncWorkFlowTrigger(AsyncWorkFlowTrigger trigger)
            : base(trigger)
        {
        }

        protected AsyncWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public event System.EventHandler<DeviceTriggerEventArgs> Triggered;
        protected void OnTriggered(Device d)
        {
            if (IsEnabled && TestTarget(d))
            {
                // Reading the event into a local means a handler removed after the null check
                // cannot leave the invocation with a null delegate.
                var t = Triggered;

                if (t != null)
                {
                    // StartNew returns without waiting, so handlers run on a pool thread. That
                    // thread's UI culture is set to the localization culture first, so localized
                    // strings in the handlers match the application language.
                    Task.Factory.StartNew(() =>
                        {
                            Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                            t(this, new DeviceTriggerEventArgs(d));
                        });
                }
            }
        }
    }
}
